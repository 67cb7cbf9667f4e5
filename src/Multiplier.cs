/*
 * Runs once, on Start. It casts a 1-unit ray forward, back, right and left. Each hit collider
 * tagged can is claimed by retagging it done and disabling it, and a copy of Grid's emptyObj is
 * spawned at this cube's position. The copy gets this cube's colour, tag and parent, plus a
 * MultiplerAnimation with the flag for that ray's direction. The component then disables itself.
 */
using UnityEngine;

public class Multiplier : MonoBehaviour {
    /// <summary>
    /// This one hit field is reused by all four rays.
    /// </summary>
    RaycastHit hit;
    
    public GameObject multiplierPrefab;

    GridCreation gc;

    void Start ()
    {
        gc = FindObjectOfType<GridCreation>();

        Raycast_AllDirections();

    }


    void Raycast_AllDirections()
    {
            // Only a collider within 1 unit in this direction counts.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 1))
        {
            if (hit.collider.tag.Equals("can"))
            {
                // The cell is retagged and its collider disabled before spawning, so later
                // raycasts, from this or any other cube, cannot claim the same cell.
                hit.collider.tag = "done";
                hit.collider.enabled = false;
                GameObject multiplier = Instantiate(Grid.instance.emptyObj, transform.position, Quaternion.identity);
                // Reading material on each renderer gives that object its own material instance,
                // so the copy's colour is set without changing shared materials.
                multiplier.GetComponent<MeshRenderer>().material.color = this.GetComponent<MeshRenderer>().material.color;
                multiplier.AddComponent<MultiplerAnimation>();
                multiplier.GetComponent<MultiplerAnimation>().forward = true;
                multiplier.transform.parent = this.transform.parent;
                // The copy carries this cube's tag, so cubes spawned from a Player stay Player.
                multiplier.tag = this.tag;
            }
        }

        // The remaining three blocks repeat the same claim and spawn for back, right and left, and
        // differ only in the animation flag they set.
        if (Physics.Raycast(transform.position, -transform.forward, out hit, 1))
        {
            if (hit.collider.tag.Equals("can"))
            {
                hit.collider.tag = "done";
                hit.collider.enabled = false;
                GameObject multiplier = Instantiate(Grid.instance.emptyObj, transform.position, Quaternion.identity);
                multiplier.GetComponent<MeshRenderer>().material.color = this.GetComponent<MeshRenderer>().material.color;
                multiplier.AddComponent<MultiplerAnimation>();
                multiplier.GetComponent<MultiplerAnimation>().backward = true;
                multiplier.transform.parent = this.transform.parent;
                multiplier.tag = this.tag;
            }
        }


        if (Physics.Raycast(transform.position, transform.right, out hit, 1))
        {
            if (hit.collider.tag.Equals("can"))
            {
                hit.collider.tag = "done";
                hit.collider.enabled = false;
                GameObject multiplier = Instantiate(Grid.instance.emptyObj, transform.position, Quaternion.identity);
                multiplier.GetComponent<MeshRenderer>().material.color = this.GetComponent<MeshRenderer>().material.color;
                multiplier.AddComponent<MultiplerAnimation>();
                multiplier.GetComponent<MultiplerAnimation>().right = true;
                multiplier.transform.parent = this.transform.parent;
                multiplier.tag = this.tag;
            }
        }

        if (Physics.Raycast(transform.position, -transform.right, out hit, 1))
        {
            if (hit.collider.tag.Equals("can"))
            {
                hit.collider.tag = "done";
                hit.collider.enabled = false;
                GameObject multiplier = Instantiate(Grid.instance.emptyObj, transform.position, Quaternion.identity);
                multiplier.GetComponent<MeshRenderer>().material.color = this.GetComponent<MeshRenderer>().material.color;
                multiplier.AddComponent<MultiplerAnimation>();
                multiplier.GetComponent<MultiplerAnimation>().left = true;
                multiplier.transform.parent = this.transform.parent;
                multiplier.tag = this.tag;
            }
        }

        // Disables the component after all four directions have been checked.
        this.enabled = false;
    }
}
