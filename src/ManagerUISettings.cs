/*
 * Runs a settings panel that slides in and out. Start sets up every button: the sound and music
 * toggles read and write DataPreferance and ManagerSound. The panel opens or closes through
 * hideOrShowSettingsPanel, called from the exit button or from a horizontal drag measured between
 * StartDrag and EndDrag. A coroutine moves panelScrollRect sideways and, when closing, turns off
 * the scroll rect and hides the menu once it arrives. isInSettingsPanel is static, so any code can
 * read whether the panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerUISettings : MonoBehaviour {

	[Header("For Settings Scrolling")]
	public	RectTransform panelScrollRect;
	/// <summary>
	/// True while the panel is open or opening; hideOrShowSettingsPanel reads it to choose between
	/// opening and closing.
	/// </summary>
	public	bool enablePanelScrolling = false;

	[Header("Settings Menu")]
	public	GameObject panelSettingsMenu;
	public	Button btnFacebook;
	public	Button btnTwitter;
	public	Button btnBgMusic;
	public	Button btnSFX;
	public	Button btnMoreGames;
	public	Button btnSettingsExit;

	public	Button btnHiddenDebug;

	public	static bool isInSettingsPanel;

	float userDraggingSpeed;

	/// <summary>
	/// Counts taps on the hidden debug button; odd or even decides which checker objects are
	/// visible.
	/// </summary>
	int viewSwitcher = 0;

	// Use this for initialization
	void Start () {
		// The panel starts closed, with scrolling off and the menu hidden, until
		// hideOrShowSettingsPanel(true) runs.
		panelScrollRect.GetComponent<ScrollRect>().enabled = false;
		panelSettingsMenu.SetActive(false);

		// The "img_inner" image is shown when an option is off, so an enabled option hides it; the
		// click handlers below keep the same mapping.
		if (DataPreferance.isSFXEnable()) {
			btnSFX.transform.Find("img_inner").GetComponent<Image>().enabled = false;
		} else {
			btnSFX.transform.Find("img_inner").GetComponent<Image>().enabled = true;
		}

		if (DataPreferance.isBGMusicEnable()) {
			btnBgMusic.transform.Find("img_inner").GetComponent<Image>().enabled = false;
		} else {
			btnBgMusic.transform.Find("img_inner").GetComponent<Image>().enabled = true;
		}

		btnFacebook.onClick.RemoveAllListeners();
		btnFacebook.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			goToFacebookLike();
		});
		btnTwitter.onClick.RemoveAllListeners();
		btnTwitter.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			goToTwitterFollow();
		});
		btnBgMusic.onClick.RemoveAllListeners();
		btnBgMusic.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			// Each click flips the stored preference, the overlay and playback together; the click
			// sound plays before the check, so it is heard even when switching music off.
			if (DataPreferance.isBGMusicEnable()) {
				btnBgMusic.transform.Find("img_inner").GetComponent<Image>().enabled = true;
				DataPreferance.isBGMusicEnable(false);
				ManagerSound.instance.playStopBgMusic(false);
			} else {
				btnBgMusic.transform.Find("img_inner").GetComponent<Image>().enabled = false;
				DataPreferance.isBGMusicEnable(true);
				ManagerSound.instance.playStopBgMusic(true);
			}
		});
		btnSFX.onClick.RemoveAllListeners();
		btnSFX.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			if (DataPreferance.isSFXEnable()) {
				btnSFX.transform.Find("img_inner").GetComponent<Image>().enabled = true;
				// Sets the static ManagerSound.isGameSFXEnable directly as well as saving the
				// preference.
				ManagerSound.isGameSFXEnable = false;
				DataPreferance.isSFXEnable(false);
			} else {
				btnSFX.transform.Find("img_inner").GetComponent<Image>().enabled = false;
				ManagerSound.isGameSFXEnable = true;
				DataPreferance.isSFXEnable(true);
			}
		});
		btnMoreGames.onClick.RemoveAllListeners();
		btnMoreGames.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			// The iOS address is the default; the Tizen check runs after the Android one, so it
			// wins if both report true.
			string urlString = DataConstants.dev_ios_url;
			if (DataConstants.isAndroid()) {
				urlString =	DataConstants.dev_android_url;
			}
			if (DataConstants.isTizen()) {
				urlString =	DataConstants.dev_tizen_url;
			}
			Application.OpenURL(urlString);
		});
		btnSettingsExit.onClick.RemoveAllListeners();
		btnSettingsExit.onClick.AddListener(() => {
			ManagerSound.instance.playSound(ManagerSound.button_click);
			hideOrShowSettingsPanel(false);
		});

		btnHiddenDebug.onClick.AddListener (() => {
			// The first tap makes the count 1 (odd), so FPSChecker and PerfChecker turn on and
			// AdsChecker turns off; the second tap reverses this. Only root objects of the scene
			// named "GameUI" are searched.
			viewSwitcher++;
			Scene currScene = SceneManager.GetSceneByName("GameUI");
			List<GameObject> rootObjects = new List<GameObject>();
			currScene.GetRootGameObjects(rootObjects);
			for (int i=0; i<rootObjects.Count; i++) {
				if (rootObjects[i].name == "FPSChecker" || rootObjects[i].name == "PerfChecker") {
					if (viewSwitcher % 2 == 1) {
						rootObjects[i].SetActive(true);
					} else {
						rootObjects[i].SetActive(false);
					}
				}
				if (rootObjects[i].name == "AdsChecker") {
					if (viewSwitcher % 2 == 1) {
						rootObjects[i].SetActive(false);
					} else {
						rootObjects[i].SetActive(true);
					}
				}
			}
		});
	}
		
	public void goToFacebookLike(){

		string urlString = "fb://page/000000000000000";
		string fbAppWebString = "https://facebook.com/drararex/";

		// On Android, the installed packages decide between the app scheme and the web page; on
		// other platforms the app scheme is opened first, followed by the timed web fallback.
		if (DataConstants.isAndroid()) {

			if (DataConstants.checkPackageAppIsPresent("com.facebook.katana") == true ||
				DataConstants.checkPackageAppIsPresent ("com.facebook.lite") == true) {
				Application.OpenURL (urlString);
			} else {
				Application.OpenURL (fbAppWebString);
			}

		}else{

			float fStartTime = Time.timeSinceLevelLoad;  

			Application.OpenURL (urlString);

			if(Time.timeSinceLevelLoad - fStartTime <= 1)
			{ 
				Application.OpenURL (fbAppWebString);
			}

		}

	}

	public void goToTwitterFollow(){

		string urlString = "twitter://user?user_id=000000000000000000";
		string twtAppWebString = "https://twitter.com/drararex";

		// Same choice as goToFacebookLike, checking a single package.
		if (DataConstants.isAndroid()) {

			if (DataConstants.checkPackageAppIsPresent("com.twitter.android") == true) {
				Application.OpenURL (urlString);
			} else {
				Application.OpenURL (twtAppWebString);
			}

		} 
		else {

			float fStartTime = Time.timeSinceLevelLoad;  

			Application.OpenURL (urlString);

			if(Time.timeSinceLevelLoad - fStartTime <= 1)
			{ 
				Application.OpenURL (twtAppWebString);
			}
		}

	}

	public void StartDrag(){
		// Reads the horizontal mouse axis once at drag start and negates it, so a leftward move
		// gives a positive value.
		userDraggingSpeed = -Input.GetAxis("Mouse X");
	}

	public void EndDrag(){
		// Above 0.25 closes, below -0.25 opens, and anything between leaves the panel as it is.
		if (userDraggingSpeed > 0.25) {
			hideOrShowSettingsPanel(false);
		} else if (userDraggingSpeed < -0.25){
			hideOrShowSettingsPanel(true);
		}
	}

	public void hideOrShowSettingsPanel(bool isShow){
		// Opens only when not already open; any other call, including isShow true while open,
		// takes the closing path.
		if (isShow && enablePanelScrolling == false) {
			isInSettingsPanel = true;
			enablePanelScrolling = true;
			panelScrollRect.GetComponent<ScrollRect>().enabled = true;
			panelSettingsMenu.SetActive(true);
			// Opening slides to x 1280 and closing to x 0, each over 0.3 seconds.
			StartCoroutine(SetPanelToPosition(1280,0.3f,false));
		} else {
			isInSettingsPanel = false;
			enablePanelScrolling = false;
			StartCoroutine(SetPanelToPosition(0,0.3f,true));		
		}
	}

	IEnumerator SetPanelToPosition(int position, float time, bool disableSettingsPanel){
		float t = 0f;
		while (t < time) {
			// Lerps from the current x rather than the start, so motion eases out: with time 0.3,
			// at t 0.15 it covers half the remaining gap.
			float newX = Mathf.Lerp(panelScrollRect.anchoredPosition.x, position, t/time);
			Vector2 newPosition = new Vector2(newX,panelScrollRect.anchoredPosition.y);
			panelScrollRect.anchoredPosition = newPosition;
			t += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		// Snaps to the exact target, because the loop stops before t/time reaches 1.
		panelScrollRect.anchoredPosition = new Vector2(position,panelScrollRect.anchoredPosition.y);
		// The menu is hidden only after the closing slide ends, so it stays visible while moving
		// out.
		if (disableSettingsPanel) {
			panelScrollRect.GetComponent<ScrollRect>().enabled = false;
			panelSettingsMenu.SetActive(false);	
		}
	}

}
