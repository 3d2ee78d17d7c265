/*
 * Runs the guide shot in the same way as PlayerBehav, with a trail every maxTime seconds and
 * destruction once myLife reaches 2 while dying. It also spawns a paring object that follows its x
 * and y at z 190, and that object is destroyed along with the shot.
 */
using UnityEngine;

public class guideCon : MonoBehaviour
{
    public GameObject paringPreb;
    public GameObject guideTrail;
    GameObject paring;

    public float myLife;
    float delay = 0;

    public float maxTime;
    public int trailMax;
    int trailCount = 0;

    public bool dying;

    // Start is called before the first frame update
    void Start()
    {
        dying = true;
        paring = Instantiate(paringPreb, transform.position + new Vector3(0, 0, 190), Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        delay += Time.deltaTime;
        if (delay >= maxTime)
        {
            LeaveTrail();
            delay = 0;
        }

        // z is pinned at 190 rather than offset, so paring keeps a fixed depth.
        paring.transform.position = new Vector3(transform.position.x, transform.position.y, 190);

        if (dying)
        {
            myLife += Time.deltaTime;
        }
        if (myLife >= 2)
        {
            DestroyMe();
        }
    }

    public void DestroyMe()
    {
        // paring is a separate object, so it must be destroyed here or it would stay behind.
        Destroy(paring);
        Destroy(this.gameObject);
    }

    void LeaveTrail()
    {
        Instantiate(guideTrail, transform.position + new Vector3(0, 0, 190), Quaternion.identity);
    }
}
