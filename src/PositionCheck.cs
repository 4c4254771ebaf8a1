/*
 * Decides whether the physical cards seen by the AR camera form a correct answer, and reports it
 * through the fox, sounds and the round handler. For the sorting games it walks the cards in value
 * order and compares their screen X positions. For addition and subtraction it walks them left to
 * right by screen X and evaluates the operands. Visibility comes from each card's child
 * MeshRenderer and, for the smallest sorting card, from its Vuforia tracking status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class PositionCheck : MonoBehaviour
{
    /// <summary>
    /// OrderType is compared with these values to choose which check CheckPositions runs.
    /// </summary>
    public enum Game_type
    {
        Ascending, 
        Descending,
        Sum,
        Diff
    }

    /// <summary>
    /// Every card in the round; each needs a CardValue, and a child MeshRenderer that is enabled
    /// while the card is visible.
    /// </summary>
    public GameObject[] targets;
    private int[] numbers;
    public WritingEffect foxsays;
    public FoxAnimations foxdoes;
    public GameObject SFXWin, SFXLose, ParticleWin;

    public int OrderType;
    public RoundHandler RH;

    /// <summary>
    /// Judges the current card layout once and reports the outcome. A missing card takes precedence
    /// over any order result and does not end the round. A right or wrong layout calls RH.EndRound,
    /// and score rises only when the layout is right.
    /// </summary>
    public void CheckPositions()
    {
        string printpositive = "";
        bool positivecheck = true;
        bool missingcard = false;

        if (OrderType == (int)Game_type.Ascending)
        {
            printpositive = "Increasing Order!\n";
            float X = 0;
            int prevN = -1;
            int currN = -1;

            // Keyed by card value, so iteration runs from smallest to largest value; two cards
            // with the same value make Add throw, so values must be distinct.
            SortedDictionary<int, GameObject> custom_targets = new SortedDictionary<int, GameObject>();

            for (int i = 0; i < targets.Length; i++)
            {
                custom_targets.Add(targets[i].GetComponent<CardValue>().value, targets[i]);
            }

            int index = 0;
            foreach (KeyValuePair<int, GameObject> card in custom_targets)
            {
                float posX = Camera.main.WorldToScreenPoint(card.Value.transform.position).x;                
                currN = card.Key;

                //controllo all'inizio se stiamo traccianto la prima carta, caso base che mi serviva
                if (index == 0 && !isTrackingMarker(card.Value.name))
                {
                    // Only the smallest card is tested against Vuforia's tracking status; later
                    // cards are tested by whether their mesh is rendered.
                    missingcard = true;
                    break;
                }

                //fase di check      
                if (index > 0)
                {
                    Debug.Log("Previous N: " + prevN + " --- Current N: " + currN + "\n");
                    Debug.Log("Previous X: " + X + " --- Current X: " + posX + "\n");

                    //controllo se almeno una carta non è visibile
                    //quindi non trackata durante il minigioco
                    if (!card.Value.GetComponentInChildren<MeshRenderer>().enabled)
                    {
                        positivecheck = false;
                        missingcard = true;
                        break;
                    }

                    // Screen X must not decrease as values rise. Example: values 2, 5, 7 at x 100,
                    // 300, 250 fail at 7, since 250 < 300; an equal X passes.
                    if (posX < X)
                    {
                        positivecheck = false;
                        break;
                    }
                }

                // Stored after each accepted card, so the next card is compared with its neighbour
                // in value order.
                X = posX;
                prevN = currN;
                index++;
            }
        }
        else if (OrderType == (int)Game_type.Descending)
        {
            printpositive = "Decreasing Order!\n";
            // controlli per ordine decrescente

            float X = 0;
            int prevN = -1;
            int currN = -1;

            // Same value-sorted walk as the ascending case; only the direction of the X test
            // differs.
            SortedDictionary<int, GameObject> custom_targets = new SortedDictionary<int, GameObject>();

            for (int i = 0; i < targets.Length; i++)
            {
                custom_targets.Add(targets[i].GetComponent<CardValue>().value, targets[i]);
            }

            int index = 0;
            foreach (KeyValuePair<int, GameObject> card in custom_targets)
            {
                float posX = Camera.main.WorldToScreenPoint(card.Value.transform.position).x;
                currN = card.Key;

                //controllo all'inizio se stiamo traccianto la prima carta, caso base che mi serviva
                if (index == 0 && !isTrackingMarker(card.Value.name))
                {
                    missingcard = true;
                    break;
                }

                //fase di check
                if (index > 0)
                {
                    Debug.Log("Previous N: " + prevN + " --- Current N: " + currN + "\n");
                    Debug.Log("Previous X: " + X + " --- Current X: " + posX + "\n");

                    //controllo se almeno una carta non è visibile
                    //quindi non trackata durante il minigioco
                    if (!card.Value.GetComponentInChildren<MeshRenderer>().enabled)
                    {
                        positivecheck = false;
                        missingcard = true;
                        break;
                    }

                    // Here larger values must sit further left: values 2, 5, 7 pass at x 300, 200,
                    // 100 and fail if 5 sits to the right of 2.
                    if (posX > X)
                    {
                        positivecheck = false;
                        break;
                    }
                }
                X = posX;
                prevN = currN;
                index++;
            }
        }
        if (OrderType == (int)Game_type.Sum)
        {
            /* GESTIONE ADDIZIONE */
            printpositive = "Addition!\n";
            int result = 0;
            int currindex = 1;
            // Keyed by screen X, so the walk below reads cards left to right; two cards at exactly
            // the same X would make Add throw.
            SortedDictionary<float, int> positionvalue = new SortedDictionary<float, int>();
            foreach(GameObject t in targets)
            {
                //controllo all'inizio se stiamo traccianto tutte le carte, caso base che mi serviva
                if (!t.GetComponentInChildren<MeshRenderer>().enabled)
                {
                    missingcard = true;
                    break;
                }

                int ti_value = t.GetComponent<CardValue>().value;
                float posX = Camera.main.WorldToScreenPoint(t.transform.position).x;
                Debug.Log("TEST: Target Value: " + 
                    ti_value + " --- Target Name: " + t.name + 
                    " --- Target Attivo?: " + t.GetComponentInChildren<MeshRenderer>().enabled + 
                    " --- Target Trackato?: " + isTrackingMarker(t.name) + " --- Target x?: " + posX);
                positionvalue.Add(posX, ti_value);
            }

            // The walk runs only when every card was rendered. A missing card leaves positivecheck
            // true, but the missingcard branch at the end wins.
            if (!missingcard)
            {
                foreach (KeyValuePair<float, int> t in positionvalue)
                {
                    Debug.Log("IN ORDINE DI X: Target x: " + t.Key + " --- Target Value: " + t.Value);

                    Debug.Log("Indice: " + currindex);

                    // Check di ordinamento e completezza operazione
                    // Caso base carta operando, quindi non operazione
                    if (t.Value >= 0)
                    {
                        //caso finale
                        if (currindex == targets.Length)
                        {
                            // The rightmost card must hold a non-negative value equal to the
                            // running total. Example with four cards 2, +, 3, 5: 2 is added at
                            // index 1, and the operator at index 2 is accepted. Then 3 brings the
                            // total to 5 at index 3, and 5 at index 4 matches, so the check
                            // passes.
                            if (result == t.Value)
                            {
                                break;
                            }
                            else
                            {
                                positivecheck = false;
                                
                                break;
                            }
                        }

                        // Operands left of the last card are summed; operator cards, which carry
                        // negative values, add nothing.
                        result += t.Value;
                        Debug.Log("Somma attuale: " + result);
                    }

                    //caso in cui l'operazione sia all'estremo (non viene tenuta in conto dalla sommatoria), ad esempio:
                    // 2 + 3 = | 5 |
                    // 2 + 3 = | 5 | +
                    // | 2 | + 3 | = 5 |
                    // | + | 2 | + | 3 | = | 5 |
                    else
                    {
                        // An operator is allowed only from index 2 to Length - 1; with four cards,
                        // an operator at index 1 or 4 fails.
                        if (currindex < 2 || currindex > targets.Length - 1)
                        {
                            Debug.Log("Gli operatori non sono in posizione");
                            positivecheck = false;
                            
                            break;
                        }
                    }

                    currindex++;
                }
            }
        }
        if (OrderType == (int)Game_type.Diff)
        {
            /* GESTIONE SOTTRAZIONE */
            printpositive = "Subtraction!\n";
            int result = 0;
            // Positions are counted from 1 at the leftmost card, so index targets.Length is the
            // rightmost card.
            int currindex = 1;
            SortedDictionary<float, int> positionvalue = new SortedDictionary<float, int>();
            foreach (GameObject t in targets)
            {
                //controllo all'inizio se stiamo traccianto tutte le carte, caso base che mi serviva
                if (!t.GetComponentInChildren<MeshRenderer>().enabled)
                {
                    missingcard = true;
                    break;
                }

                int ti_value = t.GetComponent<CardValue>().value;
                float posX = Camera.main.WorldToScreenPoint(t.transform.position).x;
                Debug.Log("TEST: Target Value: " +
                    ti_value + " --- Target Name: " + t.name +
                    " --- Target Attivo?: " + t.GetComponentInChildren<MeshRenderer>().enabled +
                    " --- Target Trackato?: " + isTrackingMarker(t.name) + " --- Target x?: " + posX);
                positionvalue.Add(posX, ti_value);
            }

            if (!missingcard)
            {
                foreach (KeyValuePair<float, int> t in positionvalue)
                {
                    Debug.Log("IN ORDINE DI X: Target x: " + t.Key + " --- Target Value: " + t.Value);

                    Debug.Log("Indice: " + currindex);

                    // Check di ordinamento e completezza operazione
                    // Caso base carta operando, quindi non operazione
                    if (t.Value >= 0)
                    {
                        //caso finale
                        if (currindex == targets.Length)
                        {
                            // Same final test as the sum: the rightmost card must equal what
                            // remains.
                            if (result == t.Value)
                            {
                                break;
                            }
                            else
                            {
                                positivecheck = false;                                
                                break;
                            }                            
                        }

                        // The leftmost operand starts the result, and each later operand is
                        // subtracted. Example 7, -, 3, 4: the result is 7, then 7 - 3 = 4, and the
                        // last card 4 matches.
                        if(currindex == 1)
                            result = t.Value;
                        else
                            result -= t.Value;

                        Debug.Log("Differenza attuale: " + result);
                    }

                    //caso in cui l'operazione sia all'estremo (non viene tenuta in conto dalla sottrazione), ad esempio:
                    // 2 - 3 = | 5 |
                    // 2 - 3 = | 5 | +
                    // | 2 | - 3 | = 5 |
                    // | - | 2 | - | 3 | = | 5 |
                    else
                    {
                        if (currindex < 2 || currindex > targets.Length - 1)
                        {
                            Debug.Log("Gli operatori non sono in posizione");
                            positivecheck = false;
                            
                            break;
                        }
                    }

                    currindex++;
                }
            }
        }

        //finale comune a tutti i giochi
        if (missingcard)
        {
            // This outcome neither calls RH.EndRound nor changes score, so the same round can be
            // checked again; the fox returns to animation 0 after 4 seconds.
            if (SFXLose) SFXLose.GetComponent<AudioSource>().Play();   
            if (foxsays) foxsays.ResetColor();
            StartCoroutine(foxsays.ResetText("You're not watching all the cards!"));
            StartCoroutine(foxdoes.ChangeAnimation(3, 0f));
            StartCoroutine(foxdoes.ChangeAnimation(0, 4f));
        }
        else if (positivecheck)
        {
            if (SFXWin) SFXWin.GetComponent<AudioSource>().Play();
            if (ParticleWin) ParticleWin.GetComponent<ParticleSystem>().Play();
            foxsays.ChangeColor();
            // Only a correct layout raises the shared score read by the results screen.
            GameHandler.score++;
            StartCoroutine(foxsays.ResetText("Correct " + printpositive + "YOU WIN!"));
            StartCoroutine(foxdoes.ChangeAnimation(1, 0f));
            StartCoroutine(RH.EndRound());
        }       
        else
        {
            if (SFXLose) SFXLose.GetComponent<AudioSource>().Play();
            foxsays.ResetColor();
            StartCoroutine(foxsays.ResetText("Wrong " + printpositive + "YOU LOSE!"));
            StartCoroutine(foxdoes.ChangeAnimation(3, 0f));
            StartCoroutine(RH.EndRound());
        }
    }

    /// <summary>
    /// Looks up the card by name with GameObject.Find, so the first object with that name is used.
    /// Only the TRACKED status returns true; every other Vuforia status returns false.
    /// </summary>
    private bool isTrackingMarker(string imageTargetName)
    {
        GameObject imageTarget = GameObject.Find(imageTargetName);
        TrackableBehaviour tb = imageTarget.GetComponent<TrackableBehaviour>();
        TrackableBehaviour.Status t = tb.CurrentStatus;
        if (t == TrackableBehaviour.Status.TRACKED)
        {
            return true;
        }
        else
            return false;
    }
}
