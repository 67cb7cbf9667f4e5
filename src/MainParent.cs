/*
 * Per-competitor data read by Grid and GameManager: the player object, its result bubble and its
 * computed percentage.
 */
using UnityEngine;

public class MainParent : MonoBehaviour
{
    /// <summary>
    /// Every MainParent overwrites this, so it refers to whichever ran Awake last.
    /// </summary>
    public static MainParent instance;

    public GameObject mainPlayer;

    public GameObject fillBubble;

    public int thisPlayerPercentage;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
