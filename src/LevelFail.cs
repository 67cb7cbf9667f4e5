/*
 * Fills the level-fail panel when it first becomes active, picking a random tag and smiley sprite
 * and looping a scale shake on the smiley.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelFail : MonoBehaviour
{
	public static LevelFail instance;

	public Image mytag;

	public Image mysmiley;

	public Sprite[] tags;

	public Sprite[] smileys;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		mytag.sprite = tags[Random.Range(0, tags.Length)];
		mytag.SetNativeSize();
		mysmiley.sprite = smileys[Random.Range(0, smileys.Length)];
		// The Yoyo loop plays each shake forward and then back, repeating without end.
		mysmiley.transform.DOShakeScale(1f, 0.35f, 3, 85f).SetLoops(-1, LoopType.Yoyo);
		int.Parse(SceneManager.GetActiveScene().name);
	}
}
