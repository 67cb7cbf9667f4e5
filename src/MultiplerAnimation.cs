/*
 * Spreads a colour across the grid cube by cube. A cube rolls one cell in its flagged direction
 * and snaps to whole units, then looks one unit along each world axis. Every neighbour collider
 * tagged "can" is claimed and gets a new cube that copies this cube's colour, tag and parent and
 * rolls onto that cell in turn. Each cube reports to Grid when it has finished spreading.
 */
using System.Collections;
using UnityEngine;

public class MultiplerAnimation : MonoBehaviour
{
	public bool left;

	public bool right;

	public bool forward;

	public bool backward;

	public bool isPlayer;

	/// <summary>
	/// Shared across the four raycasts and overwritten by each one.
	/// </summary>
	private RaycastHit hit;

	private int speed;

	private void Start()
	{
		speed = 8;
		// Only the first true flag is used, in the order left, right, forward, backward. With none
		// set, no roll runs and the cube never spreads.
		CallingRotation();
	}

	private void CallingRotation()
	{
		if (left)
		{
			// The pivot is the bottom edge half a unit toward the roll direction, so the cube tips
			// over that edge onto the next cell.
			Vector3 leftPivot = new Vector3(transform.position.x - 0.5f, 0.5f, transform.position.z);
			StartCoroutine(RotateAround(transform, leftPivot, transform.forward, speed));
		}
		else if (right)
		{
			Vector3 rightPivot = new Vector3(transform.position.x + 0.5f, 0.5f, transform.position.z);
			StartCoroutine(RotateAround(transform, rightPivot, -transform.forward, speed));
		}
		else if (forward)
		{
			Vector3 forwardPivot = new Vector3(transform.position.x, 0.5f, transform.position.z + 0.5f);
			StartCoroutine(RotateAround(transform, forwardPivot, transform.right, speed));
		}
		else if (backward)
		{
			Vector3 backwardPivot = new Vector3(transform.position.x, 0.5f, transform.position.z - 0.5f);
			StartCoroutine(RotateAround(transform, backwardPivot, -transform.right, speed));
		}
	}

	private IEnumerator RotateAround(Transform objTransform, Vector3 point, Vector3 axis, int speed)
	{
		// With speed 8 the loop runs for i = 0 to 88, which is 12 frames of 8 degrees, 96 degrees
		// in all.
		for (int i = 0; i < 90; i += speed)
		{
			objTransform.RotateAround(point, axis, speed);
			yield return null;
		}
		// Resetting runs before the raycasts so that forward and right are world axes again when
		// the rays are cast.
		Resetting();
		CastingRayinDirection();
	}

	private void Resetting()
	{
		left = false;
		backward = false;
		forward = false;
		right = false;
		// Clearing the rotation and rounding the position removes the roll's drift and places the
		// cube exactly on a whole-unit cell.
		transform.rotation = Quaternion.identity;
		transform.position = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), Mathf.RoundToInt(transform.position.z));
	}

	private void CastingRayinDirection()
	{
		if (Physics.Raycast(transform.position, transform.forward, out hit, 1f) && hit.collider.tag.Equals("can"))
		{
			// The claimed cell is retagged and its collider disabled so that no other ray claims
			// it again. The retagging also lets Grid count it as "done".
			hit.collider.tag = "done";
			hit.collider.enabled = false;
			// The new cube starts at this cube's position and rolls onto the claimed cell.
			GameObject forwardCube = Object.Instantiate<GameObject>(Grid.instance.emptyObj, transform.position, Quaternion.identity);
			forwardCube.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
			forwardCube.AddComponent<MultiplerAnimation>();
			// The flag is set right after AddComponent and before the new component's Start runs,
			// so the roll direction is in place when it starts.
			forwardCube.GetComponent<MultiplerAnimation>().forward = true;
			// Sharing the parent keeps the new cube under the same competitor, so Grid's
			// percentage and GameManager's cube list include it.
			forwardCube.transform.parent = transform.parent;
			forwardCube.tag = gameObject.tag;
		}
		if (Physics.Raycast(transform.position, -transform.forward, out hit, 1f) && hit.collider.tag.Equals("can"))
		{
			hit.collider.tag = "done";
			hit.collider.enabled = false;
			GameObject backwardCube = Object.Instantiate<GameObject>(Grid.instance.emptyObj, transform.position, Quaternion.identity);
			backwardCube.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
			backwardCube.AddComponent<MultiplerAnimation>();
			backwardCube.GetComponent<MultiplerAnimation>().backward = true;
			backwardCube.transform.parent = transform.parent;
			backwardCube.tag = gameObject.tag;
		}
		if (Physics.Raycast(transform.position, transform.right, out hit, 1f) && hit.collider.tag.Equals("can"))
		{
			hit.collider.tag = "done";
			hit.collider.enabled = false;
			GameObject rightCube = Object.Instantiate<GameObject>(Grid.instance.emptyObj, transform.position, Quaternion.identity);
			rightCube.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
			rightCube.AddComponent<MultiplerAnimation>();
			rightCube.GetComponent<MultiplerAnimation>().right = true;
			rightCube.transform.parent = transform.parent;
			rightCube.tag = gameObject.tag;
		}
		if (Physics.Raycast(transform.position, -transform.right, out hit, 1f) && hit.collider.tag.Equals("can"))
		{
			hit.collider.tag = "done";
			hit.collider.enabled = false;
			GameObject leftCube = Object.Instantiate<GameObject>(Grid.instance.emptyObj, transform.position, Quaternion.identity);
			leftCube.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
			leftCube.AddComponent<MultiplerAnimation>();
			leftCube.GetComponent<MultiplerAnimation>().left = true;
			leftCube.transform.parent = transform.parent;
			leftCube.tag = gameObject.tag;
		}
		// Every finished cube triggers a check, whether or not it claimed anything.
		Grid.instance.CheckForLevelCompleteORFail();
		// Disabling leaves the component attached, so Grid still counts it in the percentage.
		enabled = false;
	}
}
