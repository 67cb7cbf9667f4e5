/*
 * On Start, applies the stored replacement text, font and sprite only when the language type and
 * LanguageManager.isChinese disagree. That means type 1 with isChinese false, or any other type
 * with isChinese true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTransalte : MonoBehaviour
{

    public string transstr;
    public Sprite trancsprite;
    // Start is called before the first frame update
    void Start()
    {
        //初始化多语言
        if (LanguageManager.getLanguageType() != 1 && !LanguageManager._instance.isChinese)
        {
            return;
        }
        if (LanguageManager.getLanguageType() == 1 && LanguageManager._instance.isChinese)
        {
            return;
        }
        if (gameObject.GetComponent<Text>())
        {
            Text tex = gameObject.GetComponent<Text>();
            // The font is replaced only when LanguageManager has one set and it differs from the
            // current font.
            if (tex.font != LanguageManager._instance.font && LanguageManager._instance.font)
            {
                tex.font = LanguageManager._instance.font;
            }
            gameObject.GetComponent<Text>().text = transstr;
        }
        // The sprite is applied only when one is assigned. A RawImage receives the sprite's whole
        // texture.
        if (gameObject.GetComponent<Image>() && trancsprite)
        {
            gameObject.GetComponent<Image>().sprite = trancsprite;
        }
        if (gameObject.GetComponent<RawImage>() && trancsprite)
        {
            gameObject.GetComponent<RawImage>().texture = trancsprite.texture;
        }

    }
}
