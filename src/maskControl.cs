/*
 * Animates a marker's x and y scale through coroutines and leaves z alone, and other scripts use
 * that scale as a gauge. Each grow or shrink moves by Realstep, the original x scale times step,
 * with a quick 10% overshoot before settling. The static Som is shared by every instance: while a
 * scaleDown is running, each scaleZero pauses. Several coroutines can run on one object at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class maskControl : MonoBehaviour
{
    public float size = 3;
    public float step = 1;
    float Realstep;
    float OriginalscaleX;
    public static bool Som = false;

    // Start is called before the first frame update
    void Start()
    {
        OriginalscaleX = transform.localScale.x;
        // Example: an original x of 3 and a step of 0.25 give steps of 0.75.
        Realstep = OriginalscaleX * step;
    }

    // Update is called once per frame
    void Update()
    {
        // Y grows every instance by one step.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            StartCoroutine(scaleUp());
        }
    }

    public void DoScaleDown()
    {
        // Started by name, unlike the other three.
        StartCoroutine("scaleDown");
    }

    public void DoScaleUp()
    {
        StartCoroutine(scaleUp());
    }

    public void DoScaleFull()
    {
        StartCoroutine(scaleFull());
    }

    public void DoScaleZero()
    {
        StartCoroutine(scaleZero());
    }

    IEnumerator scaleDown()
    {
        float scaleX = this.transform.localScale.x;
        // Below 0.1 nothing animates, and Som is left to any other scaleDown.
        if (scaleX > 0.1)
        {
            Som = true;
            // Example: x 3 pops to 3.3, then settles at 2.25 with a step of 0.75.
            float popScale= scaleX + scaleX * 0.1f;
            float downScale = scaleX - Realstep;

            // Stops within 0.01. A rate of deltaTime times 15 closes about a quarter of the gap
            // each frame at 60 fps.
            while ((this.transform.localScale - new Vector3(popScale, popScale, this.transform.localScale.z)).magnitude >= 0.01f)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(popScale, popScale, this.transform.localScale.z), Time.deltaTime * 15);
                yield return null;
            }
            while ((this.transform.localScale - new Vector3(downScale, downScale, this.transform.localScale.z)).magnitude >= 0.01f)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(downScale, downScale, this.transform.localScale.z), Time.deltaTime * 10);
                yield return null;
            }
            Som = false;
        }
    }

    IEnumerator scaleUp()
    {
        float scaleX = this.transform.localScale.x;
        // Grows only while below the original size, but one step can pass it: 2.8 plus 0.75
        // settles at 3.55.
        if (scaleX < OriginalscaleX)
        {
            float upScale = scaleX + Realstep;
            float popScale = upScale + upScale * 0.1f;

            while ((new Vector3(popScale, popScale, this.transform.localScale.z) - this.transform.localScale).magnitude >= 0.01f)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(popScale, popScale, this.transform.localScale.z), Time.deltaTime * 15);
                yield return null;
            }
            while ((new Vector3(upScale, upScale, this.transform.localScale.z) - this.transform.localScale).magnitude >= 0.01f)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(upScale, upScale, this.transform.localScale.z), Time.deltaTime * 10);
                yield return null;
            }
        }
    }

    IEnumerator scaleZero()
    {
        // Stops once x is under 0.1, not at zero. Frames with Som set yield without changing the
        // scale.
        while (this.transform.localScale.x >= 0.1f)
        {
            if (!Som)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(0, 0, this.transform.localScale.z), Time.deltaTime * 15);
            }
            yield return null;
        }
    }

    IEnumerator scaleFull()
    {
        // Always returns to the original scale, overshooting it by 10% first, whatever the current
        // size.
        float popScaleOverEx = OriginalscaleX + OriginalscaleX * 0.1f;
        float downScale = OriginalscaleX;

        while ((this.transform.localScale - new Vector3(popScaleOverEx, popScaleOverEx, this.transform.localScale.z)).magnitude >= 0.01f)
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(popScaleOverEx, popScaleOverEx, this.transform.localScale.z), Time.deltaTime * 15);
            yield return null;
        }
        while ((this.transform.localScale - new Vector3(downScale, downScale, this.transform.localScale.z)).magnitude >= 0.01f)
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(downScale, downScale, this.transform.localScale.z), Time.deltaTime * 10);
            yield return null;
        }
    }

}
