/*
 * A trigger zone pulls shots and guide shots toward its parent's position and keeps their life
 * timers at zero while they are inside. When a bullet enters, the materials on the children of
 * sat, the parent's first child, are swapped by index for those in matt_not_mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class GravityZone : MonoBehaviour
{
    public List<Material> matt_mask;
    public List<Material> matt_not_mask;
    GameObject sat;

    [Range(20, 150)]
    public int GravityForce;
    // Start is called before the first frame update
    void Start()
    {
        // sat is the first child of this zone's parent.
        sat = this.gameObject.transform.parent.gameObject.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bullet")
        {
            for (int i = 0; i < sat.transform.childCount; i++)
            {
                // The materials are matched by index, so matt_not_mask needs at least as many
                // entries as sat has children.
                sat.transform.GetChild(i).gameObject.GetComponent<Renderer>().material = matt_not_mask[i];
            }
        }

        if (other.gameObject.tag == "bullet")
        {
            other.gameObject.GetComponent<PlayerBehav>().myLife = 0;
        }
        else if (other.gameObject.tag == "GuideBullet")
        {
            other.gameObject.GetComponent<guideCon>().myLife = 0;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "bullet")
        {
            // Applies a force of constant size, GravityForce, toward the parent on every physics
            // step the shot stays inside.
            other.gameObject.GetComponent<Rigidbody>().AddForce((this.transform.parent.position - other.transform.position).normalized * GravityForce);
            // Resetting myLife on each stay keeps the 2-second limit in PlayerBehav from being
            // reached while inside.
            other.gameObject.GetComponent<PlayerBehav>().myLife = 0;
        }
        else if (other.gameObject.tag == "GuideBullet")
        {
            other.gameObject.GetComponent<Rigidbody>().AddForce((this.transform.parent.position - other.transform.position).normalized * GravityForce);
            other.gameObject.GetComponent<guideCon>().myLife = 0;
        }
    }
}
