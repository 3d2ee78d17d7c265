/*
 * Opens a hidden path when a shot reaches it. The path starts at zero scale, and on a bullet's
 * entry the camera adds this transform, the shot is destroyed, the path scales to full, a sound
 * may play and the shooter's gauge grows one step. Removing the collider makes this happen only
 * once.
 */
using UnityEngine;

public class PathOpener : MonoBehaviour
{
    GameObject Path;
    GameObject mainCam;
    public int ลำดับ;


    // Start is called before the first frame update
    void Start()
    {
        // Depends on the child order: child 1 is the path, children 0 and 2 are removed, and child
        // 3 is enabled.
        Path = transform.GetChild(1).gameObject;
        Path.GetComponent<maskControl>().DoScaleZero();
        mainCam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "bullet")
        {
            mainCam.GetComponent<CameraBehav>().camTarget.Add(transform);
            other.gameObject.GetComponent<PlayerBehav>().DestroyMe();
            Path.GetComponent<maskControl>().DoScaleFull();
            if (ลำดับ > 0)
            {
                GameObject.Find("sound").GetComponent<SorManagar>().FadeIn(ลำดับ);
            }
            // Still valid after DestroyMe because Unity defers Destroy to the end of the frame.
            other.GetComponent<PlayerBehav>().WhoShootme.GetComponent<Cannon>().MarkBrown.GetComponent<maskControl>().DoScaleUp();
            Destroy(gameObject.GetComponent<Collider>());
            Destroy(transform.GetChild(0).gameObject);
            Destroy(transform.GetChild(2).gameObject);
            transform.GetChild(3).gameObject.SetActive(true);
        }
    }
}
