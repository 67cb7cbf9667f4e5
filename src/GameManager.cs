/*
 * Holds the competitors (mainObjects, each carrying a MainParent) and the result logic.
 * CheckForPercentageCalculator reports whether every competitor's bubble has finished counting.
 * CheckLevelCompleteORFail then picks the highest percentage and routes to level complete or level
 * fail. GettingAllCubes gathers the competitors' child cubes for Grid's wave effect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public List<GameObject> mainObjects = new List<GameObject>();

    public List<GameObject> allcubes;

    public GameObject confetti;

    public int totalPlayers;

    public int playerCreationCubes;

    public GameObject[] enemyCubes;

    public bool gameStart;

    private void Awake()
    {
        instance = this;
        totalPlayers = mainObjects.Count;
        // Only objects that are active and tagged "enemy" at Awake are found.
        enemyCubes = GameObject.FindGameObjectsWithTag("enemy");
        gameStart = false;
    }

    private void Start()
    {
    }

    public bool CheckForPercentageCalculator()
    {
        for (int i = 0; i < mainObjects.Count; i++)
        {
            // This assumes Grid has already assigned every fillBubble, and a missing one throws.
            if (!mainObjects[i].GetComponent<MainParent>().fillBubble.GetComponent<FillBubbleTop>().calCompleted)
            {
                return false;
            }
        }
        return true;
    }

    public void CheckLevelCompleteORFail()
    {
        // Sorting is ascending and stable, so the last element holds the highest percentage. On a
        // tie, the competitor that came later in the previous order wins.
        mainObjects = mainObjects.OrderBy((GameObject item) => item.GetComponent<MainParent>().thisPlayerPercentage).ToList();
        // The level is won only if the top competitor's mainPlayer is tagged "Player".
        if (mainObjects[mainObjects.Count - 1].GetComponent<MainParent>().mainPlayer.tag.Equals("Player"))
        {
            mainObjects[mainObjects.Count - 1].GetComponent<MainParent>().fillBubble.GetComponent<FillBubbleTop>().crown.enabled = true;
            GameUI.instance.Invoke("LevelCompleted", 1f);
        }
        else
        {
            GameUI.instance.LevelFailed();
        }
    }

    public void GettingAllCubes()
    {
        for (int i = 0; i < mainObjects.Count; i++)
        {
            foreach (Transform item in mainObjects[i].transform)
            {
                // Only direct children are added, and the Contains check keeps repeated calls from
                // adding duplicates.
                if (!allcubes.Contains(item.gameObject))
                {
                    allcubes.Add(item.gameObject);
                }
            }
        }
    }
}
