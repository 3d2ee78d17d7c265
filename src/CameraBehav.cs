/*
 * Keeps a camera framing a list of target transforms that other scripts fill and empty. Each
 * LateUpdate it smooth-damps toward the centre of the targets' bounding box plus an offset. It
 * also eases the orthographic size between maxZoom and minZoom according to how far apart the
 * targets are vertically. Cannons replace the list when they take control, fired shots are added
 * and then removed on destruction, and game over clears it. Running in LateUpdate means it reads
 * positions after other scripts have moved them in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraBehav : MonoBehaviour
{

    public List<Transform> camTarget;
    public Vector3 offset;

    public float minZoom;
    public float maxZoom;
    public float zoomLimit;

    private Vector3 velo;
    private Camera cam;

    List<GameObject> Cannons = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        // An empty list leaves the camera where it is, which is how game over freezes it.
        if (camTarget.Count == 0)
        {
            return;
        }
        Vector3 centerPoint = GetCenterPoint();
        Vector3 newPosition = centerPoint + offset;
        // velo carries the damping velocity from one frame to the next, so it must stay a field.
        // The 0.5 is the smoothing time in seconds.
        transform.position = Vector3.SmoothDamp(transform.position, newPosition, ref velo, 0.5f);

        Bounds bounds = new Bounds(camTarget[0].position, Vector3.zero);
        for (int i = 0; i < camTarget.Count; i++)
        {
            bounds.Encapsulate(camTarget[i].position);
        }
        // Example: with maxZoom 10, minZoom 5, zoomLimit 20 and a vertical spread of 10, t is 0.5
        // and the target size is 7.5. Lerp clamps t, so any spread of zoomLimit or more gives
        // minZoom. zoomLimit is the divisor, so it is expected to be non-zero.
        float newZoom = Mathf.Lerp(maxZoom, minZoom, bounds.size.y / zoomLimit);
        // Closes about deltaTime of the remaining gap each frame, for example 1/60 of it at 60
        // fps.
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, newZoom, Time.deltaTime);
    }
    /// <summary>
    /// Returns the centre of the axis-aligned box around all targets, not their average. The box
    /// starts with zero size at the first target, so encapsulating that target again changes
    /// nothing.
    /// </summary>
    Vector3 GetCenterPoint()
    {
        if (camTarget.Count == 1)
        {
            return camTarget[0].position;
        }
        Bounds bounds = new Bounds(camTarget[0].position, Vector3.zero);
        for (int i = 0; i < camTarget.Count; i++)
        {
            bounds.Encapsulate(camTarget[i].position);
        }

        return bounds.center;
    }

    void Cannon_Old()
    {
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("cannon").Length; i++)
        {
            Cannons.Add(GameObject.FindGameObjectsWithTag("cannon")[i]);

            if (Cannons[i].gameObject.GetComponent<Cannon>().haveBullet)
            {
                Aim(Cannons[i].transform.position);
            }
            else
            {

            }
        }
    }
    void Aim(Vector3 focusPosition)
    {
        transform.position = new Vector3(focusPosition.x * 0, focusPosition.y, focusPosition.z - 10);
    }

    void FollowBullet()
    {
        if (GameObject.FindGameObjectWithTag("bullet") != null)
        {
            if (transform.position.y > GameObject.FindGameObjectWithTag("bullet").transform.position.y)
            {
                transform.position = new Vector3(GameObject.FindGameObjectWithTag("bullet").transform.position.x * 0, transform.position.y, GameObject.FindGameObjectWithTag("bullet").transform.position.z - 10);
            }
            else if (transform.position.y <= GameObject.FindGameObjectWithTag("bullet").transform.position.y)
            {
                transform.position = new Vector3(GameObject.FindGameObjectWithTag("bullet").transform.position.x * 0, GameObject.FindGameObjectWithTag("bullet").transform.position.y, GameObject.FindGameObjectWithTag("bullet").transform.position.z - 10);
            }

        }
    }
}
