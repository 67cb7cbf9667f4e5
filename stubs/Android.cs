// Stand-in for the Android side: UnityEngine's AndroidJavaClass/AndroidJavaObject and the activity
// com.game.common.UnityMainActivity behind them, which is the ad and billing SDK. The activity prints each call and
// answers the way the SDK does, by a message to the named object. Billing always answers unpaid unless a test's own
// call sets UnityMainActivity.paid.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args) => (T)com.game.common.UnityMainActivity.Call(methodName, args);

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public void CallStatic(string methodName, params object[] args) => com.game.common.UnityMainActivity.Call(methodName, args);

        /// <summary>The only static field read is UnityPlayer.currentActivity.</summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}

namespace com.game.common
{
    public static class UnityMainActivity
    {
        /// <summary>Whether pay answers paid; only a test sets it.</summary>
        public static bool paid;

        internal static object Call(string method, object[] args)
        {
            Debug.Log("[activity] " + method + "(" + string.Join(", ", args) + ")");
            switch (method)
            {
                case "getGGtype":
                    return int.TryParse(Environment.GetEnvironmentVariable("GGTYPE"), out int ggtype) ? ggtype : 1;
                case "showVideo":
                    Send("ADManager", "onVideoShow");
                    Send("ADManager", "onVideoComplete");
                    break;
                case "exitGame":
                    Send("ADManager", "unityExitGame");
                    break;
                case "enterVivoGameCenter":
                    Send("ADManager", "enterVivoGameCenterSucccess");
                    break;
                case "androidToast":
                    Debug.Log("[toast] " + args[0]);
                    break;
                case "pay":
                    Send("PayManager", paid ? "onPaySuccess" : "onPayFailed", args[0].ToString());
                    break;
            }
            return null;
        }

        /// <summary>UnitySendMessage: a message to the object of that name.</summary>
        static void Send(string objectName, string method, string arg = null) => GameObject.Find(objectName)?.SendMessage(method, arg);
    }
}
