/*
 * Switches between the menu, in-game, fail and complete panels, and handles scene changes. Start
 * skips the menu once the "once" flag has been saved, so only the first session waits for a tap.
 * Next treats the scene name as a level number and passes the following level to the loading scene
 * through a static field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
	public static GameUI instance;

	public GameObject menu;

	public GameObject ingame;

	public GameObject levelfail;

	public GameObject levelcomplete;

	public Text levelNum;

	private GameManager gm;

	private void Awake()
	{
		instance = this;
		Application.targetFrameRate = 60;
	}

	private void Start()
	{
		gm = GameManager.instance;
		levelNum.text = "关卡 - " + SceneManager.GetActiveScene().name;
		if (PlayerPrefs.GetInt("once", 0) == 1)
		{
			// After the first play, every load starts the game immediately.
			TapToPlay();
		}
	}

	private void Update()
	{
	}

	public void Restart()
	{
		// Kills all tweens first so that none keep driving objects from the scene being unloaded.
		DOTween.KillAll();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		ADManager._instance.showInsert();
	}

	public void Retry()
	{
		DOTween.KillAll();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void Next()
	{
		// Stops Grid's repeating wave before leaving.
		Grid.instance.CancelInvoke();
		DOTween.KillAll();
		// The scene name must be an integer or Parse throws. From level 15, the next level wraps
		// back to 1.
		int nextLevel = int.Parse(SceneManager.GetActiveScene().name) + 1;
		if (nextLevel == 16)
		{
			nextLevel = 1;
		}
		Loading.levelToBeLoaded = nextLevel;
		SceneManager.LoadScene("LoadingScene");
	}

	public void TapToPlay()
	{
		menu.SetActive(false);
		ingame.SetActive(true);
		PlayerPrefs.SetInt("once", 1);
		// GameManager.gameStart becomes true only here.
		GameManager.instance.gameStart = true;
	}

	public void LevelCompleted()
	{
		levelcomplete.SetActive(true);
		levelfail.SetActive(false);
		ingame.SetActive(false);
		ADManager._instance.showInsert();
	}

	public void LevelFailed()
	{
		levelcomplete.SetActive(false);
		levelfail.SetActive(true);
		ingame.SetActive(false);
		ADManager._instance.showInsert();
	}

	public void PrivacyPolicy()
	{
		Application.OpenURL("https://privacy.example/PrivacyPolicy.txt");
	}
}
