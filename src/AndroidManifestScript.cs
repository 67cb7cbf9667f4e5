/*
 * Rewrites the Android manifest and ProjectSettings.asset as plain text, one line at a time,
 * through a lazily created single instance whose fields are copied from AndroidManifestConfig.
 * init_pkg_value swaps a quoted value on every manifest line that contains a key. init_pkg_value1
 * swaps the text after the first ": " on matching settings lines. If a file is missing, nothing
 * happens. If it exists, the file is always written back.
 */
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;

public class AndroidManifestScript
{

    private static AndroidManifestScript _instance;

    public static AndroidManifestScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidManifestScript();
        }
        return _instance;
    }

    /// <summary>
    /// These initializers read AndroidManifestConfig only once, when getInstance first builds the
    /// instance, so later changes to those statics are not picked up.
    /// </summary>
    public bool islandscape = AndroidManifestConfig.islandscape;
    public string companyName = AndroidManifestConfig.companyName;
    public string productName = AndroidManifestConfig.productName;
    public string packageName = AndroidManifestConfig.packageName;
    public string umengKey = AndroidManifestConfig.umengKey;


    public string chinese_productName = AndroidManifestConfig.chinese_productName;
    public string chinese_packageName = AndroidManifestConfig.chinese_packageName;
    public string chinese_umengKey = AndroidManifestConfig.chinese_umengKey;

    /// <summary>
    /// Both paths are built from the working directory using backslash separators.
    /// </summary>
    string fpath = System.Environment.CurrentDirectory + "\\Assets\\Plugins\\Android\\AndroidManifest.xml";
   string fpath1 = System.Environment.CurrentDirectory + "\\ProjectSettings\\ProjectSettings.asset";

    public void Start()
    {
    }

    /// <summary>
    /// The package and key come from the parameters, not from the matching fields. Only islandscape
    /// is read from the instance.
    /// </summary>
    public void init_pkg_value(string packageName, string umengKey)
    {
        ReplaceValue(fpath, "Package_Name", "android:value=\"", "\"", packageName);
        ReplaceValue(fpath, "UMENG_APPKEY", "android:value=\"", "\"", umengKey);
        if (islandscape)
        {
            // With quote markers, the value between the first two quotes after the key changes.
            // For example, android:screenOrientation="portrait" becomes "landscape".
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "landscape");
        }
        else {
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "portrait");

        }
        
    }

    public void init_pkg_value1(string gamename,string company , string packageName)
    {
        ReplaceValue1(fpath1, "companyName", ": ", company);
        ReplaceValue1(fpath1, "productName", ": ", gamename);
        // The four leading spaces match the indented Android entry. ReplaceValue1 changes that
        // entry only when the line before it contains applicationIdentifier.
        ReplaceValue1(fpath1, "    Android:", ": ", packageName);
        ReplaceValue1(fpath1, "bundleVersion", ": ", "1.0");
        ReplaceValue1(fpath1, "AndroidBundleVersionCode", ": ", "1");
    }

    public void ReplaceValue(string fpath, string bjStr, string bfStr, string afStr, string replacement)
    {
        MonoBehaviour.print(replacement);
        if (File.Exists(fpath))
        {
            string[] texts = File.ReadAllLines(fpath);
            for (int j = 0; j < texts.Length; j++)
            {
                if (texts[j].Contains(bjStr))
                {

                    texts[j] = replace(texts[j], bjStr, bfStr, afStr, replacement);
                }
            }
            File.WriteAllLines(fpath, texts);
        }
    }

    /// <summary>
    /// Splits the line on separator, read as a case-insensitive regex, and replaces the text of the
    /// second part wherever it occurs in the line. For example, "  companyName: Old" splits into "
    /// companyName" and "Old", and the line becomes "  companyName: New".
    /// </summary>
    public void ReplaceValue1(string fpath, string bjStr, string separator, string replacement)
    {
        MonoBehaviour.print(replacement);
        string previousLine = "";
        if (File.Exists(fpath))
        {
            string[] texts = File.ReadAllLines(fpath);
            for (int j = 0; j < texts.Length; j++)
            {
                if (texts[j].Contains(bjStr))
                {
                    string[] spl=  Regex.Split(texts[j], separator, RegexOptions.IgnoreCase);
                    if (spl.Length > 1)
                    {
                        // Among the Android lines, only the one directly under
                        // applicationIdentifier is changed. Other keys take the second branch.
                        if (spl[0].Equals("    Android")&& previousLine.Contains("applicationIdentifier"))
                        {
                            texts[j] = texts[j].Replace(spl[1], replacement);
                        }
                        else if (texts[j]!="" && !spl[0].Equals("    Android"))
                        {
                            texts[j] = texts[j].Replace(spl[1], replacement);

                        }
                    }
                }
                // The previous line is recorded after any replacement on it, so the
                // applicationIdentifier check sees the current text.
                previousLine = texts[j];
            }

            File.WriteAllLines(fpath, texts);
        }
    }


    /// <summary>
    /// Splits at the key, then at bfStr, then at afStr, and puts replacement between. With key `x`,
    /// `"` markers, `x="a"` becomes `x="b"`. A missing marker makes IndexOf -1 and Substring
    /// throws.
    /// </summary>
    public string replace(string totalStr, string bjStr, string bfStr, string afStr, string replacement)
    {
        int bj = totalStr.IndexOf(bjStr);
        // s1 is the text before the key, and s2 runs from the key to the end of the line.
        string s1 = totalStr.Substring(0, bj);
        string s2 = totalStr.Substring(bj, totalStr.Length - bj);

        int bf = s2.IndexOf(bfStr);
        string s3 = s2.Substring(0, bf + bfStr.Length);
        string s4 = s2.Substring(bf + bfStr.Length, s2.Length - (bf + bfStr.Length));

        int af = s4.IndexOf(afStr);
        // s5 starts at the closing marker, so the marker stays in the result, and only the old
        // value between the markers is dropped.
        string s5 = s4.Substring(af, s4.Length - af);

        string rpstr = s1 + s3 + replacement + s5;
        return rpstr;
    }

}
