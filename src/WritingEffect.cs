/*
 * Types fullText into a UI Text one character every delay seconds, playing a blip whose pitch
 * sweeps up and down, while Update bobs the parent object. ResetText stops the current typing and
 * restarts it with new text. ChangeColor applies a yellow and saffron highlight, and ResetColor
 * restores the colours saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WritingEffect : MonoBehaviour {

    public float delay = 0.1f;
    public string fullText;
    private string currentText = "";
    private Vector3 tempPos;
    private float initialY;
    private Coroutine writing;
    private Color colInside;
    private Color colOutline;
    /// <summary>
    /// Pitch band for FoxVoice; ShowText starts each text at pitch_min.
    /// </summary>
    private float pitch_min = 2f;
    private float pitch_max = 3f;
    private bool increase_pitch;

    void Start () {
        colInside = GetComponent<Text>().color;
        colOutline = GetComponent<Outline>().effectColor;

        tempPos = transform.parent.position;
        initialY = tempPos.y;

        GetComponent<AudioSource>().enabled = false;
        writing = StartCoroutine(ShowText());
        new WaitForSeconds(0.1f);
        GetComponent<AudioSource>().enabled = true;
    }

    void Update()
    {
        // Offsets the parent by 30·sin(π·t) around initialY, a swing of ±30 units with a 2 second
        // period.
        tempPos.y = initialY +30*(Mathf.Sin(Time.fixedTime*Mathf.PI));
        transform.parent.position = tempPos;
    }

    IEnumerator ShowText()
    {
        GetComponent<AudioSource>().pitch = pitch_min;
        increase_pitch = true;

        // i runs up to Length inclusive, so the last step shows the whole string and i=0 shows an
        // empty one.
        for(int i = 0; i < fullText.Length+1; i++)
        {
            FoxVoice();
            currentText = fullText.Substring(0, i);

            // Prefixes ending in a space, "." or "!" get no blip. For "Hi!", blips play for "",
            // "H" and "Hi" but not for "Hi!".
            if (!currentText.EndsWith(" ") && !currentText.EndsWith(".") 
                && !currentText.EndsWith("!"))
                GetComponent<AudioSource>().Play();

            GetComponent<Text>().text = currentText;
            yield return new WaitForSeconds(delay);
        }
    }

    public IEnumerator ResetText(string newtext)
    {
        // Expects Start to have run, so writing holds the active typing coroutine.
        StopCoroutine(writing);
        currentText = "";
        GetComponent<Text>().text = "";
        fullText = newtext;
        writing = StartCoroutine(ShowText());
        yield return null;
    }

    public void ChangeColor()
    {
        GetComponent<Text>().color = Color.yellow;
        Color saffron = new Color(1,0.506f,0.174f);
        GetComponent<Outline>().effectColor = saffron;
    }

    public void ResetColor()
    {
        GetComponent<Text>().color = colInside;
        GetComponent<Outline>().effectColor = colOutline;
    }

    void FoxVoice()
    {
        float currPitch = GetComponent<AudioSource>().pitch;


        // Pitch moves 0.1 per character: it rises until it reaches pitch_max, then falls until it
        // drops below pitch_min, then rises again. From 2.0 it climbs to about 3.0 and then
        // descends to about 1.9.
        if (currPitch >= pitch_max)
            increase_pitch = false;

        if (currPitch < pitch_min)
            increase_pitch = true;

        if (increase_pitch)
            GetComponent<AudioSource>().pitch += 0.1f;
        else
            GetComponent<AudioSource>().pitch -= 0.1f;
    }
}
