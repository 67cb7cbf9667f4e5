/// <summary>
/// Build values written into the manifest and project settings by AndroidManifestScript.
/// </summary>
public class AndroidManifestConfig  {

    public static bool islandscape = false;

    public static string companyName = "aaaaaaaaaaa";
    public static string productName = "aaaaaaaaaaa";
    public static string packageName = "com.misatra.wdjmwj";
    public static string umengKey = "aaaaaaaaaaa";


    public static string chinese_productName = "aaaaaaaaaaa";
    public static string chinese_packageName = "aaaaaaaaaaa";
    public static string chinese_umengKey = "aaaaaaaaaaa";

}
