/*
 * On Awake, additively loads the GameUI scene unless a UIExistance object has set Exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UISceneLoader : MonoBehaviour {

    public static UISceneLoader instance;

    void Awake() {
        if (!UIExistance.Exists) {
            SceneManager.LoadScene("GameUI", LoadSceneMode.Additive);
        }
    }


}
