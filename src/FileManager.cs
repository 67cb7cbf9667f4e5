using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class FileManager : MonoBehaviour
{

    public static Dictionary<string, string> addht = new Dictionary<string, string>();
    public static void addRootText(GameObject gopart)
    {
        // Called at the start of text collection to clear the old dump file and the texts it held.
        addht.Clear();
        string filePath = @"E:/languageconfig.txt";
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
        }
    }
    /// <summary>
    /// 记录此节点全部文本
    /// </summary>
    /// <param name="gopart"></param>
    public static void partText(GameObject gopart)
    {
        // The true argument includes inactive children, so hidden panels are collected too.
        Transform[] transforms = gopart.transform.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; i++)
        {
            Text tex = transforms[i].GetComponent<Text>();
            if (tex)
            {
                string tstr = tex.text;
                // Each distinct text is written once per dump, and numbers are skipped since
                // they need no translation.
                if (!addht.ContainsKey(tstr)&& !IsNumeric(tstr))
                {
                    addht.Add(tstr, "");
                    string s = "{\"1.0\",\"\",\"" + tstr + "\"},";
                    WriteFile(@"E:/languageconfig.txt", s);
                }
            }
        }
    }

    public static void WriteFile(string Path, string Strings)
    {
        // Writes only when a LanguageManager exists and has printTextArrr set.
        if (!LanguageManager._instance||!LanguageManager._instance.printTextArrr)
        {
            return;
        }
        if (!File.Exists(Path))
        {
            FileStream f = File.Create(Path);
            f.Close();
            f.Dispose();
        }
        StreamWriter f2 = new StreamWriter(Path, true, System.Text.Encoding.UTF8);
        f2.WriteLine(Strings);
        f2.Close();
        f2.Dispose();
    }
    public static bool IsNumeric(string value)
    {
        // The pattern also matches the empty string and lone signs or dots, so those are skipped
        // too.
        return Regex.IsMatch(value, "^[+-]?\\d*[.]?\\d*$");
    }
}
