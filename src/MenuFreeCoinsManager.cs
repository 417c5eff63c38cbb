/*
 * Runs the free-rewards panel of the menu: two social buttons that each pay 1000 coins once, and a
 * rewarded video button that pays 2 gems once per daily window or 500 coins otherwise. Awake hides
 * and disables both social buttons and subscribes to the video manager's completion event.
 * CheckForInternet sets their enabled state and labels from connectivity and the saved once-only
 * flags. FixedUpdate rolls the daily window forward, polls ad availability about once a second to
 * enable the video button, and recounts the enabled reward buttons. A video click shows an ad, and
 * OnVideoCompleted grants the reward, saves it and reports it through MessageBoxManager.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuFreeCoinsManager : MonoBehaviour
{
    /// <summary>
    /// Number of reward buttons currently enabled, from 0 to 3, rebuilt from zero at the end of
    /// each FixedUpdate; for example, only the video button enabled gives 1.
    /// </summary>
    public int availableItemCount = 0;

    UIButton btnFreeCoinsFacebook;
    UILabel lblFreeCoinsFacebook;
    GameObject imgFreeCoinsFacebookLiked;

    UIButton btnFreeCoinsTwitter;
    UILabel lblFreeCoinsTwitter;
    GameObject imgFreeCoinsTwitterFollowed;

    /// <summary>
    /// One reward per ad: set true when a video is requested and cleared once a reward is granted,
    /// so a second completion callback for the same ad pays nothing.
    /// </summary>
    bool isVideoAwardPermitted = true;

    /// <summary>
    /// Accumulated step time since the last ad availability poll; reset on each poll, on a video
    /// click and on completion.
    /// </summary>
    float videoCheckTimer = 0.0f;
    UIButton btnFreeCoinsVideo;
    UILabel lblFreeCoinsVideo;

    GameObject panelDailyReward;
    GameObject panelDailyRewardInner;

    MessageBoxManager messageBoxManager;

    private void Awake ()
    {
        messageBoxManager = GetComponent< MessageBoxManager >();

        btnFreeCoinsFacebook = GameObject.Find( "btnFreeCoinsFacebook" ).GetComponent< UIButton >();
        lblFreeCoinsFacebook = GameObject.Find( "lblFreeCoinsFacebook" ).GetComponent< UILabel >();
        imgFreeCoinsFacebookLiked = GameObject.Find( "imgFreeCoinsFacebookLiked" );

        btnFreeCoinsTwitter = GameObject.Find( "btnFreeCoinsTwitter" ).GetComponent< UIButton >();
        lblFreeCoinsTwitter = GameObject.Find( "lblFreeCoinsTwitter" ).GetComponent< UILabel >();
        imgFreeCoinsTwitterFollowed = GameObject.Find( "imgFreeCoinsTwitterFollowed" );

        btnFreeCoinsVideo = GameObject.Find( "btnFreeCoinsVideo" ).GetComponent< UIButton >();
        lblFreeCoinsVideo = GameObject.Find( "lblFreeCoinsVideo" ).GetComponent< UILabel >();

        panelDailyReward = GameObject.Find( "panelDailyReward" );
        panelDailyRewardInner = GameObject.Find( "panelDailyRewardInner" );

        // The daily reward badge starts hidden unless the saved stats say the gem award is
        // pending; FixedUpdate then keeps it in sync.
        if ( Globals.playerStats.isDailyVideoAwardActive == false )
        {
            panelDailyReward.SetActive( false );
            panelDailyRewardInner.SetActive( false );
        }

        // Like on Facebook
        btnFreeCoinsFacebook.gameObject.transform.parent.gameObject.SetActive( false );
        btnFreeCoinsFacebook.gameObject.SetActive( false );
        lblFreeCoinsFacebook.gameObject.SetActive( false );
        imgFreeCoinsFacebookLiked.gameObject.SetActive( false );
        btnFreeCoinsFacebook.isEnabled = false;
        lblFreeCoinsFacebook.text = "";

        // Follow on Twitter
        btnFreeCoinsTwitter.gameObject.transform.parent.gameObject.SetActive( false );
        btnFreeCoinsTwitter.gameObject.SetActive( false );
        lblFreeCoinsTwitter.gameObject.SetActive( false );
        imgFreeCoinsTwitterFollowed.gameObject.SetActive( false );
        btnFreeCoinsTwitter.isEnabled = false;
        lblFreeCoinsTwitter.text = "";

        // The video button stays disabled with the watch-later text until a poll finds an ad.
        lblFreeCoinsVideo.text = LanguageHelper.GetWatchLaterText();
        btnFreeCoinsVideo.isEnabled = false;

        // Watch Video
        TPVideoManager.videoCompleted += new VideoCompleteHandler( OnVideoCompleted );
    }

    private void OnDestroy ()
    {
        // Removing a newly built delegate works because delegate removal matches on target and
        // method, not on the delegate instance.
        TPVideoManager.videoCompleted -= new VideoCompleteHandler( OnVideoCompleted );
    }

    private void Start ()
    {
    }

    private void FixedUpdate ()
    {
        // Watch Video

        if ( DateTime.Now.CompareTo( Globals.playerStats.timeForNextDailyVideoAward ) > 0 )
        {
            Globals.playerStats.timeForNextDailyVideoAward = Globals.playerStats.timeForNextDailyVideoAward.AddHours( 24.0f );
            Globals.playerStats.isDailyVideoAwardActive = true;
            SaveManager.SavePlayerStats();

            if ( btnFreeCoinsVideo.isEnabled == true )
            {
                lblFreeCoinsVideo.text = LanguageHelper.GetWatchVideoDescGemsText();
            }
        }

        // In FixedUpdate, Time.deltaTime is the fixed step, so the poll below runs after about one
        // second of steps, for example 50 steps of 0.02 s.
        videoCheckTimer += Time.deltaTime;

        if ( videoCheckTimer >= 1.0f )
        {
            // Only a disabled button is polled: when an ad is available, the label chooses gems or
            // coins by the daily flag and the button is enabled; otherwise the watch-later text is
            // kept.
            if ( btnFreeCoinsVideo.isEnabled == false )
            {
                if ( TPVideoManager.IsAdAvailable() == true )
                {
                    if ( Globals.playerStats.isDailyVideoAwardActive == true )
                    {
                        lblFreeCoinsVideo.text = LanguageHelper.GetWatchVideoDescGemsText();
                    }
                    else
                    {
                        lblFreeCoinsVideo.text = LanguageHelper.GetWatchVideoDescCoinsText();
                    }

                    btnFreeCoinsVideo.isEnabled = true;
                }
                else
                {
                    lblFreeCoinsVideo.text = LanguageHelper.GetWatchLaterText();
                }
            }

            // The badge shows only when the gem award is pending and the button can be pressed, so
            // it stays hidden while no ad is available.
            if ( Globals.playerStats.isDailyVideoAwardActive == true && btnFreeCoinsVideo.isEnabled == true )
            {
                panelDailyReward.SetActive( true );
                panelDailyRewardInner.SetActive( true );
            }
            else
            {
                panelDailyReward.SetActive( false );
                panelDailyRewardInner.SetActive( false );
            }

            videoCheckTimer = 0.0f;
        }

        availableItemCount = 0;

        if ( btnFreeCoinsFacebook.isEnabled == true )
        {
            availableItemCount++;
        }

        if ( btnFreeCoinsTwitter.isEnabled == true )
        {
            availableItemCount++;
        }

        if ( btnFreeCoinsVideo.isEnabled == true )
        {
            availableItemCount++;
        }
    }

    public void OnFreeCoinsFacebookClicked ()
    {
        // The saved flag makes the reward once-only across sessions; StartCoroutine runs the
        // coroutine up to its first yield at once, so the flag is already set when a later click
        // arrives.
        if ( Globals.playerActions.everLikedFacebook == true )
        {
            return;
        }

        StartCoroutine( "HandleFacebookLike" );
    }

    private IEnumerator HandleFacebookLike ()
    {
        // Coins are added and all data saved before the page opens, so the reward is already
        // stored when the browser takes focus.
        btnFreeCoinsFacebook.isEnabled = false;

        Globals.playerActions.everLikedFacebook = true;
        Globals.playerStats.totalCoins += 1000;
        Globals.playerStats.lifetimeCoins += 1000;
        SaveManager.SavePlayerStats();
        SaveManager.SavePlayerActions();
        SaveManager.SaveAllGameData();
        Application.OpenURL( "http://www.facebook.com/exampleapp" );
        
        // The one-second wait holds back the liked mark, the already-awarded text and the award
        // message until after the page has opened.
        yield return new WaitForSeconds( 1.0f );

        imgFreeCoinsFacebookLiked.SetActive( true );
        lblFreeCoinsFacebook.text = LanguageHelper.GetAlreadyAwardedText();

        messageBoxManager.MoveIn( MessageBoxType.Info, LanguageHelper.GetMessageBoxAwardCoinsText( 1000 ), LanguageHelper.GetMessageBoxOKText(), false, true, false );
    }

    public void OnFreeCoinsTwitterClicked ()
    {
        if ( Globals.playerActions.everFollowedTwitter == true )
        {
            return;
        }

        StartCoroutine( "HandleTwitterFollow" );
    }

    public IEnumerator HandleTwitterFollow ()
    {
        // Same sequence as the other social reward: disable, set the flag, pay 1000 coins, save,
        // open the page, then after one second mark it and show the award message.
        btnFreeCoinsTwitter.isEnabled = false;

        Globals.playerActions.everFollowedTwitter = true;
        Globals.playerStats.totalCoins += 1000;
        Globals.playerStats.lifetimeCoins += 1000;
        SaveManager.SavePlayerStats();
        SaveManager.SavePlayerActions();
        SaveManager.SaveAllGameData();
        Application.OpenURL( "http://www.twitter.com/exampleapp" );
        
        yield return new WaitForSeconds( 1.0f );

        imgFreeCoinsTwitterFollowed.SetActive( true );
        lblFreeCoinsTwitter.text = LanguageHelper.GetAlreadyAwardedText();

        messageBoxManager.MoveIn( MessageBoxType.Info, LanguageHelper.GetMessageBoxAwardCoinsText( 1000 ), LanguageHelper.GetMessageBoxOKText(), false, true, false );
    }

    public void OnFreeCoinsVideoClicked ()
    {
        // The button is disabled and the poll timer restarted before the ad is shown, and the
        // location is set to Menu so OnVideoCompleted accepts only this screen's ads.
        videoCheckTimer = 0.0f;
        btnFreeCoinsVideo.isEnabled = false;
        isVideoAwardPermitted = true;
        Globals.videoAdLocation = VideoAdLocation.Menu;
        TPVideoManager.DisplayAd();
    }

    private void OnVideoCompleted ()
    {
        // Ads started elsewhere raise the same event; they are ignored here, so this screen grants
        // nothing for them.
        if ( Globals.videoAdLocation != VideoAdLocation.Menu )
        {
            return;
        }

        videoCheckTimer = 0.0f;
        lblFreeCoinsVideo.text = LanguageHelper.GetWatchLaterText();
        btnFreeCoinsVideo.isEnabled = false;

        // A complete view with the guard still set pays 2 gems if the daily award is pending,
        // clearing it and counting the view, or 500 coins otherwise; an incomplete view shows the
        // failure message; once the guard is cleared, nothing is shown.
        bool hasWatchedCompletely = TPVideoManager.HasWatchedCompletely();

        if ( hasWatchedCompletely == true && isVideoAwardPermitted == true )
        {
            isVideoAwardPermitted = false;

            if ( Globals.playerStats.isDailyVideoAwardActive == true )
            {
                // The badge is hidden at once, and FixedUpdate's rollover makes the gem award
                // pending again after the next deadline.
                panelDailyReward.SetActive( false );
                panelDailyRewardInner.SetActive( false );
                Globals.playerStats.lifetimeWatchedVideoCount += 1;
                Globals.playerStats.isDailyVideoAwardActive = false;
                Globals.playerStats.totalGems += 2;
                Globals.playerStats.lifetimeGems += 2;
                SaveManager.SavePlayerStats();
                SaveManager.SavePlayerActions();
                SaveManager.SaveAllGameData();

                messageBoxManager.MoveIn( MessageBoxType.Info, LanguageHelper.GetMessageBoxAwardGemsText( 2 ), LanguageHelper.GetMessageBoxOKText(), false, true, false );
            }
            else
            {
                Globals.playerStats.totalCoins += 500;
                Globals.playerStats.lifetimeCoins += 500;
                SaveManager.SavePlayerStats();
                SaveManager.SavePlayerActions();
                SaveManager.SaveAllGameData();

                messageBoxManager.MoveIn( MessageBoxType.Info, LanguageHelper.GetMessageBoxAwardCoinsText( 500 ), LanguageHelper.GetMessageBoxOKText(), false, true, false );
            }
        }
        else if ( hasWatchedCompletely == false && isVideoAwardPermitted == true )
        {
            messageBoxManager.MoveIn( MessageBoxType.Info, LanguageHelper.GetMessageBoxVideoFailText(), LanguageHelper.GetMessageBoxOKText(), false, true, false );
        }
    }

    public void CheckForInternet ()
    {
        // With no network, both social buttons are disabled, but their labels are left as they
        // were.
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            btnFreeCoinsFacebook.isEnabled = false;
            btnFreeCoinsTwitter.isEnabled = false;
        }
        else
        {
            // With a network, each social button is enabled only if its reward was never claimed;
            // a claimed one shows the already-awarded text instead.
            if ( Globals.playerActions.everLikedFacebook == true )
            {
                btnFreeCoinsFacebook.isEnabled = false;
                lblFreeCoinsFacebook.text = LanguageHelper.GetAlreadyAwardedText();
            }
            else
            {
                btnFreeCoinsFacebook.isEnabled = true;
                imgFreeCoinsFacebookLiked.SetActive( false );
                lblFreeCoinsFacebook.text = LanguageHelper.GetFacebookLikeDescText();
            }

            if ( Globals.playerActions.everFollowedTwitter == true )
            {
                btnFreeCoinsTwitter.isEnabled = false;
                lblFreeCoinsTwitter.text = LanguageHelper.GetAlreadyAwardedText();
            }
            else
            {
                btnFreeCoinsTwitter.isEnabled = true;
                imgFreeCoinsTwitterFollowed.SetActive( false );
                lblFreeCoinsTwitter.text = LanguageHelper.GetTwitterFollowDescText();
            }
        }
    }
}
