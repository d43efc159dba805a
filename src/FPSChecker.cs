/*
 * Shows a smoothed frame rate in the lower-right corner, with a button that hides the display by
 * deactivating its own object.
 */
using UnityEngine;

public class FPSChecker : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Awake()
    {
    }

    public void Update()
    {
        // Moves 10% of the way toward each new frame time; at a steady 0.02 seconds per frame the
        // label settles at 50 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    public void OnGUI()
    {
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        style.alignment = TextAnchor.LowerRight;
        style.fontSize = (int)(Screen.height * 0.06);
        style.normal.textColor = new Color(0, 0.0f, 0.5f, 1.0f);
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.} fps", fps);
        GUI.Label(rect, text, style);

        if (GUI.Button(new Rect(Screen.width / 7 * 5, Screen.height - 80, Screen.width / 3, 30), "Disable FPS"))
        {
            this.gameObject.SetActive(false);
        }
    }

}
