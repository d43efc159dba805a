/*
 * Shows a percentage counter on the splash screen while a LineRenderer draws a thin beam between
 * two objects, then loads the GameUI scene once the counter reaches 100%. Start creates the line
 * and starts updateSplashText, and Update keeps the beam's ends on PosObj1 and PosObj2 every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public Text splashText;

    public GameObject PosObj1;
    public GameObject PosObj2;
    public Material beamMaterial;
    LineRenderer line;
    int percent = 0;

    // Use this for initialization
    void Start() {

        line = gameObject.AddComponent<LineRenderer>();
        line.positionCount = 2;
        line.GetComponent<Renderer>().material = beamMaterial;
        line.startWidth = 0.02f;
        line.endWidth = 0.02f;

        StartCoroutine (updateSplashText ());
    }


    void Update () {
        if (PosObj1 != null) {
            // The beam starts 0.1 below PosObj1.
            line.SetPosition (0, PosObj1.transform.position - (Vector3.up * 0.1f));
            line.SetPosition (1, PosObj2.transform.position);
        }
    }

    IEnumerator updateSplashText() {
        // Counts 4, 8, ... 100 in 25 steps, pausing 1 s at 72 and 0.1 s otherwise, about 3.4 s in
        // all.
        while (percent < 100) {
            percent += 4;
            if (percent > 100) {
                percent = 100;
            }
            splashText.text =  percent + "%";


            if (percent == 72) {
                yield return new WaitForSeconds (1f);
            } else {
                yield return new WaitForSeconds (0.1f);
            }
        }

        StartCoroutine (LoadGameUIScene ());
    }




    IEnumerator LoadGameUIScene() {
        AsyncOperation uiScene = SceneManager.LoadSceneAsync("GameUI");

        while (Mathf.Approximately(uiScene.progress, 0.9f)) {
            yield return null;
        }
    }

    IEnumerator LoadGameUISceneAfterSplash() {

        AsyncOperation uiScene = SceneManager.LoadSceneAsync("GameUI");
        // Scene activation is held back until percent reaches 100, then released after another 0.3
        // s.
        uiScene.allowSceneActivation = false;

        while (Mathf.Approximately(uiScene.progress, 0.9f)) {
            yield return null;
        }

        while (percent < 100) {
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        uiScene.allowSceneActivation = true;
        yield return null;
    }

    private void OnDisable() {
        // Fades when the splash object is disabled, which includes scene unload;
        // ElmevoFade.instance must exist by then.
        ElmevoFade.instance.beginFade (+1);
    }
	
}
