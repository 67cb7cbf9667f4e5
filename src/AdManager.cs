/*
 * Holds a single persistent ad controller that turns game requests into static calls on the Java
 * class named by activityClass, and receives results through public methods that this class never
 * calls itself, except onVideoComplete. Start reads ggtype from the native side, and that value
 * sets the interstitial cooldown. Update refreshes the banner every 15 seconds, shows
 * interstitials on a timer outside China, and runs the one-shot timers from setTimeOut. A ggtype
 * of 0 or a saved pay_noad of 1 turns off banners and interstitials and grants every video reward
 * at once. Rewarded video has two routes: an Action pair, or an ADCallback with an index, and each
 * showVideo overload clears the other route.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ADManager : MonoBehaviour {

    /// <summary>
    /// 勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除
    /// </summary>
    [Tooltip("勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除")]
    public bool cleanData = false;

    /// <summary>
    /// Every ad, toast, exit and store call in this class is a static call on this Java class.
    /// </summary>
    [HideInInspector]
    public string activityClass = "com.game.common.UnityMainActivity";

    /// <summary>
    /// Start overwrites this with getGGType. Values 1, 2 and 3 set the interstitial cooldown to 60,
    /// 20 and 1 seconds, and 0 disables ads.
    /// </summary>
    [Tooltip("广告策略，海外版会自动设置固定3")]
    public int ggtype;

    [Tooltip("是否开启自动弹插屏")]
    public bool hasInsert_Seconds = true;

    [Tooltip("自动弹插屏的间隔设置秒")]
    public int hasInsert_Seconds_time = 30;

    /// <summary>
    /// Seconds of unscaled time between banner requests made from Update.
    /// </summary>
    float bannertimejg = 15;

    float inserttime = 60;//60秒弹一次插屏


    /// <summary>
    /// InertEnable shows interstitials only after its shared enable count goes above this number.
    /// </summary>
    [HideInInspector]
    public int startAdtime;

    public enum gnhw
    {
        EN,
        CN
    }

    [Tooltip("国家地区，cn：国内，en：海外")]
    public gnhw Locale_area;

    [HideInInspector]
    public bool isGuoNei;

    public static ADManager _instance;
   
    /// <summary>
    /// These are the reward and failure callbacks of the Action overload of showVideo. They stay
    /// set until the next showVideo call.
    /// </summary>
    System.Action action;
    System.Action falsecb;

    /// <summary>
    /// 展示插屏广告的时间间隔统计
    /// </summary>
    float insertTimeCount = 0;
    /// <summary>
    /// 插屏间隔限制
    /// </summary>
    int insertTimeLimit = 0;

    /// <summary>
    /// Holds pending setTimeOut actions with their remaining seconds. Because delegates to the same
    /// method and target are equal, registering one again replaces its time instead of adding a
    /// second entry.
    /// </summary>
    Dictionary<System.Action, float> times = new Dictionary<System.Action, float>();

    /// <summary>
    /// Unscaled seconds since the last banner request and since the last automatic interstitial.
    /// </summary>
    float bjgcount = 0;
    float insertcount = 0;
    GameObject insertobj;
    GameObject banerobj;
    GameObject videoobj;
    GameObject entergameCenter;
    System.Action acbb;
    float timet;
    /// <summary>
    /// The first instance becomes _instance, and isGuoNei is derived from the Locale_area chosen in
    /// the Inspector.
    /// </summary>
    private void Awake()
    {
        print("===awake==");
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject); 
        }
        DontDestroyOnLoad(this.gameObject);
        if (Locale_area == gnhw.EN)
        {
            isGuoNei = false;
        }
        else if (Locale_area == gnhw.CN)
        {
            isGuoNei = true;
        }

        // With cleanData set, every Awake wipes all PlayerPrefs, including pay_noad and the saved
        // level.
        if (cleanData)
        {
            PlayerPrefs.DeleteAll();
        }

    }

    /// <summary>
    /// Runs acb once, on the first Update where the countdown reaches zero. For example,
    /// setTimeOut(f, 2) fires after about 2 seconds of unscaled time, even while the game is
    /// paused.
    /// </summary>
    public void setTimeOut(System.Action acb, float time)
    {
        times[acb] = time;
    }

    void Start()
    {
        print("===Start==");
        
        // Outside China, getGGType forces this to 3, so the cooldown there is always 1 second.
        ggtype = getGGType();
        
        // Any other value, including 0, leaves insertTimeLimit at 0, which means no cooldown.
        if (ggtype == 1)
        {
            insertTimeLimit = 60;
        }
        else if (ggtype == 2)
        {
            insertTimeLimit = 20;
        }
        else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }
        // The test objects are looked up by path under Canvas/ADTest. A missing node makes the
        // chained Find throw.
        insertobj = transform.Find("Canvas").Find("ADTest").Find("InsertTest").gameObject;
        banerobj = transform.Find("Canvas").Find("ADTest").Find("bannerTest").gameObject;
        videoobj = transform.Find("Canvas").Find("ADTest").Find("videoTest").gameObject;
        entergameCenter = transform.Find("Canvas").Find("ADTest").Find("gameCenterDialog").gameObject;
        // Sets the banner test object's y to half its rect height. A height of 100 gives y = 50.
        float hei = banerobj.GetComponent<RectTransform>().rect.height;
        banerobj.transform.position = new Vector3(banerobj.transform.position.x, hei / 2, banerobj.transform.position.z);
        if (isGuoNei)
        {
            Invoke("logo", 2.5f);
        }
        // The first banner is requested right away, and Update repeats the request every
        // bannertimejg seconds after that.
        showBanner();
    }
    void logo()
    {
      
    }
    // Update is called once per frame
    void Update()
    {
        // The cooldown uses unscaled time, so it keeps counting down while timeScale is 0.
        if (insertTimeCount > 0)
        {
            insertTimeCount -= Time.unscaledDeltaTime;
        }

        bjgcount += Time.unscaledDeltaTime;

        if (bjgcount >= bannertimejg)
        {
            bjgcount = 0;
            showBanner();
        }

        // Automatic interstitials run only outside China, every hasInsert_Seconds_time seconds.
        if (!isGuoNei)
        {
            if (hasInsert_Seconds)
            {
                insertcount += Time.unscaledDeltaTime;
                if (insertcount >= hasInsert_Seconds_time)
                {
                    insertcount = 0;
                    showInsert();
                }
            }
        }
        // Keys are snapshotted because entries are removed while iterating; each action fires once
        // its time runs out, and is removed before it runs, so it can set itself again.
        List<Action> key = new List<Action>(times.Keys);
        for (int i = 0; i < key.Count; i++)
        {
            Action ac = key[i];
            times[ac] -= Time.unscaledDeltaTime;
            if (times[ac] <= 0)
            {
                times.Remove(ac);
                ac();
            }
        }


    }

    System.Action evgcsuccb;
    /// <summary>
    /// 进入VIVO游戏中心
    /// </summary>
    public void enterVivoGameCenter(System.Action succcb)
    {
        // Only the latest callback is kept. enterVivoGameCenterSucccess runs it and does not clear
        // it.
        evgcsuccb = succcb;
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("enterVivoGameCenter");
    }

    public void enterVivoGameCenterSucccess()
    {
        if (evgcsuccb != null)
        {
            evgcsuccb();
        }
    }
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void showInsert()
    {
        // The checks run in this order: paid, ads off, cooldown. The cooldown is armed before the
        // native call, so with ggtype 2 any request in the next 20 seconds is dropped whether or
        // not an ad appeared.
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        if (insertTimeCount > 0)
        {
            print("==插屏间隔未到==" + insertTimeCount);
            return;
        }
        insertTimeCount = insertTimeLimit;
        print("==showInsert==");
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("showInsert");

    }

    /// <summary>
    /// Banners have no cooldown, so every call that passes the two checks reaches the native side.
    /// </summary>
    public void showBanner()
    {
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        print("==showBanner==");
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("showBanner");
    }
    ADCallback adcallback;

    /// <summary>
    /// This index is passed back unchanged to every ADCallback method, so the caller can tell which
    /// request the result belongs to.
    /// </summary>
    int ADIndex;
    /// <summary>
    /// Clearing action and falsecb makes this request use the ADCallback route alone.
    /// </summary>
    public void showVideo(ADCallback adc, int index)
    {
        action = null;
        falsecb = null;
        print("==showVideo==");
        ADIndex = index;
        adcallback = adc;
        // When ads are off or paid for, the reward is granted at once through onVideoComplete,
        // without any native call.
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            onVideoComplete();
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("showVideo");
    }
    public void yszc()
    {
        print("==yszc==");
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("yszc");
    }

    public void more()
    {
        print("==more==");
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("more");
    }
    /// <summary>
    /// 展示激励视频
    /// </summary>
    public void showVideo(Action action1, Action falsecb = null)
    {
        // Clearing adcallback makes this request use the Action route alone.
        adcallback = null;
        action = action1;
        this.falsecb = falsecb;
        if (ggtype==0)
        {
            onVideoComplete();
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
            return;
        }
        print("==showVideo==");
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("showVideo");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void unityExitGame()
    {
        print("==unityExitGame==");
        if (exitcb!=null)
        {
            exitcb();
        }
    }
    Action exitcb;
    public void registerExitCb(Action ecb)
    {
        exitcb = ecb;
    }
    public void exitGame()
    {
        // The interstitial is subject to all of showInsert's checks. The native exit call is made
        // either way.
        showInsert();
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("exitGame");
    }

    /// <summary>
    /// Asks the current Unity activity for its ad type and stores the result in ggtype as well as
    /// returning it. Outside China, the value becomes 3 whatever the native side returns.
    /// </summary>
    public int getGGType()
    {
        using (AndroidJavaClass jcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jos = jcs.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ggtype = jos.Call<int>("getGGtype");
            }
        }
        if (!isGuoNei)
        {
            ggtype = 3;
        }
        print("==ggtype==" + ggtype);
        return ggtype;
    }

    int lianxfailedtime=0;

    public void androidToast(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("androidToast",str);
    }
    /// <summary>
    /// 回调 播放成功
    /// </summary>
    public void onVideoComplete()
    {

        // Returns without granting anything if no active object named ADManager exists in the
        // scene.
        if (GameObject.Find("ADManager")==null)
        {
            print("ADManager");
            return;
        }

        print("==onVideoComplete==");

        // The Action takes priority. The ADCallback is used only when no Action is set, and since
        // each overload clears the other route, only one of them is ever set.
        if (action!=null)
        {
            action();
        }
        else if (adcallback!=null)
        {
            adcallback.onVideoComplete(ADIndex);
        }
       
        if (isGuoNei)
        {
            androidToast("成功获得奖励");

        }
        else
        {
            androidToast("Reward for success");

        }
       
    }

    /// <summary>
    /// 回调 无广告
    /// </summary>
    public void onVideoFailed()
    {

        print("==onVideoFailed==");
        // The ADCallback and falsecb are each checked separately rather than as alternatives,
        // unlike onVideoComplete.
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }
        if (falsecb != null)
        {
            falsecb();
        }
        if (isGuoNei)
        {
            androidToast("暂时无广告");

        }
        else
        {
            androidToast("No advertising for the time being");

        }
       
    }

    /// <summary>
    /// 回调 播放中断，未播放成功
    /// </summary>
    public void onVideoClose()
    {

        print("==onVideoClose==");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
        if (falsecb!=null)
        {
            falsecb();
        }
        if (isGuoNei)
        {
            androidToast("未观看完整视频无法获得奖励");
        }
        else
        {
            androidToast("No reward for not watching full video");

        }
       
    }
    /// <summary>
    /// 回调 广告展示 
    /// </summary>
    public void onVideoShow()
    {
        print("==onVideoShow==");
        // Only the ADCallback route is told when the video shows. Action callers get no show
        // event.
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
        if (isGuoNei)
        {
            androidToast("观看完整视频可获得奖励");

        }
        else
        {
            androidToast("Watch the full video for a reward");

        }
       
    }
}
