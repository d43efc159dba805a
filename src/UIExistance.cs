/*
 * Keeps its object alive across scene loads and exposes Exists; on Start, it additively loads
 * build index 2 if only one scene is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIExistance : MonoBehaviour {

    public static bool Exists { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad (transform.gameObject);
        Exists = true;
    }

    private void Start()
    {
        if (SceneManager.sceneCount < 2)
            SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }

    private void OnDestroy()
    {
        Exists = false;
    }

}
