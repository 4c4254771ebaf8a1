/*
 * Drives the main menu: buttons switch between the main, math and minigame panels while the fox
 * speaks through WritingEffect and briefly shows a happy material. Choosing a minigame records it
 * in GameSelected. A later difficulty choice writes the game settings into GameHandler, and
 * GameLoader then loads the matching scene. Undo_pressed walks back through the panels in reverse
 * order.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuExploration : MonoBehaviour
{
    enum difficulty
    {
        easy,
        medium,
        hard
    }
    enum games
    {
        Sorting,
        AddSub
    }

    public WritingEffect we;
    public FoxAnimations fa;
    public GameObject MainMenu, mathmenu, minigamemenu;
    public Button back;
    public GameLoader gl;
    public GameHandler GH;
    public Text easyDescription;

    /// <summary>
    /// Last message given to the fox; its length times we.delay sets when the happy material
    /// switches back.
    /// </summary>
    private string foxmessage;
    /// <summary>
    /// Holds a games value, 0 for Sorting and 1 for AddSub, read by Difficulty_pressed; it stays 0
    /// until a minigame is picked.
    /// </summary>
    private int GameSelected;

    public void Math_pressed()
    {
        foxmessage = "Math! YAY!\n Select a minigame!";
        StartCoroutine(we.ResetText(foxmessage));      

        if (fa)
        {
            StartCoroutine(fa.SwitchMaterial("mat_fox_happy", 0f));
            // The revert to mat_fox is scheduled after we.delay times the message length plus two;
            // for this 30-character message that is 32 times the delay.
            StartCoroutine(fa.SwitchMaterial("mat_fox", we.delay * (foxmessage.Length + 2)));
        }

        MainMenu.SetActive(false);

        if (mathmenu)
        {
            mathmenu.SetActive(true);
            back.gameObject.SetActive(true);
        }
    }

    public void FreeMode_pressed()
    {
        StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/FreeMode.unity"));
    }

    /// <summary>
    /// numGame is the games value of the pressed button: 0 opens Sorting, 1 opens AddSub.
    /// </summary>
    public void MiniGame_pressed(int numGame)
    {
        mathmenu.gameObject.SetActive(false);
        minigamemenu.gameObject.SetActive(true);
        GameObject nameText = GameObject.Find("Minigame_name");

        // If no object named Minigame_name is found, the labels, GameSelected and foxmessage keep
        // their previous values.
        if (nameText)
        {
            if (numGame == (int)games.Sorting)
            {
                nameText.GetComponent<Text>().text = "Ordering Game";
                easyDescription.text = "2 Cards - 3 Rounds";
                GameSelected = (int)games.Sorting;
                foxmessage = "Ordering! YAY!\n Select Difficulty!";
                StartCoroutine(we.ResetText(foxmessage));
            }

            else if (numGame == (int)games.AddSub)
            {
                nameText.GetComponent<Text>().text = "Add & Subctrate";
                easyDescription.text = "4 Cards - 2 Rounds";
                GameSelected = (int)games.AddSub;
                foxmessage = "Plus! Minus!\n Select Difficulty!";
                StartCoroutine(we.ResetText(foxmessage));
            }
        }

        //cambia animazioni
        StartCoroutine(fa.SwitchMaterial("mat_fox_happy", 0f));
        StartCoroutine(fa.SwitchMaterial("mat_fox", we.delay * (foxmessage.Length + 2)));
    }

    /// <summary>
    /// Maps the selected game and a difficulty value (0 easy, 1 medium, 2 hard) to a round limit
    /// and a scene. Sorting plays 3, 4 or 6 rounds in the Easy, Normal or Hard scene; any other num
    /// loads nothing.
    /// </summary>
    public void Difficulty_pressed(int num)
    {
        if (GameSelected == (int)games.Sorting)
        {
            if (num == (int)difficulty.easy)
            {
                GH.SetGame((int)games.Sorting, (int)difficulty.easy, 3);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Easy.unity"));
            }
            else if (num == (int)difficulty.medium)
            {
                GH.SetGame((int)games.Sorting, (int)difficulty.medium, 4);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Normal.unity"));
            }
            else if (num == (int)difficulty.hard)
            {
                GH.SetGame((int)games.Sorting, (int)difficulty.hard, 6);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Hard.unity"));
            }
        }
        else if (GameSelected == (int)games.AddSub)
        {
            if (num == (int)difficulty.easy)
            {
                // Easy AddSub plays 2 rounds in the four-card Normal scene, so that the operator
                // card can stand between two numbers; ResultsHandler's retry does the same.
                GH.SetGame((int)games.AddSub, (int)difficulty.easy, 2);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Normal.unity"));
            }
            else if (num == (int)difficulty.medium)
            {
                // Medium AddSub shares the Normal scene with medium Sorting and also plays 4
                // rounds.
                GH.SetGame((int)games.AddSub, (int)difficulty.medium, 4);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Normal.unity"));
            }
            else if (num == (int)difficulty.hard)
            {
                GH.SetGame((int)games.AddSub, (int)difficulty.hard, 6);
                StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/Game - Hard.unity"));
            }
        }
    }

    /// <summary>
    /// Steps back one menu level, checking the deeper minigame menu first; when neither submenu is
    /// active nothing happens.
    /// </summary>
    public void Undo_pressed()
    {
        if (minigamemenu.gameObject.activeInHierarchy)
        {
            foxmessage = "Math! YAY!\n Select a minigame!";
            StartCoroutine(we.ResetText(foxmessage));

            if (fa)
            {
                StartCoroutine(fa.SwitchMaterial("mat_fox_happy", 0f));
                StartCoroutine(fa.SwitchMaterial("mat_fox", we.delay * (foxmessage.Length + 2)));
            }
            minigamemenu.gameObject.SetActive(false);
            mathmenu.gameObject.SetActive(true);
        }
        else if (mathmenu.gameObject.activeInHierarchy)
        {
            foxmessage = "Welcome!";
            StartCoroutine(we.ResetText(foxmessage));

            if (fa)
            {
                StartCoroutine(fa.SwitchMaterial("mat_fox_happy", 0f));
                StartCoroutine(fa.SwitchMaterial("mat_fox", we.delay * (foxmessage.Length + 2)));
            }

            mathmenu.gameObject.SetActive(false);
            MainMenu.SetActive(true);
        }
    }

    public void Tutorial_pressed()
    {
        StartCoroutine(gl.LoadGame("Assets/Resources/Scenes/1.Sorting Tutorial.unity"));
    }

    /// <summary>
    /// Only shows a message; no panel changes.
    /// </summary>
    public void Other_pressed()
    {
        foxmessage = "WORK IN PROGRESS!";
        StartCoroutine(we.ResetText(foxmessage));

        if (fa)
        {
            StartCoroutine(fa.SwitchMaterial("mat_fox_happy", 0f));
            StartCoroutine(fa.SwitchMaterial("mat_fox", we.delay * (foxmessage.Length + 2)));
        }
    }

    public void Quit_pressed()
    {
        Application.Quit();
    }
}
