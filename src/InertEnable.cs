using UnityEngine;

public class InertEnable : MonoBehaviour
{
    /// <summary>
    /// Static count of enables across all instances and scenes; interstitials begin only after
    /// startAdtime enables.
    /// </summary>
    static int intime = 0;
    public bool isdelay;
    private void OnEnable()
    {
        intime++;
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
        print(gameObject.name + "==onenable" + intime);
        if (intime > ADManager._instance.startAdtime)
        {
            ADManager._instance.showInsert();
        }
    }
}
