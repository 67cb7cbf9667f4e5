/*
 * Checks how the level UI follows the system UI culture: LanguageManager chooses Chinese or
 * English, panels and texts switch to match, ItemTransalte swaps text, font and sprite, and text
 * collection writes the UI strings to a file. OnSystem wraps each case in a chosen
 * CurrentUICulture and resets guoneishow's private static hasshow so the domestic loading screen
 * can show again. These tests rely on the non-parallel run declared alongside Play, since culture
 * and environment are process-wide.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Language and text collection, through LanguageManager and its users in the host's level scene.</summary>
public class LanguageTests
{
    /// <summary>
    /// Walks a slash-separated path down from GameUI's transform, one Find per segment; a missing
    /// name gives null and the next step throws.
    /// </summary>
    static GameObject UI(string path)
    {
        Transform t = GameUI.instance.transform;
        foreach (string name in path.Split('/'))
        {
            t = t.Find(name);
        }
        return t.gameObject;
    }

    /// <summary>
    /// hasshow is static and would stay set across boots in one process, so it is cleared by
    /// reflection; the previous culture is restored in finally even when an assertion fails.
    /// </summary>
    static void OnSystem(string culture, System.Action action)
    {
        CultureInfo before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        typeof(guoneishow).GetField("hasshow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        try
        {
            action();
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    [Theory]
    [InlineData("zh-CN", true)]
    [InlineData("en-US", false)]
    public void Language_ShowsChineseOrEnglishUi_DomesticLoadingOncePerSession(string culture, bool chinese)
    {
        OnSystem(culture, () =>
        {
            Play.Boot("1");
            // getLanguageType gives 1 for Chinese and 0 otherwise.
            Assert.Equal(chinese ? 1 : 0, LanguageManager.getLanguageType());
            Assert.Equal(chinese, UI("Menu/ChineseOnly").activeInHierarchy);
            Assert.Equal(!chinese, UI("Menu/EnglishOnly").activeInHierarchy);
            Assert.Equal(chinese, UI("Domestic").activeInHierarchy);
            Assert.Equal(chinese, UI("DomesticLoading").activeInHierarchy);
            Text tap = UI("Menu/TapToPlay").GetComponent<Text>();
            Assert.Equal(chinese ? "点击开始" : "TAP TO PLAY", tap.text);
            // On Chinese the tap text keeps a null font; on English it takes LanguageManager's
            // font.
            Assert.Equal(chinese ? null : LanguageManager._instance.font, tap.font);

            // DomesticLoading hides after two seconds, and the next boot does not show it again
            // because hasshow stays set for the session.
            Play.Run("wait 2");
            Assert.False(UI("DomesticLoading").activeInHierarchy);
            Play.Boot("2");
            Assert.False(UI("DomesticLoading").activeInHierarchy);
        });
    }

    [Theory]
    [InlineData("zh-CN", true)]
    [InlineData("en-US", false)]
    public void ItemTransalte_OnEnglishUi_SwapsTextFontAndSprite_OnlyOnAChineseSystem(string culture, bool swapped)
    {
        OnSystem(culture, () =>
        {
            Play.Boot("GridCreation");
            // Forcing isChinese off gives an English UI, while the system culture alone decides
            // whether the swap happens.
            LanguageManager._instance.isChinese = false;
            Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            Text text = null;
            Image image = null;
            PlayerLoop.Build(() =>
            {
                text = new GameObject("Text").AddComponent<Text>();
                text.text = "Play";
                text.gameObject.AddComponent<ItemTransalte>().transstr = "开始";
                image = new GameObject("Image").AddComponent<Image>();
                image.gameObject.AddComponent<ItemTransalte>().trancsprite = sprite;
            });
            // The short wait lets the new ItemTransalte components run before their targets are
            // checked.
            Play.Run("wait 0.1");
            Assert.Equal(swapped ? "开始" : "Play", text.text);
            Assert.Equal(swapped, text.font == LanguageManager._instance.font);
            Assert.Equal(swapped, image.sprite == sprite);
        });
    }

    [Fact]
    public void CollectTexts_ClearsTheFile_WritesEachTextOnce_HiddenToo_NoNumbers_OnlyWhenSet()
    {
        // Collection writes to a fixed path, so the directory is created and the file seeded with
        // an old line to show it gets replaced.
        string file = "E:/languageconfig.txt";
        Directory.CreateDirectory("E:");
        File.WriteAllText(file, "old\n");
        // PRINT_TEXTS turns collection on; each collected text becomes one line in the braced form
        // listed below.
        System.Environment.SetEnvironmentVariable("PRINT_TEXTS", "1");
        try
        {
            string[] texts = { "{\"1.0\",\"\",\"关卡\"},", "{\"1.0\",\"\",\"点击开始\"},", "{\"1.0\",\"\",\"过关\"},", "{\"1.0\",\"\",\"失败\"}," };
            Play.Boot("1");
            Assert.Equal(texts, File.ReadAllLines(file));
            // A second boot leaves the same four lines, so texts are not appended twice.
            Play.Boot("1");
            Assert.Equal(texts, File.ReadAllLines(file));
            // Booting Demo removes the earlier file instead of leaving its lines.
            Play.Boot("Demo");
            Assert.False(File.Exists(file));
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("PRINT_TEXTS", null);
        }
        // With the variable unset and FileManager.addht emptied, a boot writes no file.
        FileManager.addht.Clear();
        Play.Boot("1");
        Assert.False(File.Exists(file));
    }
}
