/*
 * Reacts to touches on the fox. With hints on, a touch makes the fox happy and types the next of
 * two hints in turn. Without hints, a touch shows a random exclamation in a balloon. Each reaction
 * lasts 3 seconds, and the touched flag ignores further fox touches until it ends; the A key
 * starts the free-mode reaction without that check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchingFox : MonoBehaviour {
    /// <summary>
    /// Uses the same order as RoundHandler.Game_type, so OrderType ints compare equally in both
    /// scripts.
    /// </summary>
    public enum Game_type { Ascending, Descending, Sum, Diff };
    public BalloonFollow foxsaysFreemode;
    public WritingEffect foxsaysHints;
    public FoxAnimations foxdoes;
    public PositionCheck game;
    public bool hints = false;
    private int n_hints;
    private string hint1;
    private string hint2;
    private string[] foxexclamations = { "Ouch!", "Hey!", "Eheh!" };
    private bool touched = false;

	void Start () {
        n_hints = 0;

        // hint1 is chosen once here, so a later change to OrderType leaves it unchanged.
        if(game.OrderType == (int)Game_type.Ascending)
            hint1 = "Smaller numbers first, then Larger ones!";
        else if(game.OrderType == (int)Game_type.Descending)
            hint1 = "Larger numbers first, then Smaller ones!"; 
        else if (game.OrderType == (int)Game_type.Diff) 
            hint1 = "You're ''removing'' digits from the first number!";
        else if (game.OrderType == (int)Game_type.Sum)
            hint1 = "You're ''adding'' digits to the first number!";

        hint2 = "Touch the numbers! It can help!";
    }

    // Update is called once per frame
    void Update () {
        
        if (Input.GetKeyDown(KeyCode.A)){
            StartCoroutine(freemodetouch());
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.tag == "fox")
                    {
                        Debug.Log("Nome dell'oggetto colpito: " + hit.collider.gameObject.name);
                        Debug.Log("Nome del padre dell'oggetto colpito: " + hit.collider.gameObject.transform.parent.gameObject.name);

                        if (!touched)
                        {
                            if (hints) {
                                touched = true;
                                StartCoroutine(hinttouch());
                            }
                            else{
                                touched = true;
                                StartCoroutine(freemodetouch());
                            }
                        }
                    }
                }
            }
        }
	}

    IEnumerator hinttouch()
    {
        // n_hints cycles through 1 and 2, then resets to 0. The first touch shows hint1, the
        // second hint2, and the third hint1 again.
        n_hints++;
        foxdoes.ChangeAnim(4);
        StartCoroutine(foxdoes.SwitchMaterial("mat_fox_happy", 0.0f));

        if(n_hints == 1)
            StartCoroutine(foxsaysHints.ResetText(hint1));
        else if(n_hints == 2)
        {
            n_hints = 0;
            StartCoroutine(foxsaysHints.ResetText(hint2));
        }

        yield return new WaitForSeconds(3.0f);
        StartCoroutine(foxdoes.SwitchMaterial("mat_fox", 0.0f));
        touched = false;
    }

    IEnumerator freemodetouch()
    {
        // Reseeds from the current millisecond, a value from 0 to 999.
        Random.InitState(System.DateTime.Now.Millisecond);

        foxdoes.ChangeAnim(4);
        // The balloon's parent object stays visible for the 3 seconds and is hidden afterwards.
        foxsaysFreemode.gameObject.transform.parent.gameObject.SetActive(true);
        StartCoroutine(foxdoes.SwitchMaterial("mat_fox_happy", 0.0f));
        // The int Range excludes its max, so the index covers 0 to 2, which is all three
        // exclamations.
        StartCoroutine(foxsaysFreemode.ResetText(foxexclamations[Random.Range(0, foxexclamations.Length)]));

        yield return new WaitForSeconds(3.0f);
        StartCoroutine(foxdoes.SwitchMaterial("mat_fox", 0.0f));
        foxsaysFreemode.gameObject.transform.parent.gameObject.SetActive(false);
        touched = false;
    }
}
