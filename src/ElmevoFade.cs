using UnityEngine;

// A full-screen fade to or from black, drawn over everything; made in the splash scene and kept across scenes.
public class ElmevoFade : MonoBehaviour {

	public static ElmevoFade instance;
	const float fadeTime = 0.8f;
	Texture2D blankTexture;
	float alpha = 0;	// 1 is black
	int fadeDir = 0;

	void Awake() {
		if (instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		blankTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		blankTexture.SetPixels(new Color[] { Color.white });
		blankTexture.Apply();
	}

	// +1 fades the screen in from black, -1 fades it out to black; gives the fade's length in seconds
	public float beginFade(int direction) {
		fadeDir = direction;
		alpha = direction > 0 ? 1 : 0;
		return fadeTime;
	}

	void Update() {
		alpha = Mathf.Clamp01(alpha - fadeDir * Time.unscaledDeltaTime / fadeTime);
	}

	void OnGUI() {
		if (alpha <= 0) return;
		Color old = GUI.color;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.depth = -1000;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blankTexture);
		GUI.color = old;
	}
}
