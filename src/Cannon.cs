/*
 * Each cannon is a station the player can hold, and only a cannon with haveBullet reads input. The
 * held cannon turns on the Horizontal axis, fires a physics shot on Space, and launches a guide
 * shot after one second with no shot in flight. A shot that hits another cannon hands control to
 * that cannon, which clears haveBullet on the other tagged cannons and refills the camera's
 * targets. MarkBrown's scale works as the ammo gauge: it shrinks on each shot, and once it is
 * below 0.05 with no shot alive, the game-over panel fades in. Scene objects named "GameManagar"
 * and "sound" must exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cannon : MonoBehaviour
{
    public Material maskTex;
    public Material maskNotTex;

    public CanvasGroup GOver;
    public CanvasGroup GWin;
    bool overBool;
    public bool winBool;

    [Header("asdfasdf")]
    public bool haveBullet;
    public bool isStarter;
    public List<GameObject> listToFocus;
    public GameObject mainCam;
    public int ลำดับ;

    List<GameObject> Cannons = new List<GameObject>();

    [Range(1, 3)]
    public float RotationParameter;

    float GuideDelayShot;

    [SerializeField]
    private GameObject bullets;
    [SerializeField]
    private GameObject Guidance;

    private Vector3 mousePos;

    public GameObject MarkBrown;
    public GameObject MarkBrown2;
    public GameObject MarkBrown3;

    void Start()
    {
        // The panels are taken from the GameManager, replacing whatever the inspector assigned.
        GOver = GameObject.Find("GameManagar").GetComponent<GameManager>().GOver;
        GWin = GameObject.Find("GameManagar").GetComponent<GameManager>().GWin;
        // Only the starter cannon keeps its gauge at the start. Every other cannon starts shrunk
        // and is filled in TakeControl.
        if (!isStarter)
        {
            MarkBrown.GetComponent<maskControl>().DoScaleZero();
        }
    }

    void Update()
    {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0f;

        // Set every frame. RotationParameter divides the axis, so holding LeftShift doubles the
        // turn rate: axis 1 at 60 fps gives 2 degrees a frame instead of 1.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            RotationParameter = 0.5f;
        }
        else
        {
            RotationParameter = 1;
        }

        if (haveBullet)
        {
            CannonController(mousePos);
            // The check runs every frame while the cannon is held, so GameOver is called again on
            // each frame the condition holds.
            if(MarkBrown.transform.localScale.x<0.05f && GameObject.FindGameObjectWithTag("bullet")==null)
            {
                GameOver();
            }
            // overBool is checked first, so it wins over winBool when both are set.
            if(overBool)
            {
                // Gains 0.6 alpha a second, 0.01 per frame at 60 fps, so about 100 frames. Backspace
                // reloads only when fully shown.
                GOver.alpha += 0.6f * Time.deltaTime;
                if (GOver.alpha >= 1 && Input.GetKeyDown(KeyCode.Backspace))
                {
                    SceneManager.LoadScene("ss3");
                }
            }
            else if(winBool)
            {
                GWin.alpha += 0.6f * Time.deltaTime;
                if(GWin.alpha>=1 && Input.GetKeyDown(KeyCode.Backspace))
                {
                    SceneManager.LoadScene("ss3");
                }
            }
        }
    }

    private void CannonController(Vector3 mousePosition)
    {
        // Horizontal / RotationParameter degrees per frame at 60 fps, scaled by frame time.
        transform.Rotate(new Vector3(0, Input.GetAxis("Horizontal") / RotationParameter * 60 * Time.deltaTime, 0));

        // V grows the gauge back by one step.
        if (Input.GetKeyDown(KeyCode.V))
        {
            MarkBrown.GetComponent<maskControl>().DoScaleUp();
        }

        // The timer counts only while no shot exists and resets while one does, so a guide shot
        // follows each full second of idle time, about 60 frames at 60 fps.
        if (GameObject.FindGameObjectWithTag("bullet") == null)
        {
            GuideDelayShot += Time.deltaTime;
        }
        else
        {
            GuideDelayShot = 0;
        }

        if(GuideDelayShot>=1)
        {
            GuideDelayShot = 0;
            GuideShot();
        }

        // Checking for any object tagged bullet allows one live shot across all cannons.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if(GameObject.FindGameObjectWithTag("bullet") == null)
            {
                shoot();
            }
            else
            {
                return;
            }
        }
    }

    private void shoot()
    {
        // Spawned 2 units ahead along forward. In the next lines, the impulse direction is the
        // shot's position minus the cannon's, which normalises to transform.forward, with an
        // impulse of 25.
        GameObject b = Instantiate(bullets, transform.position + (transform.forward * 2), Quaternion.identity);
        // PathOpener reads WhoShootme to grow this cannon's gauge back.
        b.GetComponent<PlayerBehav>().WhoShootme = this.gameObject;
        // The camera frames the shot while it flies, and PlayerBehav.DestroyMe removes it again.
        mainCam.GetComponent<CameraBehav>().camTarget.Add(b.transform);
        b.GetComponent<Rigidbody>().AddForce(-(transform.position - b.transform.position).normalized * 25, ForceMode.Impulse);
        MarkBrown.GetComponent<maskControl>().DoScaleDown();
    }

    private void GuideShot()
    {
        // Uses the same spawn offset and impulse as shoot but is not added to the camera targets.
        GameObject b = Instantiate(Guidance, transform.position + (transform.forward * 2), Quaternion.identity);
        b.GetComponent<Rigidbody>().AddForce(-(transform.position - b.transform.position).normalized * 25, ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "bullet")
        {
            // The bullet is looked up by tag rather than through other, which works because only
            // one shot can exist at a time.
            TakeControl();
            GameObject.FindGameObjectWithTag("bullet").GetComponent<PlayerBehav>().DestroyMe();
        }
    }

    private void TakeControl()
    {
        // A ลำดับ of zero or less plays no sound.
        if (ลำดับ > 0)
        {
            GameObject.Find("sound").GetComponent<SorManagar>().FadeIn(ลำดับ);
        }
        haveBullet = true;
        // Moves BGWave under this cannon at z 100.
        GameObject.Find("GameManagar").GetComponent<GameManager>().BGWave.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 100);
        // Depends on the cannon's children being in a fixed order.
        Destroy(gameObject.transform.GetChild(3).gameObject);
        // Clears haveBullet on every other tagged cannon so that only this one takes input.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("cannon").Length; i++)
        {
            Cannons.Add(GameObject.FindGameObjectsWithTag("cannon")[i]);

            if (Cannons[i].gameObject != this.gameObject)
            {
                Cannons[i].GetComponent<Cannon>().haveBullet = false;
            }
        }
        // Non-starter cannons fill their own gauge, zero MarkBrown2 and fill MarkBrown3 when it is
        // assigned.
        if (!isStarter)
        {
            MarkBrown.GetComponent<maskControl>().DoScaleFull();
            MarkBrown2.GetComponent<maskControl>().DoScaleZero();
            if(MarkBrown3!=null)
            {
                MarkBrown3.GetComponent<maskControl>().DoScaleFull();
            }
        }

        // Clearing before adding puts this cannon first in the camera list, so GetCenterPoint
        // returns its position when listToFocus is empty.
        mainCam.GetComponent<CameraBehav>().camTarget.Clear();

        mainCam.GetComponent<CameraBehav>().camTarget.Add(this.gameObject.transform);

        for(int i = 0; i < listToFocus.Count; i++)
        {
            mainCam.GetComponent<CameraBehav>().camTarget.Add(listToFocus[i].gameObject.transform);
        }
    }

    void GameOver()
    {
        // Emptying the targets stops the camera. The Marker masks shrink, and overBool starts the
        // fade in Update.
        Camera.main.GetComponent<CameraBehav>().camTarget.Clear();
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("Marker").Length; i++)
        {
            GameObject.FindGameObjectsWithTag("Marker")[i].GetComponent<maskControl>().DoScaleZero();
        }
        overBool = true;
    }

    void GameWin()
    {
        Camera.main.GetComponent<CameraBehav>().camTarget.Clear();
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("Marker").Length; i++)
        {
            GameObject.FindGameObjectsWithTag("Marker")[i].GetComponent<maskControl>().DoScaleZero();
        }
        winBool = true;
    }
}
