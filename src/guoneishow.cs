/*
 * On Start, stays visible when the language type is 1 and shows loading only the first time in the
 * run. Otherwise it hides itself and loading.
 */
using UnityEngine;
/// <summary>
/// 隐藏国内不用的ui
/// </summary>
public class guoneishow : MonoBehaviour
{
    public GameObject loading;
    static bool hasshow = false;
    void Start()
    {
        if (LanguageManager.getLanguageType() == 1)
        {
            gameObject.SetActive(true);
            if (loading && !hasshow)
            {
                hasshow = true;
                loading.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
            if (loading)
            {
                loading.SetActive(false);

            }
        }
    }
}
