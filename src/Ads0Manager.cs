/*
 * Gates interstitial ads behind a minimum delay and forwards ad calls to the AdsAdMob component on
 * the same object. A coroutine advances a counter every 3 seconds and opens the static permission
 * flag once the counter passes the limit. Showing an interstitial or finishing a rewarded video
 * closes the flag and restarts the count. The paid flag suppresses interstitials and banners but
 * not rewarded video.
 */
using UnityEngine;
using System.Collections;


public class Ads0Manager : MonoBehaviour
{
    public static bool IS_THIS_APP_PAID = false;

    public static Ads0Manager instance = null;
    public static bool isInterstitialPermited = false;
    /// <summary>
    /// Seconds counted toward the next interstitial; it is set to -5000 once permission is granted,
    /// so the check cannot fire again until a reset.
    /// </summary>
    private int delayCounterIntstl = 0;
    private AdsAdMob _adsAdMob;
    private readonly int minDelayForIntstlAds = 180;

    /// <summary>
    /// Blocks interstitial ads and restarts the delay counter.
    /// <para/> Params: skipSec - seconds already counted towards the minimum delay.
    /// </summary>
    public void ResetIntslPermission(int skipSec = 0)
    {
        isInterstitialPermited = false;
        delayCounterIntstl = skipSec;
    }

    void Awake()
    {
        if (instance)
            Destroy(gameObject);
        else
            instance = this;
        DontDestroyOnLoad(gameObject);

        _adsAdMob = GetComponent<AdsAdMob>();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(updateIntstlShowMinTime());
    }

    IEnumerator updateIntstlShowMinTime()
    {
        while (true)
        {
            // From a start of 0 the checks see 0, 3, 6 and so on, so the flag opens at the check
            // where the counter is 183, about 183 seconds after a reset.
            if (minDelayForIntstlAds < delayCounterIntstl)
            {
                delayCounterIntstl = -5000;
                isInterstitialPermited = true;
            }
            delayCounterIntstl += 3;
            yield return DataConstants.delay3s;
        }
    }

    public int IntstlWillPermittedAfter()
    {
        return minDelayForIntstlAds - delayCounterIntstl;
    }

    public bool isInterstitialReady()
    {
        return _adsAdMob.isInterstitialReady();
    }

    public void ShowInterstitial()
    {
        if (IS_THIS_APP_PAID == false
            && isInterstitialPermited == true
            && _adsAdMob.isInterstitialReady())
        {
            ResetIntslPermission(0); //min time does not skip
            _adsAdMob.ShowInterstitial();
        }
    }

    public bool isRVideoReady()
    {
        return _adsAdMob.isRewardedVideoReady();
    }

    public void RequestRewardedVideoAds()
    {
        _adsAdMob.RequestRewardBasedVideo();
    }

    public void ShowRewardedVideo(System.Action<bool> isCompleted = null)
    {
        _adsAdMob.ShowRewardedVideo((bool isViewed) =>
        {
            if (isCompleted != null && isViewed == true)
            {
                // A finished rewarded video starts the count at 90, so the next interstitial is
                // allowed roughly 93 seconds later instead of 183.
                ResetIntslPermission(90);
                isCompleted(true);
            }
        });
    }

    public bool isBannerReady()
    {
        return _adsAdMob.isBannerReady();
    }

    public void ShowBanner()
    {
        if (IS_THIS_APP_PAID == false)
        {
            _adsAdMob.ShowBanner();
        }
    }

    public void HideBanner()
    {
        _adsAdMob.HideBanner();
    }

    public void DestroyBanner()
    {
        _adsAdMob.DestroyBanner();
    }
}
