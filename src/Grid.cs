/*
 * Owns the playfield cells (its direct children) and the end of a round. Each spreading cube calls
 * CheckForLevelCompleteORFail, and once all cells but one are tagged "done" the percentage pass
 * runs a single time. That pass gives every competitor a percentage and a counting bubble above
 * its player. It then starts a repeating wave over all cubes and widens the camera's field of
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Grid : MonoBehaviour
{
	public static Grid instance;

	public List<GameObject> gridObj = new List<GameObject>();

	public GameObject emptyObj;

	public GameObject bubblePop;

	public int enemyPercentage;

	public int playerPercentage;

	/// <summary>
	/// Refilled on every check, so it only ever holds the cells that are claimed right now.
	/// </summary>
	private List<GameObject> tempPercentageCal = new List<GameObject>();

	/// <summary>
	/// Guards PercentageCalculator so later checks that pass again do not repeat it.
	/// </summary>
	private bool once;

	/// <summary>
	/// Toggles between the two wave patterns.
	/// </summary>
	private int every;

	private void Awake()
	{
		instance = this;
		foreach (Transform item in transform)
		{
			gridObj.Add(item.gameObject);
		}
	}

	private void Start()
	{
	}

	public void CheckForLevelCompleteORFail()
	{
		tempPercentageCal.Clear();
		for (int i = 0; i < gridObj.Count; i++)
		{
			if (gridObj[i].tag == "done")
			{
				tempPercentageCal.Add(gridObj[i]);
			}
		}
		// The threshold is one fewer than the cell count. With 49 cells, 48 claimed cells start
		// the calculation.
		if (gridObj.Count - 1 == tempPercentageCal.Count)
		{
			StartCoroutine("PercentageCalculator");
		}
	}

	private IEnumerator PercentageCalculator()
	{
		// once is set before the wait, so a second start during that second exits immediately.
		if (!once)
		{
			once = true;
			yield return new WaitForSeconds(1f);
			List<GameObject> mainObjects = GameManager.instance.mainObjects;
			for (int i = 0; i < mainObjects.Count; i++)
			{
				// Counts the competitor's MultiplerAnimation components plus one, as a share of
				// all cells. With 6 components and 49 cells, 7/49*100 = 14.29, which rounds to 14.
				// Components that disabled themselves still count, because only inactive
				// GameObjects are skipped.
				int percentage = Mathf.RoundToInt((float)(mainObjects[i].GetComponentsInChildren<MultiplerAnimation>().Length + 1) / gridObj.Count * 100f);
				mainObjects[i].GetComponent<MainParent>().thisPlayerPercentage = percentage;
				Vector3 pos = mainObjects[i].GetComponent<MainParent>().mainPlayer.transform.position;
				GameObject tempBubbleTop = Object.Instantiate<GameObject>(bubblePop);
				tempBubbleTop.transform.position = new Vector3(pos.x, pos.y + 1.5f, pos.z);
				tempBubbleTop.transform.eulerAngles = new Vector3(50f, 0f, 0f);
				tempBubbleTop.GetComponent<FillBubbleTop>().percentage = percentage;
				// FillBubbleTop and GameManager later read this reference to check completion and
				// place the crown.
				mainObjects[i].GetComponent<MainParent>().fillBubble = tempBubbleTop;
			}
			InvokeRepeating("WaveEffect", 1f, 0.5f);
			Camera.main.DOFieldOfView(70f, 0.85f);
		}
	}

	private void WaveEffect()
	{
		// Kills the previous wave's tweens so the new targets are not contested; the result panels'
		// tweens run on.
		foreach (GameObject cube in GameManager.instance.allcubes)
		{
			cube.transform.DOKill();
		}
		// Runs on every tick so cubes added since the last wave join in.
		GameManager.instance.GettingAllCubes();
		List<GameObject> allcubes = GameManager.instance.allcubes;
		// The first pattern lifts every third cube to 1.2 and the rest to 1.5, and the next
		// alternates cube by cube, giving an uneven wave.
		if (every == 0)
		{
			for (int i = 0; i < allcubes.Count; i++)
			{
				if (i % 3 == 0)
				{
					allcubes[i].transform.DOLocalMoveY(1.2f, 0.5f, false).SetEase(Ease.Flash);
				}
				else
				{
					allcubes[i].transform.DOLocalMoveY(1.5f, 0.5f, false).SetEase(Ease.Flash);
				}
			}
			every = 1;
		}
		else
		{
			for (int j = 0; j < allcubes.Count; j++)
			{
				if (j % 2 == 0)
				{
					allcubes[j].transform.DOLocalMoveY(1.2f, 0.5f, false).SetEase(Ease.Flash);
				}
				else
				{
					allcubes[j].transform.DOLocalMoveY(1.5f, 0.5f, false).SetEase(Ease.Flash);
				}
			}
			every = 0;
		}
	}
}
