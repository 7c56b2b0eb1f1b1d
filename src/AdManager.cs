/*
 * Creates the AdMob banner and requests an interstitial at Start; DisplayInterstitial later shows
 * a loaded interstitial through a coroutine that waits two seconds and calls request again. The
 * requesting flag is shared by request, ShowInterstitial and the interstitial failure handler, so
 * only one interstitial request is outstanding at a time. Ad event handlers are attached in
 * OnEnable and removed in OnDisable, depending on the enable flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class AdManager : ALRORIOSingleton<AdManager> {

    public bool InterstitialOnStartup;
    public bool bannerEnabled;
    public string androidBannerUnitId;
    public string iosBannerUnitId;
    public AdMobBanner bannerType;
    public string androidInterstitialUnitId;
    public string iosInterstitialUnitId;
    public bool InterstitialOnFailed = true;
    public bool InterstitialOnWin = true;
    public AdMobLocation bannerLocation = AdMobLocation.BottomCenter;
    public bool interstitialEnabled = true;

    /// <summary>
    /// Set when an interstitial is requested and cleared when one is displayed or fails to load;
    /// while it is set, request sends nothing.
    /// </summary>
    bool requesting;
    /// <summary>
    /// Ensures each create or destroy call happens only once per change of banner state.
    /// </summary>
    bool bannerShown;

    int InterstitialShowCount = 1;

    void Start() {
        ShowBanner();
        request();
    }

    public void ShowBanner() {
        if (bannerEnabled && !bannerShown)
        {
            bannerShown = true;
            AdMob.createBanner(iosBannerUnitId, androidBannerUnitId, bannerType, bannerLocation);
        }
    }

    public void HideBanner() {
        if (bannerEnabled && bannerShown)
        {
            bannerShown = false;
            AdMob.destroyBanner();
        }
    }

    public void DisplayInterstitial() {
        if (interstitialEnabled)
        {
            // Run as a coroutine so the two-second wait before the next request does not block the
            // frame.
            StartCoroutine(ShowInterstitial());
        }
    }


    void request() {
        if (!requesting && interstitialEnabled)
        {
            requesting = true;
            AdMob.requestInterstital(androidInterstitialUnitId, iosInterstitialUnitId);
        }
    }


    /// <summary>
    /// When no interstitial is ready, nothing is shown and requesting stays set. After a two-second
    /// wait the next interstitial is requested.
    /// </summary>
    IEnumerator ShowInterstitial()
    {
        // If no interstitial has loaded, the coroutine goes straight to the wait.
        if (AdMob.isInterstitalReady())
        {
            InterstitialShowCount++;
            AdMob.displayInterstital();
            // Clearing the guard here lets the request after the wait go out.
            requesting = false;
        }

        yield return new WaitForSeconds(2);
        request();
    }
    
    #region AdMob Event Handlers
    
    void OnEnable() {
        // OnDisable checks the same flags when removing these handlers.
        if (bannerEnabled)
        {
            AdMob.receivedAdEvent += receivedAdEvent;
            AdMob.failedToReceiveAdEvent += failedToReceiveAdEvent;
        }

        if (interstitialEnabled)
        {
            AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
            AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
        }
    }
    
    
    void OnDisable() {
        // Remove all event handlers
        if (bannerEnabled)
        {
            AdMob.receivedAdEvent -= receivedAdEvent;
            AdMob.failedToReceiveAdEvent -= failedToReceiveAdEvent;
        }

        if (interstitialEnabled)
        {
            AdMob.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
            AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
        }
    }
    
    
    void receivedAdEvent() {
    }
    
    
    void failedToReceiveAdEvent(string error) {
    }

    void interstitialReceivedAdEvent()
    {
    }

    void interstitialFailedToReceiveAdEvent(string error)
    {
        // Releases the guard so a later request call can send a new request.
        requesting = false;
    }

    #endregion

    #region Public functions


    public bool IsInterstitialOnWin()
    {
        return InterstitialOnWin;
    }

    public bool IsInterstitialOnFailed()
    {
        return InterstitialOnFailed;
    }

    #endregion



}
