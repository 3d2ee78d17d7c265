/*
 * Runs a live shot: it drops a trail copy every maxTime seconds and ages myLife while dying is
 * true. At 2 seconds it removes itself from the camera targets and destroys itself. Zones extend
 * its life by clearing dying or resetting myLife.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBehav : MonoBehaviour
{
    [SerializeField]
    private GameObject trail;

    public GameObject WhoShootme;

    public float myLife;
    public GameObject cam;
    float delay = 0;

    public float maxTime;
    public int trailMax;
    int trailCount = 0;

    public bool dying;
    // Start is called before the first frame update
    void Start()
    {
        // Shots age from the start unless a zone sets dying to false.
        dying = true;
        cam = Camera.main.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        delay += Time.deltaTime;
        // Example: a maxTime of 0.1 leaves about ten trail copies a second.
        if (delay >= maxTime)
        {
            trailCount++;
            LeaveTrail();
            delay = 0;
        }

        if(dying)
        {
            myLife += Time.deltaTime;
        }
        if (myLife >= 2)
        {
            DestroyMe();
        }
    }

    void LeaveTrail()
    {
        Instantiate(trail, transform.position + new Vector3 (0,0,190), Quaternion.identity);
    }

    public void DestroyMe()
    {
        // Removing the transform first keeps the camera from framing a destroyed object.
        cam.GetComponent<CameraBehav>().camTarget.Remove(this.gameObject.transform);
        Destroy(gameObject);
    }

    public void ClearVelocity()
    {
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
