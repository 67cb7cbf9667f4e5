/*
 * Loads the scene named after the saved level number, which defaults to 1. Any level above 15
 * wraps back to 1, so 16 loads scene "1".
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class StartScene : MonoBehaviour {

    public static StartScene instance;
	public int level;

    // Use this for initialization
    void Start () {
		level = PlayerPrefs.GetInt("level",1);
		if(level > 15)
		{
			level = 1;
		}
		SceneManager.LoadScene(level.ToString());
    }
}
