/*
 * Types fullText into a UI Text one character every delay seconds through the ShowText coroutine,
 * playing a blip per letter whose pitch sweeps up and down, and each frame pins its parent above
 * Fox in canvas space. ResetText stops the running coroutine and restarts typing with new text,
 * while the line count shared between ShowText and Update lifts the balloon as the text grows.
 * ChangeColor and ResetColor swap between a highlight and the colors captured in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BalloonFollow : MonoBehaviour
{
    public GameObject Fox;
    public RectTransform canvasRect;

    public string fullText;
    public float delay = 0.1f;

    private Coroutine writing;
    private string currentText = "";
    private Color colInside;
    private Color colOutline;
    private float linescount;
    private float pitch_min = 2f;
    private float pitch_max = 3f;
    private bool increase_pitch;

    // Start is called before the first frame update
    void Start()
    {
        // Captured before any ChangeColor call so ResetColor can restore them.
        colInside = GetComponent<Text>().color;
        colOutline = GetComponent<Outline>().effectColor;

        GetComponent<AudioSource>().enabled = false;

        writing = StartCoroutine(ShowText());

        new WaitForSeconds(0.1f);

        GetComponent<AudioSource>().enabled = true;

        linescount = 1f;
    }

    IEnumerator ShowText()
    {
        GetComponent<AudioSource>().pitch = pitch_min;
        increase_pitch = true;

        // Runs to Length inclusive: i = 0 shows an empty string and the last pass shows the whole
        // text.
        for (int i = 0; i < fullText.Length+1; i++)
        {
            FoxVoice(); 

            currentText = fullText.Substring(0, i);

            if ((!currentText.EndsWith(" ")) && (!currentText.EndsWith(".")) && (!currentText.EndsWith("!")))
                GetComponent<AudioSource>().Play();

            if (currentText.EndsWith("\n"))
                linescount++;

            GetComponent<Text>().text = currentText;
            yield return new WaitForSeconds(delay);
        }
    }

    public IEnumerator ResetText(string newtext)
    {
        // Stopping first keeps the old coroutine from writing over the new text.
        StopCoroutine(writing);

        currentText = "";

        linescount = 1f;

        GetComponent<Text>().text = "";
        fullText = newtext;

        writing = StartCoroutine(ShowText());

        yield return null;
    }

    public void ChangeColor()
    {
        //Electric+Saffron
        GetComponent<Text>().color = Color.yellow;
        Color rgba = new Color(1f, 0.506f, 0.174f);
        GetComponent<Outline>().effectColor = rgba;
    }

    public void ResetColor()
    {
        GetComponent<Text>().color = colInside;
        GetComponent<Outline>().effectColor = colOutline;
    }

    private void FoxVoice()
    {
        float currPitch = GetComponent<AudioSource>().pitch;

        // Pitch climbs from 2 by 0.1 per letter until it reaches at least 3, then falls until it
        // drops below 2, then climbs again.
        if(currPitch >= pitch_max)
        {
            increase_pitch = false;
        }
        if(currPitch < pitch_min)
        {
            increase_pitch = true;
        }

        if (increase_pitch)
        {
            GetComponent<AudioSource>().pitch += 0.1f;
        }
        else
        {
            GetComponent<AudioSource>().pitch -= 0.1f;
        }
    }

    void Update()
    {
        // Position
        float newYpos = Fox.transform.position.y + 0.5f * linescount;
        // Each line adds 0.5 units of height, so three lines put the point 1.5 above Fox.
        Vector3 vectpos = new Vector3(Fox.transform.position.x, newYpos, Fox.transform.position.z);
        Vector2 localPoint;
        Vector2 screenPos = Camera.main.WorldToScreenPoint(vectpos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPos, null, out localPoint);
        
        transform.parent.gameObject.transform.localPosition = localPoint;
    }
}
