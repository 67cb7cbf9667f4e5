/*
 * Loading-screen script: fades its text in and out while it loads, in the background, the scene
 * named after levelToBeLoaded.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
	/// <summary>
	/// Static so it survives the scene change; GameUI.Next sets it before loading this scene.
	/// </summary>
	public static int levelToBeLoaded;

	public Text loadingTxt;

	private void Start()
	{
		loadingTxt.DOFade(0f, 0.75f).SetLoops(-1, LoopType.Yoyo);
		StartCoroutine("LoadingScene");
	}

	private IEnumerator LoadingScene()
	{
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(levelToBeLoaded.ToString());
		while (!asyncLoad.isDone)
		{
			yield return null;
		}
	}
}
