/*
 * Builds a 7 by 7 grid of cubes on the XZ plane at whole-unit positions and stores them in grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridCreation : MonoBehaviour
{
	public static GridCreation instance;

	public GameObject cube;

	public List<GameObject> grid = new List<GameObject>();

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				GameObject gridCube = Object.Instantiate<GameObject>(cube, new Vector3(i, 0f, j), Quaternion.identity);
				// The digits are concatenated, so i = 3, j = 5 gives "Grid 35".
				gridCube.name = "Grid " + i + j;
				grid.Add(gridCube);
			}
		}
	}
}
