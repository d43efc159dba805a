/*
 * Draws an on-screen debug panel for the ad system using immediate-mode GUI. A coroutine rebuilds
 * two status strings once per second from Ads0Manager.instance, which must exist by then. OnGUI
 * shows those strings along with buttons that call the manager's show and hide methods and toggle
 * the static paid flag.
 */
using System.Collections;
using UnityEngine;

public class AdsChecker : MonoBehaviour
{
    private string info_text_1;
    private string info_text_2;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(RefreshDebugDataForAds());
    }

    IEnumerator RefreshDebugDataForAds()
    {
        int count = 0;
        while (true)
        {
            ++count;
            yield return DataConstants.delay1s;
            info_text_1 = "AdsManger: Admob Only " + count;
            // The figure in parentheses is the number of seconds left before interstitials are
            // permitted, as Ads0Manager computes it.
            info_text_2 = "IntAds: " + Ads0Manager.instance.isInterstitialReady()
                + ", " + Ads0Manager.isInterstitialPermited
                + " (" + Ads0Manager.instance.IntstlWillPermittedAfter()
                + ")\nBannerAds: " + Ads0Manager.instance.isBannerReady()
                + ", RVAds: " + Ads0Manager.instance.isRVideoReady();
        }
    }

    void OnGUI()
    {
        // Font sizes scale with screen height, so a 1920-pixel-tall screen gives labels of 30 and
        // buttons of 46.
        GUI.skin.label.fontSize = (int)(0.016f * Screen.height);
        GUI.skin.button.fontSize = (int)(0.024f * Screen.height);        

        GUI.Label(new Rect(10, 40, Screen.width, Screen.height), info_text_1);
        GUI.Label(new Rect(10, 60, Screen.width, Screen.height), info_text_2);

        if (GUI.Button(new Rect(Screen.width / 10, Screen.height - 480, Screen.width / 3, 50), "Show Interstitial"))
        {
            Ads0Manager.instance.ShowInterstitial();
        }
        if (GUI.Button(new Rect(Screen.width / 10 * 6, Screen.height - 480, Screen.width / 3, 50), "Show RewVideo"))
        {
            // Called without a callback, so a finished video here does not reset the interstitial
            // delay.
            Ads0Manager.instance.ShowRewardedVideo();
        }
        if (GUI.Button(new Rect(Screen.width / 10, Screen.height - 380, Screen.width / 3, 50), "Show Banner"))
        {
            Ads0Manager.instance.ShowBanner();
        }
        if (GUI.Button(new Rect(Screen.width / 10 * 6, Screen.height - 380, Screen.width / 3, 50), "Hide Banner"))
        {
            Ads0Manager.instance.HideBanner();
        }

        if (GUI.Button(new Rect(Screen.width / 10 * 6, Screen.height - 280, Screen.width / 3, 50), "isPaid: " + Ads0Manager.IS_THIS_APP_PAID))
        {
            Ads0Manager.IS_THIS_APP_PAID = !Ads0Manager.IS_THIS_APP_PAID;
        }
        if (GUI.Button(new Rect(Screen.width / 7 * 5, Screen.height - 160, Screen.width / 3, 30), "Disable Ads"))
        {
            // Deactivating the object stops its coroutine and its OnGUI drawing.
            this.gameObject.SetActive(false);
        }
    }
}
