// The game's scenes as their Unity scene files would hold them, built in code with blank placeholder art: the inspector
// values are set here before Awake, as serialized fields are.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The builders are stored by name, so a second Register overwrites the same keys instead
        // of adding new ones.
        SceneManager.scenes["StartScene"] = () => Make("StartScene").AddComponent<StartScene>();
        // The lambda's body is the assignment itself: Loading's loadingTxt gets a root label with
        // no parent.
        SceneManager.scenes["LoadingScene"] = () => Make("Loading").AddComponent<Loading>().loadingTxt = Label("LoadingText", null, "加载中...");
        // Scenes "1" to "15" all map to the same Level builder, so every level starts identical.
        for (int i = 1; i <= 15; i++)
        {
            SceneManager.scenes[i.ToString()] = Level;
        }
        SceneManager.scenes["Demo"] = DemoScene;
        SceneManager.scenes["GridCreation"] = () => Make("GridCreation").AddComponent<GridCreation>().cube = PlayerLoop.Asset(Cube("Cube", Color.white));
        SceneManager.scenes["CubesFromTexture"] = CubesFromTexture;
    }

    /// <summary>
    /// Components are added by the GameObject constructor; a null parent leaves the object at the
    /// scene root.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.parent = parent;
        return g;
    }

    /// <summary>
    /// A cube gets only a MeshRenderer with its own material; callers add a collider where they
    /// need one.
    /// </summary>
    static GameObject Cube(string name, Color color)
    {
        GameObject cube = Make(name);
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = color };
        return cube;
    }

    /// <summary>
    /// The RectTransform is added before the Text so the label sits on a UI object.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent, typeof(RectTransform)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each sprite gets its own 64×64 texture, covering it whole with a centred pivot; a count of 0
    /// gives an empty array.
    /// </summary>
    static Sprite[] Blanks(int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        }
        return sprites;
    }

    /// <summary>
    /// The panel is returned inactive, so in Unity the LevelComplete or LevelFail added to it does
    /// not run Awake until the panel is activated.
    /// </summary>
    static GameObject Panel(string name, string title, Transform parent, out Image tag, out Image smiley)
    {
        GameObject panel = Make(name, parent, typeof(RectTransform));
        Label("Title", panel.transform, title);
        tag = Make("Tag", panel.transform, typeof(RectTransform)).AddComponent<Image>();
        smiley = Make("Smiley", panel.transform, typeof(RectTransform)).AddComponent<Image>();
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Every level: a 7×7 grid, the player's side, one enemy cube at (5, 5), the managers, camera and UI.</summary>
    static void Level()
    {
        // Placed at (3, 14, 3) and turned 90° about x, the camera looks straight down on the
        // centre of the 0–6 grid.
        GameObject camera = Make("Main Camera");
        // This tag is what lets Camera.main find the camera, which Host's tap command depends on.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(3, 14, 3);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject playerCube = Cube("PlayerCube", Color.green);
        playerCube.AddComponent<Multiplier>();
        GameObject bubble = Make("BubblePop");
        FillBubbleTop fill = bubble.AddComponent<FillBubbleTop>();
        fill.crown = Make("Crown", bubble.transform).AddComponent<SpriteRenderer>();
        // The crown stays hidden until something enables it; Show then appends "crown".
        fill.crown.enabled = false;
        Make("Percentage", bubble.transform).AddComponent<TextMesh>();

        Grid grid = Make("Grid").AddComponent<Grid>();
        grid.emptyObj = PlayerLoop.Asset(Cube("Cube", Color.white));
        grid.bubblePop = PlayerLoop.Asset(bubble);
        for (int x = 0; x < 7; x++)
        {
            for (int z = 0; z < 7; z++)
            {
                // The coordinates are joined as digits, so x 5 and z 5 give "Cell 55"; the names
                // stay unambiguous only because both values stay below 10.
                GameObject cell = Make("Cell " + x + z, grid.transform);
                cell.tag = "can";
                cell.transform.position = new Vector3(x, 0, z);
                // The collider centre (0, 1, 0) lifts the hit box to height 1, the same height at
                // which the cubes stand.
                cell.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            }
        }

        GameObject players = Make("Players");
        players.AddComponent<MainParent>();
        GameObject enemies = Make("Enemy");
        GameObject enemy = Cube("EnemyCube", Color.red);
        enemy.tag = "enemy";
        // The enemy stands at height 1 above cell (5, 5), the cell that is untagged below.
        enemy.transform.position = new Vector3(5, 1, 5);
        enemy.transform.parent = enemies.transform;
        enemy.AddComponent<Multiplier>().enabled = false;
        enemies.AddComponent<MainParent>().mainPlayer = enemy;
        GameObject enemyCell = grid.transform.Find("Cell 55").gameObject;
        // The cell under the enemy is neither tagged "can" nor given an enabled collider.
        enemyCell.tag = "Untagged";
        enemyCell.GetComponent<BoxCollider>().enabled = false;

        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        // Players are added before Enemy; Show draws the sides in this order, so E wins a shared
        // cell.
        gm.mainObjects.Add(players);
        gm.mainObjects.Add(enemies);
        gm.playerCreationCubes = 2;
        gm.confetti = Make("Confetti");
        gm.confetti.SetActive(false);
        Make("PlayerCreation").AddComponent<PlayerCreation>().cube = PlayerLoop.Asset(playerCube);

        // The name "UI" matters: Host's click and show commands find this object by that name.
        GameUI ui = Make("UI", null, typeof(RectTransform)).AddComponent<GameUI>();
        ui.levelNum = Label("LevelNum", ui.transform, "关卡");
        ui.menu = Make("Menu", ui.transform, typeof(RectTransform));
        Label("TapToPlay", ui.menu.transform, "点击开始").gameObject.AddComponent<ItemTransalte>().transstr = "TAP TO PLAY";
        Make("ChineseOnly", ui.menu.transform).AddComponent<Chinese_show>().chinaShow = Chinese_show.showType.chinese_show;
        Make("EnglishOnly", ui.menu.transform).AddComponent<Chinese_show>().chinaShow = Chinese_show.showType.english_show;
        GameObject loading = Make("DomesticLoading", ui.transform, typeof(RectTransform));
        loading.AddComponent<loadingEnable>();
        loading.SetActive(false);
        Make("Domestic", ui.transform).AddComponent<guoneishow>().loading = loading;
        ui.ingame = Make("Ingame", ui.transform, typeof(RectTransform));
        ui.ingame.SetActive(false);

        // The out variables tag and smiley are reused for the fail panel below.
        LevelComplete complete = Panel("LevelComplete", "过关", ui.transform, out Image tag, out Image smiley).AddComponent<LevelComplete>();
        complete.mytag = tag;
        complete.mysmiley = smiley;
        complete.tags = Blanks(2);
        complete.smileys = Blanks(2);
        ui.levelcomplete = complete.gameObject;
        LevelFail fail = Panel("LevelFail", "失败", ui.transform, out tag, out smiley).AddComponent<LevelFail>();
        fail.mytag = tag;
        fail.mysmiley = smiley;
        fail.tags = Blanks(2);
        fail.smileys = Blanks(2);
        ui.levelfail = fail.gameObject;
    }

    static void DemoScene()
    {
        // The Demo component also sits on an object named "UI", so click commands reach it.
        Demo demo = Make("UI", null, typeof(RectTransform)).AddComponent<Demo>();
        demo.goodnum = Label("GoodNum", demo.transform, "0");
        demo.menu = Make("Menu", demo.transform, typeof(RectTransform));
        demo.menu.AddComponent<ADGGType>();
        demo.menu.AddComponent<InertEnable>();
    }

    /// <summary>A 5×4 texture whose sprite is the 3×2 block at (1, 1): colours, one black, one grey 80 and one clear pixel.</summary>
    static void CubesFromTexture()
    {
        // The 20 pixels form a 5×4 texture filled row by row from the bottom, so index = y×5 + x.
        // Entries left unset are (0, 0, 0, 0), which is clear.
        var pixels = new Color[20];
        pixels[0] = Color.red;
        pixels[6] = Color.red;
        pixels[7] = Color.black;
        // The implicit conversion to Color turns 80 into 80/255 ≈ 0.314 in each channel.
        pixels[8] = new Color32(80, 80, 80, 255);
        pixels[11] = new Color(0, 0, 1);
        pixels[12] = Color.red;
        var texture = new Texture2D(5, 4);
        texture.SetPixels(pixels);
        texture.Apply();
        CreateCubesFromTexture maker = Make("CubesFromTexture").AddComponent<CreateCubesFromTexture>();
        // The rect (1, 1, 3, 2) covers indices 6, 7, 8 and 11, 12, 13: red, black, grey, blue, red
        // and clear. pixels[0] lies outside the sprite.
        maker.sprite = Sprite.Create(texture, new Rect(1, 1, 3, 2), new Vector2(0.5f, 0.5f));
        GameObject cube = Cube("Cube", Color.white);
        cube.AddComponent<BoxCollider>();
        maker.cube = PlayerLoop.Asset(cube).GetComponent<MeshRenderer>();
    }
}
