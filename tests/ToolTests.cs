/*
 * Tests the level-building tools and the Android build step: CubesFromTexture turns a sprite's
 * opaque pixels into cubes, GridCreation lays out the 7 by 7 grid, and Host.Android rewrites a
 * manifest and project settings copied into Play's working directory.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level tools and the Android build settings.</summary>
public class ToolTests
{
    [Fact]
    public void CubesFromTexture_OneCubePerOpaquePixelOfTheSprite_BlackRemoved_Grey80Green()
    {
        Play.Boot("CubesFromTexture");
        Renderer[] cubes = SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.GetComponent<Renderer>()).Where(r => r).ToArray();
        // Cube positions follow pixel x and y, and cubes of one colour share a material, as the
        // first and fourth red cubes do.
        Assert.Equal(new[] { "(0, 0, 0)", "(2, 0, 0)", "(0, 1, 0)", "(1, 1, 0)" }, cubes.Select(c => c.transform.position.ToString()));
        Assert.Equal(4, CreateCubesFromTexture.FindObjectOfType<CreateCubesFromTexture>().palette.Count);
        Assert.Same(cubes[0].sharedMaterial, cubes[3].sharedMaterial);
        Assert.True(cubes[0].sharedMaterial.color == Color.red);
        Assert.True(cubes[1].sharedMaterial.color == Color.green);
        // The green cube's collider is shifted one unit back along z, while other colliders stay
        // centred.
        Assert.Equal("(0, 0, -1)", cubes[1].GetComponent<BoxCollider>().center.ToString());
        Assert.Equal("(0, 0, 0)", cubes[2].GetComponent<BoxCollider>().center.ToString());
    }

    [Fact]
    public void GridCreation_Makes49NamedCubesAtIntegerXZ()
    {
        Play.Boot("GridCreation");
        var grid = GridCreation.instance.grid;
        Assert.Equal(49, grid.Count);
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                // The list is row-major with index i * 7 + j; the name joins i and j with no
                // separator, so i = 3, j = 4 gives "Grid 34" at (3, 0, 4).
                GameObject cube = grid[i * 7 + j];
                Assert.Equal("Grid " + i + j, cube.name);
                Assert.Equal(new Vector3(i, 0, j).ToString(), cube.transform.position.ToString());
            }
        }
    }

    [Theory]
    [InlineData(false, false, "com.misatra.wdjmwj", "portrait")]
    [InlineData(true, true, "aaaaaaaaaaa", "landscape")]
    public void AndroidSettings_WriteTheManifestAndProjectSettings(bool chinese, bool landscape, string package, string orientation)
    {
        string repo = AppContext.BaseDirectory;
        // Walks up from the test binaries to the folder holding Game.csproj, so the project's own
        // manifest and settings can be copied in for editing.
        while (!File.Exists(Path.Combine(repo, "Game.csproj")))
        {
            repo = Path.GetDirectoryName(repo);
        }
        string manifest = Play.Dir + "\\Assets\\Plugins\\Android\\AndroidManifest.xml";
        string settings = Play.Dir + "\\ProjectSettings\\ProjectSettings.asset";
        File.Copy(Path.Combine(repo, "Assets/Plugins/Android/AndroidManifest.xml"), manifest, true);
        File.Copy(Path.Combine(repo, "ProjectSettings/ProjectSettings.asset"), settings, true);
        // islandscape lives on a shared instance, so it is reset in finally to keep later cases
        // portrait.
        AndroidManifestScript.getInstance().islandscape = landscape;
        try
        {
            Play.Output(() => Host.Android(chinese));
        }
        finally
        {
            AndroidManifestScript.getInstance().islandscape = false;
        }
        string xml = File.ReadAllText(manifest);
        // The chinese flag chooses the package name and islandscape chooses the orientation.
        Assert.Contains("android:name=\"Package_Name\" android:value=\"" + package + "\"", xml);
        Assert.Contains("android:name=\"UMENG_APPKEY\" android:value=\"aaaaaaaaaaa\"", xml);
        Assert.Contains("android:screenOrientation=\"" + orientation + "\"", xml);
        string[] lines = File.ReadAllLines(settings);
        Assert.Contains("  companyName: aaaaaaaaaaa", lines);
        Assert.Contains("  productName: aaaaaaaaaaa", lines);
        Assert.Contains("  bundleVersion: 1.0", lines);
        Assert.Contains("  AndroidBundleVersionCode: 1", lines);
        // The identifier's value sits on the line after its key, so it is read at that key's index
        // plus one.
        Assert.Equal("    Android: " + package, lines[Array.IndexOf(lines, "  applicationIdentifier:") + 1]);
        Assert.Equal("    Android: 1", lines[Array.IndexOf(lines, "  scriptingBackend:") + 1]);
    }
}
