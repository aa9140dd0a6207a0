using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.Events;

public class AdManager : Singleton<AdManager> 
{
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private BannerView bannerView;
    private bool rewardBasedEventHandlersSet = false;
    private bool interstitialHandlersSet = false;

    private bool _interstitialRequested=false;
    private bool _rewardedRequested=false;

    private bool _waitingForInterstitial=false;
    private bool _waitingForRewarded = false;
    private bool _rewardedIsFinished = false;

    private UnityAction callBack_InterstitialClosedOK;
    private UnityAction callBack_InterstitialClosedFAIL;

    private UnityAction callBack_RewardedClosedOK;
    private UnityAction callBack_RewardedClosedFAIL;
    private UnityAction callBack_RewardedClosedSKIP;


    private UnityAction callBack_conection;

    private GameObject cnvError;
    private GameObject cnvLoading;

    public bool _isTesting = true;
    public bool adsEnabled = true;

    public string adUnit_Interstitial_Android = "YOUR_INTERSTITIAL_ANDROID_AD_UNIT_ID";
    public string adUnit_Interstitial_iOS = "YOUR_INTERSTITIAL_IOS_AD_UNIT_ID";

    public string adUnit_Rewarded_Android = "YOUR_REWARDED_ANDROID_AD_UNIT_ID";
    public string adUnit_Rewarded_iOS = "YOUR_REWARDED_IOS_AD_UNIT_ID";

    public string adUnit_Banner_Android = "YOUR_BANNER_ANDROID_AD_UNIT_ID";
    public string adUnit_Banner_iOS = "YOUR_BANNER_IOS_AD_UNIT_ID";

    bool _hasInternetConection = true;

    string testDevice1 = "YOUR_TEST_DEVICE_ID_1"; // Release
    string testDevice2 = "YOUR_TEST_DEVICE_ID_2"; // Debug

    string testDevice3 = "YOUR_TEST_DEVICE_ID_3";
    string testDevice4 = "YOUR_TEST_DEVICE_ID_4";
    string testDevice5 = "YOUR_TEST_DEVICE_ID_5";
    string testDevice6 = "YOUR_TEST_DEVICE_ID_6";

    string testDevice7 = "YOUR_TEST_DEVICE_ID_7";

    string testDeviceIpad = "YOUR_TEST_DEVICE_ID_8";

  
   public enum PositionBanner
    {
        Top,Bottom,Center
    }


    public void Start()
    {
        Canvas cnv = gameObject.GetComponentInChildren<Canvas>();
        cnvLoading = cnv.transform.GetChild(0).gameObject;
        cnvError = cnv.transform.GetChild(1).gameObject;


        if (cnvError == null || cnvLoading == null)
        {
            Debug.LogError("No canvas for showing error from ads. Load the AdManager Prefab");
        }


        cnvError.SetActive(false);
        cnvLoading.SetActive(false);


        Init();
    }


	public void Init()
    {
        if (adsEnabled)
           CheckConection(GotInternetResponse);


    }

    public bool RequestInterstitial()
    {
        if (adsEnabled == false)
            return false;

        if (_interstitialRequested==false)
        {
            print("Requesting interstitial...");
            #if UNITY_ANDROID
            string adUnitId = adUnit_Interstitial_Android;
            #elif UNITY_IOS
                                string adUnitId = adUnit_Interstitial_iOS;
            #else
                                string adUnitId = "unexpected_platform";
            #endif

            interstitial = new InterstitialAd(adUnitId);
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
            interstitial.LoadAd(CreateAdRequestInterstitial());

            _interstitialRequested = true;
            return true;
        }
        else
        {
            print("interstitial already requested");
            return false;
        }


    }


    public bool RequestRewardBasedVideo()
    {
        if (adsEnabled == false)
            return false;

        if (_rewardedRequested == false)
        {
            print("request video....");
            #if UNITY_ANDROID
            string adUnitId = adUnit_Rewarded_Android;
            #elif UNITY_IOS
                                string adUnitId = adUnit_Rewarded_iOS;
            #else
                                string adUnitId = "unexpected_platform";
            #endif

            // Get singleton reward based video ad reference.
            if (this.rewardBasedVideo == null)
            {
                this.rewardBasedVideo = RewardBasedVideoAd.Instance;

                                
                                // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
                                if (!this.rewardBasedEventHandlersSet)
                {


                    rewardBasedVideo.OnAdLoaded +=
                    HandleRewardBasedVideoLoaded;
                    rewardBasedVideo.OnAdFailedToLoad +=
                        HandleRewardBasedVideoFailedToLoad;
                    rewardBasedVideo.OnAdClosed +=
                        HandleRewardBasedVideoClosed;
                    rewardBasedVideo.OnAdOpening +=
                        HandleRewardBasedVideoOpened;
                    rewardBasedVideo.OnAdStarted +=
                        HandleRewardBasedVideoStarted;
                    rewardBasedVideo.OnAdRewarded +=
                        HandleRewardBasedVideoRewarded;
                    rewardBasedVideo.OnAdLeavingApplication +=
                        HandleRewardBasedVideoLeftApplication;

                    this.rewardBasedEventHandlersSet = true;
                }
            }

            // Create empty ad request.
            AdRequest request = CreateAdRequestRewarded();

            // Load the rewarded video ad with our request.
            this.rewardBasedVideo.LoadAd(request, adUnitId);

            _rewardedRequested = true;
            return true;
        }
        else
        {
            print("Rewarded already requested");
            return false;
        }



    }

    public void RequestAndShowBanner(PositionBanner position)
    {
        if (adsEnabled == false)
            return;

        #if UNITY_ANDROID
        string adUnitId = adUnit_Banner_Android;
        #elif UNITY_IOS
                            string adUnitId = adUnit_Banner_iOS;
        #else
                            string adUnitId = "unexpected_platform";
        #endif

        switch (position)
        {
            case PositionBanner.Top:
                bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
                break;
            case PositionBanner.Bottom:
                bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
                break;
            case PositionBanner.Center:
                bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Center);
                break;
        }
                
        bannerView.LoadAd(CreateAdRequestInterstitial());
    }

    bool ShowBanner()
    {
        if (adsEnabled == false)
            return false;

        if (bannerView != null)
        {
            bannerView.Show();
             return true;
        }
        return false;
    }


    public bool ShowInterstitial(UnityAction callBack_OnClosedOK = null, UnityAction callBack_OnClosedFAIL = null)
    {
        callBack_InterstitialClosedOK = callBack_OnClosedOK;
        callBack_InterstitialClosedFAIL = callBack_OnClosedFAIL;

        if (adsEnabled == false)
        {

            if (callBack_InterstitialClosedOK != null)
                callBack_InterstitialClosedOK();
            return false;
        }


        cnvLoading.SetActive(true);

        if (_interstitialRequested)
        {
            if (interstitial.IsLoaded())
            {
                print("Show Interstitial");
                AudioManager.Instance.MuteAllSoundsAndMusic(true);
                interstitial.Show();

                _interstitialRequested = false;
                _waitingForInterstitial = false;

                return true;
            }
            else
            {
                print("Not ready wait for Interstitial");
                _waitingForInterstitial = true;
                return false;
            }
        }
        else
        {
            print("No requested found. Init one");
            if (RequestInterstitial())
            {
                _waitingForInterstitial = true;

            }
            else
            {
                _waitingForInterstitial = false;

                if (callBack_InterstitialClosedFAIL != null)
                    callBack_InterstitialClosedFAIL();
            }

            return false;
        }
    }

    public bool ShowRewardBasedVideo(UnityAction callBack_OnClosedOK = null, UnityAction callBack_OnClosedFAIL = null, UnityAction callBack_OnClosedSKIP = null)
    {
        callBack_RewardedClosedOK = callBack_OnClosedOK;
        callBack_RewardedClosedFAIL = callBack_OnClosedFAIL;
        callBack_RewardedClosedSKIP = callBack_OnClosedSKIP;

        if (adsEnabled == false)
        {

            if (callBack_RewardedClosedOK != null)
                callBack_RewardedClosedOK();
            return false;
        }

        cnvLoading.SetActive(true);

        if (_rewardedRequested)
        {

            if (rewardBasedVideo.IsLoaded())
            {
                print("Show rewarded :  " + _rewardedRequested + " waiting ? " + _waitingForRewarded);
                AudioManager.Instance.MuteAllSoundsAndMusic(true);
                rewardBasedVideo.Show();

                _rewardedRequested = false;
                _waitingForRewarded = false;
                _rewardedIsFinished = false;
                return true;
            }
            else
            {
                print("Video not ready, waiting for it");

                _waitingForRewarded = true;
                return false;
            }

        }
        else
        {
            print("Video not requested. Resquesting...");
            if(RequestRewardBasedVideo())
            {
                _waitingForRewarded = true;
            }else
            {
                _waitingForRewarded = false;

                if (callBack_RewardedClosedFAIL!=null)
                callBack_RewardedClosedFAIL();
            }

            return false;
        }
    }

    public void CheckConection(UnityAction callBack_OnEnded)
    {
        callBack_conection = callBack_OnEnded;
        StartCoroutine(CheckInternetConnection());
    }

    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("https://google.com");
        yield return www;
        if (www.error != null)
        {
            _hasInternetConection = false;

        }
        else
        {
            _hasInternetConection = true;
        }
        if(callBack_conection!=null)
        {
            callBack_conection();
            callBack_conection = null;
        }
        yield return 0;
    }

    void GotInternetResponse()
    {
        if (_hasInternetConection)
        {
            if (_interstitialRequested == false)
            {
                RequestInterstitial();

            }

            if (_rewardedRequested == false)
            {
                RequestRewardBasedVideo();
            }

        }

           
    }





    private AdRequest CreateAdRequestInterstitial()
    {
        if (_isTesting)
        {
            return new AdRequest.Builder()
               .AddTestDevice(AdRequest.TestDeviceSimulator)
               .AddTestDevice(testDevice3)
               .AddTestDevice(testDevice1)
               .AddTestDevice(testDevice2)
               .AddTestDevice(testDevice4)
               .AddTestDevice(testDevice5)
               .AddTestDevice(testDevice6)
               .AddTestDevice(testDevice7)
               .AddTestDevice(testDeviceIpad)
               .AddKeyword("game")
               .AddKeyword("videogame")
               .SetGender(Gender.Male)
               .TagForChildDirectedTreatment(false)
               .Build();
        }
        else
        {
            return new AdRequest.Builder()
              .AddTestDevice(testDevice3)
              .AddTestDevice(testDevice1)
              .AddTestDevice(testDevice2)
              .AddTestDevice(testDevice4)
              .AddTestDevice(testDevice5)
              .AddTestDevice(testDevice6)
              .AddTestDevice(testDevice7)
              .AddTestDevice(testDeviceIpad)
              .AddKeyword("game")
              .AddKeyword("videogame")
              .TagForChildDirectedTreatment(false)
              .Build();
        }

    }

    private AdRequest CreateAdRequestRewarded()
    {
        return new AdRequest.Builder()
        .Build();
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received. Waiting for it? " + _waitingForInterstitial);

        if (_waitingForInterstitial)
            ShowInterstitial(callBack_InterstitialClosedOK, callBack_InterstitialClosedFAIL);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "+args.Message);

        bool wasWaiting = _waitingForInterstitial;
        if(wasWaiting)
        StartCoroutine(ShowGeneralError());

        _waitingForInterstitial = false;
        _interstitialRequested = false;

        if(wasWaiting && callBack_InterstitialClosedFAIL!=null)
          callBack_InterstitialClosedFAIL();

        if (wasWaiting)
            AudioManager.Instance.MuteAllSoundsAndMusic(false);
        cnvLoading.SetActive(false);

        CheckConection(GotInternetResponse);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");


    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");

        if (callBack_InterstitialClosedOK != null)
            callBack_InterstitialClosedOK();

        AudioManager.Instance.MuteAllSoundsAndMusic(false);
        cnvLoading.SetActive(false);

        CheckConection(GotInternetResponse);
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        print("User has clicked");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");

        if (_waitingForRewarded)
            ShowRewardBasedVideo(callBack_RewardedClosedOK, callBack_RewardedClosedFAIL,callBack_RewardedClosedSKIP);

    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

        bool wasWaiting = _waitingForRewarded;
        if(wasWaiting)
        StartCoroutine(ShowGeneralError());

        _waitingForRewarded = false;
        _rewardedRequested = false;
        _rewardedIsFinished = false;

        if (wasWaiting && callBack_RewardedClosedFAIL != null)
            callBack_RewardedClosedFAIL();

        cnvLoading.SetActive(false);

        if (wasWaiting)
            AudioManager.Instance.MuteAllSoundsAndMusic(false);
        CheckConection(GotInternetResponse);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");

    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");

    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");

        if (!_rewardedIsFinished)
        {
            if (callBack_RewardedClosedSKIP != null)
                callBack_RewardedClosedSKIP();

        }
        else
        {
            if (callBack_RewardedClosedOK != null)
                callBack_RewardedClosedOK();
        }

        cnvLoading.SetActive(false);

        AudioManager.Instance.MuteAllSoundsAndMusic(false);
        CheckConection(GotInternetResponse);
    }

    public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
    {
       
      print("HandleRewardBasedVideoRewarded event received");
      _rewardedIsFinished = true;
        
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

    IEnumerator ShowGeneralError()
    {
        cnvError.SetActive(true);
       

        yield return new WaitForSeconds(2);

        cnvError.SetActive(false);
        yield return 0; 



    }


}
