/*
 * Drives a button that plays a rewarded ad and grants tickets, with a cooldown between ads and
 * three claims per day. The cooldown end time is cached in a static field and saved to PlayerPrefs
 * as a string. Each frame, Update enables the button once the cooldown has passed, refreshes the
 * countdown text while it is shown, and decides from nextfreeDate whether a claim is allowed. A
 * successful ad callback adds tickets, counts the claim and starts a new cooldown; the third claim
 * pushes nextfreeDate to the next day.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Button))]
public class ShowAdReward : MonoBehaviour
{
    /// <summary>
    /// Cooldown length in seconds.
    /// </summary>
    public float rewardCooldown = 50f;

    public string zoneID;
    private float timelimit;

    /// <summary>
    /// While false, Update never calls IsReady, so the button stays non-interactable from OnEnable
    /// and the countdown text is never shown by IsReady.
    /// </summary>
    public bool interactable = false;
    public GameObject timekeeping;
    private bool canreceived;
    private Button _button;
    void Start()
    {
    }

    void OnEnable()
    {
        _button = GetComponent<Button>();
        _button.interactable = false;
        _rewardCooldownTime = GetRewardCooldownTime();
        // Removing the handler before adding it keeps repeated enables from registering it twice.
        RiseSdkListener.OnRewardAdEvent -= rewardAdEnded;
        RiseSdkListener.OnRewardAdEvent += rewardAdEnded;
    }

    void OnDisable()
    {
        RiseSdkListener.OnRewardAdEvent -= rewardAdEnded;
    }

    void Update()
    {
        if (interactable)
        {
            _button.interactable = IsReady();
        }
        if (isActive)
        {
            Showtime();
        }

        // Only the date parts are compared, so a nextfreeDate set for tomorrow afternoon unlocks
        // at local midnight.
        if (System.DateTime.Now.Date >= DataController.instance.nextfreeDate.Date)
        {
            canreceived = true;
        }
        else
        {
            canreceived = false;
        }


    }
    #region Timer
    private bool IsReady()
    {
        //チケット受け取りから下の文字を消す
        if (System.DateTime.Compare(System.DateTime.Now, _rewardCooldownTime) > 0)
        {
            timekeeping.SetActive(false);
            return true;
        }


        //チケット受け取りまでの時間(下の文字に表示)
        timekeeping.SetActive(true);
        return false;
    }
    #endregion
    public void ShowAd()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable && canreceived)
        {
            RiseSdk.Instance.ShowRewardAd(2);
        }
    }

    private void rewardAdEnded(bool success, int rewardID)
    {
        if (success)
        {
            GetTicketreward();
        }
    }

    #region
    private void GetTicketreward()
    {
        DataController.instance.ticketsadd(rewardcount);

        //1日3回チェック
        int tickettimes = PlayerPrefs.GetInt("tickettimesget_", 0);
        tickettimes++;
        PlayerPrefs.SetInt("tickettimesget_", tickettimes);

        // The saved counter is reset only on reaching 3; on the third claim nextfreeDate moves one
        // day ahead and counting starts again from 0.
        if (tickettimes == 3)
        {
            //明日日付更新
            DataController.instance.nextfreeDate = System.DateTime.Now.AddDays(1);

            //回数更新
            PlayerPrefs.SetInt("tickettimesget_",0);
        }




        //ここに広告受け取った時の処理を書いておきます。
        SetRewardCooldownTime(System.DateTime.Now.AddSeconds(rewardCooldown));
    }
    #endregion

    void Showtime()
    {
        //チケット受け取りまでの時間(格納)
        TimeSpan dateDiff =  _rewardCooldownTime - System.DateTime.Now;
        // Only the minutes and seconds parts are shown, so a 50 s cooldown reads 00:50 and any
        // hours are dropped.
        string diffString = string.Format("{0:D2}:{1:D2}",dateDiff.Minutes, dateDiff.Seconds);

        //chenge text
        timekeeping.GetComponent<Text>().text = diffString;
    }

    private void RewardUserAndUpdateCooldownTime()
    {
        SetRewardCooldownTime(System.DateTime.Now.AddSeconds(rewardCooldown));
    }

    #region Update Methods
    /// <summary>
    /// Static, so every instance shares one cooldown; default(DateTime) marks it as not yet loaded.
    /// </summary>
    private static DateTime _rewardCooldownTime;
    public int rewardcount = 1;

    public static DateTime GetRewardCooldownTime()
    {
        // Loaded once, on the first call. DateTime.Parse reads the string written by ToString in
        // the current culture and throws FormatException on text it cannot parse.
        if (DateTime.Equals(_rewardCooldownTime, default(DateTime)))
        {
            if (PlayerPrefs.HasKey("RewardTicket_"))
            {
                _rewardCooldownTime = DateTime.Parse(
                    PlayerPrefs.GetString("RewardTicket_"));
            }
            else
            {
                // With no saved value the cooldown ends now, so the button is ready at once;
                // nothing is saved until SetRewardCooldownTime runs.
                _rewardCooldownTime = DateTime.Now;
            }
        }

        return _rewardCooldownTime;
    }

    public static void SetRewardCooldownTime(DateTime dateTime)
    {
        _rewardCooldownTime = dateTime;
        // DateTime.ToString() keeps whole seconds only, so a reloaded time loses its fraction of a
        // second.
        PlayerPrefs.SetString("RewardTicket_", dateTime.ToString());
    }

    /// <summary>
    /// Ending the cooldown now makes IsReady true on the next check.
    /// </summary>
    public static void ResetRewardCooldownTime()
    {
        SetRewardCooldownTime(DateTime.Now);
    }
    #endregion

    /// <summary>
    /// Mirrors whether the countdown text is visible; IsReady shows it while the cooldown runs.
    /// </summary>
    public bool isActive { get { return (timekeeping.activeSelf); } }
}
