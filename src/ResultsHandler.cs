/*
 * Builds the end-of-game results screen from GameHandler's static score, round limit, game type
 * and difficulty. Start fills in the title and difficulty label. SpawnResults then waits 2 seconds
 * and reveals success stars for the score and fail stars for the remaining rounds. Fox sounds,
 * animations and messages follow, chosen by the outcome. RetryPressed clears the screen, resets
 * the counters and reloads a game scene with the same round limits the main menu uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultsHandler : MonoBehaviour
{
    public GameHandler GH;
    public GameLoader GL;
    public GameObject TipologyName, EasyName, MediumName, HardName;
    public GameObject RetryButton, MediumButton, HardButton;
    public GameObject STARSuccess, STARFail, GUI, MinigameMenu;
    public GameObject PopSound, WinSound, LostSound;
    public FoxAnimations Foxdoes;
    public WritingEffect Foxsays;

    /// <summary>
    /// Screen position of the next star; it starts at STARSuccess and moves 220 units right per
    /// star, success and fail alike.
    /// </summary>
    private Vector3 pos;

    private void Start()
    {
        GameObject tmp = GameObject.Find("GameHandler");
        if (tmp)
            GH = tmp.GetComponent<GameHandler>();

        ResultComposition();
        StartCoroutine(SpawnResults());
        // Set after the coroutine starts, which works because SpawnResults waits 2 seconds before
        // reading pos.
        pos = STARSuccess.transform.position;
    }

    private IEnumerator SpawnResults()
    {
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < GameHandler.score; i++)
        {
            GameObject newstar = Instantiate(STARSuccess, GUI.transform);
            newstar.tag = "star";
            newstar.transform.position = pos;
            pos.x += 220f;
            newstar.SetActive(true);
            PopSound.GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(0.5f);
        }

        // A perfect score, such as 4 of 4, shows only success stars.
        if (GameHandler.score == GameHandler.MAX_ROUNDS)
        {
            WinSound.GetComponent<AudioSource>().Play();
            Foxdoes.ChangeAnim(1);
            yield return new WaitForSeconds(0.7f);
            StartCoroutine(Foxsays.ResetText("WOW! You Completely\nUnderstood the Subject!"));
            yield return new WaitForSeconds(6f);
            Foxdoes.ChangeAnim(2);
            // Difficulty 2 is hard, the highest level, so only lower levels are pointed to a
            // harder retry.
            if(GameHandler.difficulty == 2)
                StartCoroutine(Foxsays.ResetText("You can jump to the next\nTopic.. Se you later!"));
            else
                StartCoroutine(Foxsays.ResetText("You can retry with a\n Greater Difficulty\nif you want!"));
            MinigameMenu.SetActive(true);
            RetryButton.SetActive(false);

            // Ascending and Descending are 0 and 1, matching easy and medium. A perfect easy run
            // unlocks the medium button and a perfect medium run the hard one; hard unlocks
            // nothing.
            if (GameHandler.difficulty == (int)PositionCheck.Game_type.Ascending)
                MediumButton.SetActive(true);
            else if (GameHandler.difficulty == (int)PositionCheck.Game_type.Descending)
                HardButton.SetActive(true);
        }
        else
        {
            // Fills the remaining slots with fail stars, so MAX_ROUNDS stars appear in total; with
            // a score of 2 of 4, two of each are shown.
            for (int i = GameHandler.score; i < GameHandler.MAX_ROUNDS; i++)
            {
                GameObject newstar = Instantiate(STARFail, GUI.transform);
                newstar.tag = "star";
                newstar.transform.position = pos;
                pos.x += 220f;
                newstar.SetActive(true);
                PopSound.GetComponent<AudioSource>().Play();
                yield return new WaitForSeconds(0.5f);
            }

            // With MAX_ROUNDS 4, a score of 0 suggests the tutorial, 3 counts as almost there, and
            // 1 or 2 falls to the last branch.
            if (GameHandler.score == 0)
            {
                LostSound.GetComponent<AudioSource>().Play();
                Foxdoes.ChangeAnim(3);
                yield return new WaitForSeconds(0.7f);
                StartCoroutine(Foxsays.ResetText("Ehm. . . .\nWhy don't you retry\nthe Tutorial?"));
                yield return new WaitForSeconds(6f);
            }
            else if (GameHandler.score == (GameHandler.MAX_ROUNDS - 1))
            {
                WinSound.GetComponent<AudioSource>().Play();
                Foxdoes.ChangeAnim(1);
                yield return new WaitForSeconds(0.7f);
                StartCoroutine(Foxsays.ResetText("WOW! Almost there!\nYou Understood anyway!"));
                yield return new WaitForSeconds(6f);
            }
            else
            {
                WinSound.GetComponent<AudioSource>().Play();
                StartCoroutine(Foxsays.ResetText("You can do better!\nRemember that I can help!"));
                yield return new WaitForSeconds(6f);
            }

            Foxdoes.ChangeAnim(2);
            StartCoroutine(Foxsays.ResetText("See you later!"));
            MinigameMenu.SetActive(true);
        }
    }

    private void ResultComposition()
    {
        // Tipology 0 is Sorting; any other value gets the addition and subtraction title.
        if (GameHandler.tipology == (int)PositionCheck.Game_type.Ascending)
        {
            TipologyName.GetComponent<Text>().text = "~ Sorting Numbers Game ~";
        }
        else
        {
            TipologyName.GetComponent<Text>().text = "~ Addition & Subtraction ~";
        }

        if(GameHandler.difficulty == (int)PositionCheck.Game_type.Ascending)
        {
            EasyName.SetActive(true);
            MediumName.SetActive(false);
            HardName.SetActive(false);
        }
        else if (GameHandler.difficulty == (int)PositionCheck.Game_type.Descending)
        {
            EasyName.SetActive(false);
            MediumName.SetActive(true);
            HardName.SetActive(false);
        }
        else
        {
            EasyName.SetActive(false);
            MediumName.SetActive(false);
            HardName.SetActive(true);
        }
    }

    /// <summary>
    /// A difficulty of -1 keeps the current level; otherwise 0, 1 or 2 sets it.
    /// </summary>
    public void RetryPressed(int difficulty)
    {
        //distruzione stelle
        GameObject[] Stars = GameObject.FindGameObjectsWithTag("star");
        // Stars are deactivated rather than destroyed.
        foreach (GameObject t in Stars)
            t.SetActive(false);

        //sparisce tutto
        MinigameMenu.SetActive(false);
        TipologyName.transform.parent.gameObject.SetActive(false);
        Foxsays.transform.parent.gameObject.SetActive(false);

        //aggiornamento dati e ritorno game
        GameHandler.n_round = 0;
        // Round and score restart but tipology is kept, so a retry replays the same game type.
        GameHandler.score = 0;
        if (difficulty != -1)
            GameHandler.difficulty = difficulty;

        if (GameHandler.difficulty == (int)PositionCheck.Game_type.Ascending)
        {
            // Easy Add & Subtract plays in the four-card Normal scene, as the menu opens it.
            if(GameHandler.tipology == (int)PositionCheck.Game_type.Ascending)
            {
                GameHandler.MAX_ROUNDS = 3;                    
                StartCoroutine(GL.LoadGame("Assets/Resources/Scenes/Game - Easy.unity"));
            }
            else
            {
                GameHandler.MAX_ROUNDS = 2;
                StartCoroutine(GL.LoadGame("Assets/Resources/Scenes/Game - Normal.unity"));
            }
        }
        else if (GameHandler.difficulty == (int)PositionCheck.Game_type.Descending)
        {
            // For both game types, medium plays 4 rounds in the Normal scene and hard 6 in the
            // Hard scene, as in the menu.
            GameHandler.MAX_ROUNDS = 4;
            StartCoroutine(GL.LoadGame("Assets/Resources/Scenes/Game - Normal.unity"));
        }
        else if (GameHandler.difficulty == 2)
        {
            GameHandler.MAX_ROUNDS = 6;
            StartCoroutine(GL.LoadGame("Assets/Resources/Scenes/Game - Hard.unity"));
        }
    }
}
