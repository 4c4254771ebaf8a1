/*
 * Scrolls a column of option buttons up or down by a fixed step, animated over duration seconds.
 * Pushdown and Pushup set the direction and start Sliding. Sliding blocks every button during the
 * move, computes each target, hides the arrow at whichever end is reached, and eases the options
 * toward their targets. The limits come from the positions of options[0] and options[2] recorded
 * in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlidingMenu : MonoBehaviour
{
    public GameObject[] options;
    public GameObject upb;
    public GameObject downb;
    public float sliding = 10f;
    public float duration = 1.0f;
    /// <summary>
    /// True moves the options toward +y; Pushdown sets it and Pushup clears it.
    /// </summary>
    private bool up = false;
    private float FirstY;
    private float LastY;

    void Start()
    {
        // Needs at least three options; options[2] supplies the lower limit whatever the array
        // length.
        FirstY = options[0].transform.localPosition.y;
        LastY = options[2].transform.localPosition.y;
    }

    public void Pushdown()
    {
        up = true;
        StartCoroutine(Sliding());
    }

    public void Pushup()
    {
        up = false;
        StartCoroutine(Sliding());
    }

    IEnumerator Sliding()
    {
        upb.GetComponent<Button>().interactable = false;
        downb.GetComponent<Button>().interactable = false;

        Vector3[] temppos = new Vector3[options.Length];
        int i = 0;

        foreach (GameObject button in options)
        {
            button.GetComponent<Button>().interactable = false;
            temppos[i] = button.transform.localPosition;
            if (up)
                temppos[i].y += sliding;
            else
                temppos[i].y -= sliding;
            i++;
        }

        // A 10-unit tolerance applies at both ends: the up arrow hides once the first option's
        // target is within 10 of FirstY, and the down arrow hides once the last option's target is
        // within 10 of LastY.
        if (temppos[0].y <= FirstY+10)
            upb.SetActive(false);
        else
            upb.SetActive(true);

        if (temppos[options.Length - 1].y >= LastY - 10)
            downb.SetActive(false);
        else
            downb.SetActive(true);

        float startTime = Time.time;
        float endTime = startTime + duration;

        while (Time.time < endTime)
        {
            i = 0;
            foreach (GameObject button in options)
            {
                float progress = (Time.time - startTime) / duration;
                // smooth goes from 0 at progress 0 (cos π gives -1) to 1 at progress 1 (cos 2π
                // gives 1). Because Lerp starts from the current position, each frame closes that
                // fraction of the remaining gap.
                float smooth = .5f*Mathf.Cos((Mathf.PI * (Mathf.Pow(progress, 1.3f) + 1))) + .5f;
                button.transform.localPosition = Vector3.Lerp(button.transform.localPosition, temppos[i], smooth);
                i++;
            }

            yield return null;
        }

        foreach (GameObject button in options)
            button.GetComponent<Button>().interactable = true;
        
        upb.GetComponent<Button>().interactable = true;
        downb.GetComponent<Button>().interactable = true;
    }
}
