/*
 * Keeps a single LanguageManager alive across scenes: Awake lets the first instance stand and
 * destroys the object of any later one. When printTextArrr is set, Start passes the manager's own
 * object and then every root of the active scene to FileManager. getLanguageType returns 1 for the
 * three Chinese system languages and 0 for everything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that tells the system language and holds the font for translated texts.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager _instance;

    [Tooltip("界面文字是否为中文")]
    public bool isChinese = true;

    [Tooltip("翻译后文字的字体")]
    public Font font;

    [Tooltip("勾选后把界面文字写入 E:/languageconfig.txt")]
    public bool printTextArrr = false;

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

    void Start()
    {
        // The flag is read only once, in Start, so setting it afterwards dumps nothing.
        if (printTextArrr)
        {
            FileManager.addRootText(gameObject);
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                FileManager.partText(root);
            }
        }
    }

    /// <summary>
    /// 1 on a Chinese system, else 0.
    /// </summary>
    public static int getLanguageType()
    {
        SystemLanguage sl = Application.systemLanguage;
        if (sl == SystemLanguage.Chinese || sl == SystemLanguage.ChineseSimplified || sl == SystemLanguage.ChineseTraditional)
        {
            return 1;
        }
        return 0;
    }
}
