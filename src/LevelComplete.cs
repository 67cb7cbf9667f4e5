/*
 * Fills the level-complete panel when it first becomes active. It turns on the confetti, picks a
 * random tag and smiley, loops a jump and a tilt on the smiley, and saves the next level number
 * under "level".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
	public static LevelComplete instance;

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
		GameManager.instance.confetti.SetActive(true);
		// The integer Range excludes its upper bound, so any index is valid; an empty array would
		// throw here.
		mytag.sprite = tags[Random.Range(0, tags.Length)];
		mytag.SetNativeSize();
		mysmiley.sprite = smileys[Random.Range(0, smileys.Length)];
		mysmiley.GetComponent<RectTransform>().DOJumpAnchorPos(new Vector2(mysmiley.GetComponent<RectTransform>().anchoredPosition.x, -350f), 2f, 1, 0.5f).SetLoops(-1, LoopType.Yoyo);
		mysmiley.GetComponent<RectTransform>().DORotate(new Vector3(0f, 0f, -18f), 1f).SetLoops(-1, LoopType.Yoyo);
		int level = int.Parse(SceneManager.GetActiveScene().name);
		// The scene name must parse as an integer.
		PlayerPrefs.SetInt("level", level + 1);
	}
}
