/*
 * Keeps a single PayManager across scenes and relays purchases to the Android activity. pay stores
 * the id and two callbacks, then calls the activity's static pay method; the activity answers with
 * a message to onPaySuccess or onPayFailed, carrying the id as text. Only one purchase is pending
 * at a time, and a new pay replaces the callbacks of the previous one.
 */
using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that sends orders to the Android activity and runs the callbacks when it answers.
/// </summary>
public class PayManager : MonoBehaviour {

    [HideInInspector]
    public string activityClass = "com.game.common.UnityMainActivity";

    public static PayManager _instance;

    int payId;
    Action paySuccesscb;
    Action payFailedcb;
    Action<int> ordercb;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 注册补单回调：平台晚到的订单以商品id回调
    /// </summary>
    public void register_ordercb(Action<int> ocb)
    {
        ordercb = ocb;
    }

    /// <summary>
    /// 支付
    /// </summary>
    public void pay(int id, float price, string desc, Action succcb, Action failcb)
    {
        print("==pay==" + id);
        payId = id;
        paySuccesscb = succcb;
        payFailedcb = failcb;
        AndroidJavaClass jc = new AndroidJavaClass(activityClass);
        jc.CallStatic("pay", id, price, desc);
    }

    /// <summary>
    /// 回调 支付成功
    /// </summary>
    public void onPaySuccess(string id)
    {
        print("==onPaySuccess==" + id);
        Action cb = paySuccesscb;
        // A success for another id, or one arriving with no pending callback, goes to ordercb if
        // one is registered: with 3 pending, an answer of "5" calls ordercb(5). Both callbacks are
        // cleared before cb runs. A non-numeric id throws.
        if (cb != null && int.Parse(id) == payId)
        {
            paySuccesscb = null;
            payFailedcb = null;
            cb();
        }
        else if (ordercb != null)
        {
            ordercb(int.Parse(id));
        }
    }

    /// <summary>
    /// 回调 支付失败
    /// </summary>
    public void onPayFailed(string id)
    {
        print("==onPayFailed==" + id);
        Action cb = payFailedcb;
        // A failure ignores the id and clears the pending callbacks whatever id arrives.
        paySuccesscb = null;
        payFailedcb = null;
        if (cb != null)
        {
            cb();
        }
    }
}
