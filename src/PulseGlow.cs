using UnityEngine;

/// <summary>
/// Moves the material colour back and forth between targetColor1 and the starting colour, taking
/// about duration seconds each way.
/// </summary>
public class PulseGlow : MonoBehaviour
{
    public float duration;
    public Color targetColor1;
    private Color targetColor2;
    private Renderer rend;
    private float timeLeft;
    private bool transition;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        targetColor2 = rend.material.GetColor("_Color"); 
        timeLeft = 0.0f;
        // The first transition has timeLeft 0, so it jumps straight to targetColor1 on the first
        // frame.
        transition = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(transition)
        {
            // Snaps to the target when less than one frame remains, which also avoids dividing by
            // a timeLeft near zero.
            if (timeLeft <= Time.deltaTime)
            {
                // transition complete
                // assign the target color
                rend.material.SetColor("_Color", targetColor1);
                rend.material.SetColor("_EmissionColor", targetColor1);
                timeLeft = duration;
                transition = false;
            }
            else
            {
                // transition in progress
                // calculate interpolated color
                rend.material.SetColor("_Color", Color.Lerp(rend.material.color, targetColor1, Time.deltaTime / timeLeft));
                // Emission blends from the base colour set on the line above, not from the
                // previous emission colour.
                rend.material.SetColor("_EmissionColor", Color.Lerp(rend.material.color, targetColor1, Time.deltaTime / timeLeft));

                // update the timer
                timeLeft -= Time.deltaTime;
            }
        }
        else
        {
            if (timeLeft <= Time.deltaTime)
            {
                // transition complete
                // assign the target color
                rend.material.SetColor("_Color", targetColor2);
                rend.material.SetColor("_EmissionColor", targetColor2);
                timeLeft = duration;
                transition = true;
            }
            else
            {
                // transition in progress
                // calculate interpolated color
                rend.material.SetColor("_Color", Color.Lerp(rend.material.color, targetColor2, Time.deltaTime / timeLeft));
                rend.material.SetColor("_EmissionColor", Color.Lerp(rend.material.color, targetColor2, Time.deltaTime / timeLeft));

                // update the timer
                timeLeft -= Time.deltaTime;
            }
        }        
    }
}
