/*
 * Counts a floating label from 0 up to percentage in 1% steps. The first step comes after 1 second
 * and each later step 0.02 seconds apart, so a value of 40 takes about 0.8 seconds. When it
 * reaches the value it marks itself complete, shows the crown if requested and, once every bubble
 * is complete, asks GameManager to decide the result.
 */
using UnityEngine;

public class FillBubbleTop : MonoBehaviour
{
	public static FillBubbleTop instance;

	public SpriteRenderer crown;

	public TextMesh percentageTxt;

	public int percentage;

	public bool activateCrown;

	public bool calCompleted;

	private int tempPer;

	private void Awake()
	{
		instance = this;
		percentageTxt = GetComponentInChildren<TextMesh>();
		// Grid sets percentage right after instantiation, which is before the first tick fires 1
		// second later.
		InvokeRepeating("PercentageShower", 1f, 0.02f);
	}

	private void PercentageShower()
	{
		if (tempPer < percentage)
		{
			tempPer++;
			percentageTxt.text = tempPer + " %";
			return;
		}
		CancelInvoke();
		calCompleted = true;
		if (activateCrown)
		{
			crown.enabled = true;
		}
		if (GameManager.instance.CheckForPercentageCalculator())
		{
			GameManager.instance.Invoke("CheckLevelCompleteORFail", 0.5f);
		}
	}
}
