/*
 * Drives a demo menu for the ad and payment managers and keeps a reward counter in PlayerPrefs
 * under "gooditme". Start registers orderSuccess with PayManager, hides the menu after 2 seconds
 * and shows it again after 4. A rewarded video goes through orderSuccess(2), while a successful
 * pay call raises the counter directly. Both paths add one to the stored counter and refresh the
 * label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Demo : MonoBehaviour
{
    public Text goodnum;

    public GameObject menu;

    private void Awake()
    {
        // GetInt returns 0 when the key has never been set, so a fresh install shows 0.
        goodnum.text = string.Concat(PlayerPrefs.GetInt("gooditme"));
    }

    private void Start()
    {
        PayManager._instance.register_ordercb(orderSuccess);
        Invoke("hide", 2f);
        Invoke("show", 4f);
    }

    private void hide()
    {
        menu.SetActive(false);
    }

    private void show()
    {
        menu.SetActive(true);
    }

    public void showInsert()
    {
        ADManager._instance.showInsert();
    }

    public void showVideo()
    {
        ADManager._instance.showVideo(delegate
        {
            Debug.Log("这里写获得奖励的方法");
            // Uses id 2 because orderSuccess only rewards that id.
            orderSuccess(2);
        }, null);
    }

    public void showBanner()
    {
        ADManager._instance.showBanner();
    }

    public void pay(int id)
    {
        PayManager._instance.pay(id, 2f, "add", delegate
        {
            Debug.Log("这里写获得奖励的方法");
            PlayerPrefs.SetInt("gooditme", PlayerPrefs.GetInt("gooditme") + 1);
            goodnum.text = string.Concat(PlayerPrefs.GetInt("gooditme"));
        }, null);
    }

    public void orderSuccess(int id)
    {
        // Any other id is ignored and leaves the counter unchanged.
        if (id == 2)
        {
            PlayerPrefs.SetInt("gooditme", PlayerPrefs.GetInt("gooditme") + 1);
            goodnum.text = string.Concat(PlayerPrefs.GetInt("gooditme"));
        }
    }

    public void more()
    {
        ADManager._instance.more();
    }

    public void yszc()
    {
        ADManager._instance.yszc();
    }

    public void exitgame()
    {
        ADManager._instance.exitGame();
    }

    public void enterGameCenter()
    {
        ADManager._instance.enterVivoGameCenter(delegate
        {
            Debug.Log("获得奖励");
        });
    }
}
