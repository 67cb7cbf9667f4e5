/*
 * Counts enables across all instances through a static counter. Once the count goes above
 * ADManager's startAdtime, each enable requests an interstitial, either at once or 0.01 seconds
 * later when isdelay is set.
 */
using UnityEngine;

public class InertEnable : MonoBehaviour
{
    static int enableCount = 0;
    public bool isdelay;
    private void OnEnable()
    {
        enableCount++;
        if (isdelay)
        {
            Invoke("iv", 0.01f);
        }
        else
        {
            iv();
        }
    }

    void iv()
    {
        print(gameObject.name + "==onenable" + enableCount);
        if (enableCount > ADManager._instance.startAdtime)
        {
            ADManager._instance.showInsert();
        }
    }
}
