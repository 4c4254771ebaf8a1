/*
 * Sets up one round of the card game when the scene starts. It picks the game type from
 * GameHandler.tipology and the parity of GameHandler.n_round, sets the title, hint prompt and
 * music, and advances the round counter. It then gives a value to each Target card through
 * CardValue.SpawnModel: sorting rounds get digits that do not repeat among neighbours, while
 * addition and subtraction rounds get two operands, their result, and one card with a negative
 * marker. EndRound reloads this scene, or loads the results scene after the last round, following
 * a 3 second delay. Round state lives in static GameHandler fields, so it carries over between
 * reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RoundHandler : MonoBehaviour {

    //AS:0           DS:1              SUM:2         DIF:3
    public enum Game_type { Ascending, Descending, Sum, Diff };
    /// <summary>
    /// Compared as ints against GameHandler.tipology: Sorting is 0 and AddSub is 1.
    /// </summary>
    private enum Tipology { Sorting, AddSub };

    /// <summary>
    /// Start writes the chosen Game_type into OrderType as an int; TouchingFox reads the same field
    /// to pick its hint.
    /// </summary>
    public PositionCheck game;
    public GameObject[] Targets;

    public Text Game_Title;
    public WritingEffect Fox_Text;
    public GameObject RoundPopup;
    public GameObject RoundWindow;

    public GameObject popSFX;

    public GameObject music1;
    public GameObject music2;

    void Start()
    {
        Random.InitState(System.DateTime.Now.Millisecond);

        if (GameHandler.tipology == (int)Tipology.Sorting) { 
            // Parity is tested before n_round is incremented below. With n_round 0 on entry the
            // round is Ascending (or Sum) with music1, and with 1 it is Descending (or Diff) with
            // music2, so the types alternate each round.
            if (GameHandler.n_round % 2 == 0) {
                game.OrderType = (int)Game_type.Ascending;
                music1.SetActive(true); music2.SetActive(false);
            }
            else {
                game.OrderType = (int)Game_type.Descending;
                music1.SetActive(false); music2.SetActive(true);
            }
        }
        else if (GameHandler.tipology == (int)Tipology.AddSub)
        {
            if (GameHandler.n_round % 2 == 0)
            {
                game.OrderType = (int)Game_type.Sum;
                music1.SetActive(true); music2.SetActive(false);
            }
            else
            {
                game.OrderType = (int)Game_type.Diff;
                music1.SetActive(false); music2.SetActive(true);
            }
        }

        if (game.OrderType == (int)Game_type.Ascending) { 
            Game_Title.text = "~ Ascending Order Game ~";
            // Only a difficulty of exactly 2 shows the no-hints prompt; every other value shows
            // the touch prompt.
            if (GameHandler.difficulty == 2)
                Fox_Text.fullText = ".....[ NO HINTS ].....";
            else
                Fox_Text.fullText = ".....[ TOUCH ME FOR HINTS! ].....";
        }
        else if (game.OrderType == (int)Game_type.Descending) { 
            Game_Title.text = "~ Descending Order Game ~";
            if (GameHandler.difficulty == 2)
                Fox_Text.fullText = ".....[ NO HINTS ].....";
            else
                Fox_Text.fullText = ".....[ TOUCH ME FOR HINTS! ].....";
        }
        else if (game.OrderType == (int)Game_type.Diff) { 
            Game_Title.text = "~ Subtraction Game ~";
            if (GameHandler.difficulty == 2)
                Fox_Text.fullText = ".....[ NO HINTS ].....";
            else
                Fox_Text.fullText = ".....[ TOUCH ME FOR HINTS! ].....";
        }
        else if (game.OrderType == (int)Game_type.Sum) { 
            Game_Title.text = "~ Addition Game ~";
            if (GameHandler.difficulty == 2)
                Fox_Text.fullText = ".....[ NO HINTS ].....";
            else
                Fox_Text.fullText = ".....[ TOUCH ME FOR HINTS! ].....";
        }

        // The increment comes after the type choice, so the shown number is one-based: an n_round
        // of 0 on entry displays "Round 1".
        GameHandler.n_round++;
        RoundPopup.GetComponentInChildren<Text>().text = "Round " + GameHandler.n_round;
        RoundWindow.GetComponentInChildren<Text>().text = GameHandler.n_round + " of " + GameHandler.MAX_ROUNDS;

        // After 1.5 seconds this plays the pop sound and hides the round popup.
        StartCoroutine(DestroyRoundPopup());

        if (GameHandler.tipology == (int)Tipology.Sorting) { 
            // Three leading -1 slots give the first cards exclusion values that no digit in 0..9
            // can equal. Card i is drawn avoiding the three values just before it, so any three
            // consecutive cards differ, but cards four or more apart may repeat.
            int[] arr = new int[Targets.Length + 3];
            arr[0] = arr[1] = arr[2] = -1; //to exclude repetitions

            for (int i = 0; i < Targets.Length; i++)
            {
                arr[i + 3] = GetRandom(0, 10, arr[i+2], arr[i+1], arr[i]);
                Targets[i].GetComponent<CardValue>().SpawnModel(arr[i + 3]);
            }
        }
        else if (GameHandler.tipology == (int)Tipology.AddSub)
        {
            GetRandomSumDiff();
        }

        Debug.Log("Tipology: " + GameHandler.tipology);
        Debug.Log("Game Type: " + game.OrderType);
        Debug.Log("Round n: " + GameHandler.n_round + " of " + GameHandler.MAX_ROUNDS);
        Debug.Log("Actual Score: " + GameHandler.score);
    }

    /// <summary>
    /// The load starts at once but is held by allowSceneActivation false, so it proceeds during the
    /// 3 second wait and is switched on afterwards.
    /// </summary>
    public IEnumerator EndRound()
    {
        // n_round was already incremented in Start, so equality means the round just played was
        // the last one.
        if(GameHandler.n_round == GameHandler.MAX_ROUNDS) { 
            AsyncOperation LoadRound = SceneManager.LoadSceneAsync("Assets/Resources/Scenes/Results.unity");
            LoadRound.allowSceneActivation = false;

            yield return new WaitForSeconds(3.0f);
            LoadRound.allowSceneActivation = true;
        }
        else{
            AsyncOperation LoadRound = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
            LoadRound.allowSceneActivation = false;

            yield return new WaitForSeconds(3.0f);
            LoadRound.allowSceneActivation = true;
        }

        yield return null;
    }

    /// <summary>
    /// Redraws until the value differs from all three exclusions. The range must hold at least one
    /// value outside them for the loop to finish; 0..9 minus three values always leaves seven.
    /// </summary>
    private int GetRandom(int min, int max, int VAL1toexclude, int VAL2toexclude, int VAL3toexclude)
    {
        int val = Random.Range(min, max);
        while ((val == VAL1toexclude || val == VAL2toexclude) || val == VAL3toexclude) val = Random.Range(min, max);
        return val;
    }

    private void GetRandomSumDiff()
    {
        Random.InitState(System.DateTime.Now.Millisecond);
        // The int overload of Random.Range excludes its max, so randomtarget runs from 0 to
        // Targets.Length - 2.
        int randomtarget = Random.Range(0, Targets.Length - 1);

        // The chosen card gets -1 for Sum or -2 for Diff, and TouchNumber spawns apples only for
        // values of 0 or more.
        if (game.OrderType == (int)Game_type.Sum)
            Targets[randomtarget].GetComponent<CardValue>().SpawnModel(-1); //to exclude
        else if (game.OrderType == (int)Game_type.Diff)
            Targets[randomtarget].GetComponent<CardValue>().SpawnModel(-2); //to exclude

        // N and S at -1 mean "not yet drawn". The first remaining card in array order gets N, the
        // second gets S, and each later card gets the result.
        int N = -1;
        int S = -1;

        for (int i = 0; i < Targets.Length; i++)
        {
            if (i != randomtarget) {
                if (game.OrderType == (int)Game_type.Sum) { 

                    // N is drawn from 0..9, and S is redrawn until N+S is at most 9. For example,
                    // N=7 allows S from 0 to 2, so the result card shows at most 9.
                    if (N == -1)
                    {
                        N = Random.Range(0, 10);
                        Targets[i].GetComponent<CardValue>().SpawnModel(N);
                    }
                    else if (S == -1) {
                        S = Random.Range(0, 10);
                        while (S+N > 9) S = Random.Range(0, 10);
                        Targets[i].GetComponent<CardValue>().SpawnModel(S);
                    }
                    else
                    {
                        Targets[i].GetComponent<CardValue>().SpawnModel(N + S);
                    }
                }
                else if (game.OrderType == (int)Game_type.Diff)
                {
                    if (N == -1)
                    {
                        // N is drawn from 5..9 and S from 0..4, so N - S runs from 1 (5-4) to 9
                        // (9-0) and is never negative.
                        N = Random.Range(5, 10);
                        Targets[i].GetComponent<CardValue>().SpawnModel(N);
                    }
                    else if (S == -1)
                    {
                        S = Random.Range(0, 5);
                        Targets[i].GetComponent<CardValue>().SpawnModel(S);
                    }
                    else
                    {
                        Targets[i].GetComponent<CardValue>().SpawnModel(N - S);
                    }

                }
            }
        }

    }

    IEnumerator DestroyRoundPopup()
    {
        yield return new WaitForSeconds(1.5f);
        popSFX.GetComponent<AudioSource>().Play();
        RoundPopup.gameObject.SetActive(false);
    }
}
