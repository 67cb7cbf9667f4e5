/*
 * Shows or hides its object on Start and on each enable, according to LanguageManager's language
 * type. A chinese_show object stays active only when the type is 1, and an english_show object
 * only when it is not.
 */
using UnityEngine;

public class Chinese_show : MonoBehaviour
{
    public enum showType {chinese_show,english_show }

    public showType chinaShow;
    // Start is called before the first frame update
    void Start()
    {
        showorhide();

    }
    private void OnEnable()
    {
        showorhide();
    }

    public void showorhide()
    {
        if (chinaShow == showType.chinese_show)
        {
            if (LanguageManager.getLanguageType() == 1)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (chinaShow == showType.english_show)
        {
            if (LanguageManager.getLanguageType() == 1)
            {
                gameObject.SetActive(false);

            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
}
