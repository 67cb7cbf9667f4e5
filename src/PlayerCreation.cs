/*
 * Lets the player place cubes by clicking cells tagged can while the game is running. Each new
 * cube is placed one unit above the clicked cell and made the Players parent's mainPlayer.
 * GameManager's playerCreationCubes sets how many extra placements are allowed. With a value of 2,
 * the first two clicks count down to 0 and keep every Multiplier disabled. The third click enables
 * all Multipliers, schedules grid collider removal, and turns off clicking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCreation : MonoBehaviour
{
    public static PlayerCreation instance;
    public GameObject cube;
    public GameObject[] enemies;

    int totalPlayerCreations;

    /// <summary>
    /// Every placed cube is kept here so its Multiplier can be switched with the enemies'
    /// Multipliers.
    /// </summary>
    public List<GameObject> playerCubes = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        totalPlayerCreations = GameManager.instance.playerCreationCubes;
    }
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && GameManager.instance.gameStart)
        {
            RaycastHit hit;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
            {
                if (hit.collider.tag.Equals("can"))
                {
                    hit.collider.tag = "done";
                    hit.collider.enabled = false;

                    // The cube is placed one unit above the clicked cell's position.
                    var _cube = Instantiate(cube, new Vector3(hit.transform.position.x, hit.transform.position.y + 1, hit.transform.position.z), Quaternion.identity);

                    if (!playerCubes.Contains(_cube))
                    {
                        playerCubes.Add(_cube);
                    }

                    if (totalPlayerCreations <= 0)
                    {
                        StartCoroutine("ActivatingPlayers");
                        StartCoroutine("SettingGridColliderOff");
                        // Disabling the component stops Update, but the two coroutines just
                        // started keep running.
                        this.enabled = false;
                    }

                    else
                    {
                        totalPlayerCreations -= 1;
                        StartCoroutine("DeactivatingPlayers");
                    }

                    // These lines run after the branch, so the final cube is also tagged, coloured
                    // and parented.
                    _cube.tag = "Player";
                    _cube.name = "MainPlayer";
                    // Colour components range from 0 to 1, so this is a bright green: 0.1568 red,
                    // 1 green, 0 blue.
                    _cube.GetComponent<MeshRenderer>().material.color = new Color(0.1568f, 255f / 255f, 0f / 255f,1);
                    _cube.transform.parent  = GameObject.Find("Players").transform;
                    GameObject.Find("Players").GetComponent<MainParent>().mainPlayer = _cube;
                }
            }
        }
    }

    /// <summary>
    /// All the work happens before the first yield, so it completes within the StartCoroutine call.
    /// </summary>
    IEnumerator ActivatingPlayers()
    {
        enemies = GameManager.instance.enemyCubes;

        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<Multiplier>().enabled = true;
        }
        for (int i = 0; i < playerCubes.Count; i++)
        {
            playerCubes[i].GetComponent<Multiplier>().enabled = true;
        }

        yield return null;
    }

    IEnumerator DeactivatingPlayers()
    {
        enemies = GameManager.instance.enemyCubes;

        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<Multiplier>().enabled = false;
        }
        for (int i = 0; i < playerCubes.Count; i++)
        {
            playerCubes[i].GetComponent<Multiplier>().enabled = false;
        }

        yield return null;
    }

    IEnumerator SettingGridColliderOff()
    {
        // Waits 5 seconds of scaled time, giving the Multipliers time to spread, then removes
        // every grid collider and starts Grid's percentage coroutine.
        yield return new WaitForSeconds(5);

        List<GameObject> gridObj = Grid.instance.gridObj;

        for (int i = 0; i < gridObj.Count; i++)
        {
            DestroyImmediate(gridObj[i].GetComponent<Collider>());
        }
        Grid.instance.StartCoroutine("PercentageCalculator");

    }
}
