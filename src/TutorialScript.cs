/*
 * Runs the numbers tutorial as a step machine held in STATE. At even values Update waits for a
 * condition each frame: the fox target tracked, then the first card tracked, then an apple, then
 * the second card tracked, then an apple again, and finally the two cards in ascending order on
 * screen. When a condition holds, Update starts a Phase and moves STATE to the next odd value so
 * the Phase starts only once. Each Phase plays timed dialogue and adds one at its end, reaching
 * the next even step. The last Phase loads the main menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using UnityEngine.SceneManagement;

public class TutorialScript : MonoBehaviour {

    /// <summary>
    /// An odd value means a Phase coroutine is running and Update checks nothing.
    /// </summary>
    private int STATE;
    private bool exec_state;
    public GameObject Popup1;
    public GameObject Popup2;
    public GameObject Popup3;
    public GameObject Popup4;
    public GameObject Popup5;
    public BalloonFollow FoxBalloon;
    public FoxAnimations FoxAnim;
    public TrackableBehaviour Fox;
    public TrackableBehaviour Num1;
    public TrackableBehaviour Num2;
    public AudioSource WinSound;
    public AudioSource PopSound;
    public GameObject ParticleWin;
    public GameObject ZeroBalloon;
    public GameObject OneBalloon;
    public GameObject TwoBalloon;
    public GameObject Arrow;

	// Use this for initialization
	void Start () {
        STATE = 0;
	}
	
	void Update () {
        
        if (STATE == 0)
        {
            // NO_POSE means the target is not tracked; any other status counts as found.
            if (Fox.CurrentStatus != TrackableBehaviour.Status.NO_POSE)
            {
                StartCoroutine(Phase1());
                STATE++;
            }
        }

        if (STATE == 2)
        {
            if (Num1.CurrentStatus != TrackableBehaviour.Status.NO_POSE)
            {
                OneBalloon.SetActive(true);
                StartCoroutine(Phase2());
                STATE++;
            }
        }

        if (STATE == 4)
        {
            // Apples exist only while TouchNumber is showing a touched card's value.
            if (GameObject.FindGameObjectWithTag("apple"))
            {
                StartCoroutine(Phase3());
                STATE++;
            }
        }

        if (STATE == 6)
        {
            if (Num2.CurrentStatus != TrackableBehaviour.Status.NO_POSE)
            {
                TwoBalloon.SetActive(true);
                StartCoroutine(Phase4());
                STATE++;
            }
        }

        if (STATE == 8)
        {
            if (GameObject.FindGameObjectWithTag("apple"))
            {
                StartCoroutine(Phase5());
                STATE++;
            }
        }

        // Compares the screen x of both cards: Num1 left of Num2 means ascending order.
        if (STATE == 10)
        {
            // STATE 10 is reached only when Phase5 found the cards unsorted and showed Arrow and
            // Popup5, which this branch hides again.
            float num1X = Camera.main.WorldToScreenPoint(Num1.transform.position).x;
            float num2X = Camera.main.WorldToScreenPoint(Num2.transform.position).x;

            if (num1X < num2X)
            {
                Arrow.SetActive(false);
                Popup5.SetActive(false);
                FoxBalloon.ResetColor();
                StartCoroutine(FoxBalloon.ResetText("Correct Order! Cool!"));
                StartCoroutine(FoxAnim.ChangeAnimation(1, 0.0f));
                ParticleWin.GetComponent<ParticleSystem>().Play();
                WinSound.Play();
                StartCoroutine(Phase6());
                STATE++;
            }
        }

    }

    IEnumerator Phase1()
    {
        yield return new WaitForSeconds(0.3f);
        Popup1.SetActive(false);

        StartCoroutine(FoxBalloon.ResetText("Oh! Hi! How are you?"));
        StartCoroutine(FoxAnim.ChangeAnimation(2, 0.0f));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 4.0f));

        yield return new WaitForSeconds(4.0f);
        StartCoroutine(FoxBalloon.ResetText("Today we're going to learn.. Numbers!"));

        yield return new WaitForSeconds(8.0f);
        StartCoroutine(FoxBalloon.ResetText("Wait.. I need another Card for this Lesson."));
        StartCoroutine(FoxAnim.ChangeAnimation(3, 0.0f));

        yield return new WaitForSeconds(6.0f);
        STATE++;
        Popup2.SetActive(true);
    }

    IEnumerator Phase2()
    {
        WinSound.Play();
        // A value of -1 makes TouchNumber ignore touches on this card while the fox talks. It is
        // set back to 1 just before Popup3 asks for apples.
        OneBalloon.transform.parent.gameObject.GetComponent<CardValue>().value = -1;
        yield return new WaitForSeconds(0.3f);
        Popup2.SetActive(false);

        StartCoroutine(FoxBalloon.ResetText("Cool! Thank you!!"));
        StartCoroutine(FoxAnim.ChangeAnimation(1, 0.0f));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 4.0f));

        yield return new WaitForSeconds(4.0f);
        StartCoroutine(FoxBalloon.ResetText("That's the number [ONE]!\nIt represents the Unit of digits"));

        yield return new WaitForSeconds(10.0f);
        StartCoroutine(FoxBalloon.ResetText("Let's see how many apples is [ONE]!"));

        yield return new WaitForSeconds(5.0f);
        OneBalloon.transform.parent.gameObject.GetComponent<CardValue>().value = 1;
        STATE++;
        Popup3.SetActive(true);
    }

    IEnumerator Phase3()
    {
        WinSound.Play();
        yield return new WaitForSeconds(0.3f);
        Popup3.SetActive(false);

        StartCoroutine(FoxBalloon.ResetText("What.. Just a single Apple?"));
        StartCoroutine(FoxAnim.ChangeAnimation(3, 0.0f));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 6.0f));

        yield return new WaitForSeconds(6.0f);
        StartCoroutine(FoxBalloon.ResetText("Anyway.. There are different digits!"));

        yield return new WaitForSeconds(6.0f);
        StartCoroutine(FoxBalloon.ResetText("For example [ZERO] represents\nthe absence of a quantity"));
        PopSound.Play();
        ZeroBalloon.SetActive(true);

        yield return new WaitForSeconds(10.0f);
        PopSound.Play();
        ZeroBalloon.SetActive(false);
        StartCoroutine(FoxBalloon.ResetText("There are also greater digits than [ONE] or [ZERO]!"));

        yield return new WaitForSeconds(10.0f);
        StartCoroutine(FoxAnim.ChangeAnimation(3, 0.0f));
        StartCoroutine(FoxBalloon.ResetText("Uhm... I need another card I think..."));
        STATE++;
        Popup4.SetActive(true);
    }

    IEnumerator Phase4()
    {
        WinSound.Play();
        yield return new WaitForSeconds(0.3f);
        Popup4.SetActive(false);

        StartCoroutine(FoxBalloon.ResetText("Yaaaay! Thank you!"));
        StartCoroutine(FoxAnim.ChangeAnimation(1, 0.0f));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 4.0f));


        yield return new WaitForSeconds(4.0f);
        StartCoroutine(FoxBalloon.ResetText("That's the number [TWO]!\nIt represents two times the Unit"));

        yield return new WaitForSeconds(10.0f);
        StartCoroutine(FoxBalloon.ResetText("Let's see how many apples is [TWO]!"));
        // The first card is disabled again so that touching it spawns no apples during the STATE 8
        // step; Phase5 restores its value to 1.
        OneBalloon.transform.parent.gameObject.GetComponent<CardValue>().value = -1;

        yield return new WaitForSeconds(5.0f);
        STATE++;
        Popup3.SetActive(true);
    }

    IEnumerator Phase5()
    {
        WinSound.Play();
        Popup3.SetActive(false);
        OneBalloon.transform.parent.gameObject.GetComponent<CardValue>().value = 1;

        yield return new WaitForSeconds(0.3f);
        StartCoroutine(FoxBalloon.ResetText("Woah.. So [TWO] is greater than [ONE]!"));
        StartCoroutine(FoxAnim.ChangeAnimation(1, 0.0f));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 8.0f));

        yield return new WaitForSeconds(8.0f);
        StartCoroutine(FoxBalloon.ResetText("Let's talk about how Orders!"));

        yield return new WaitForSeconds(6.0f);
        FoxBalloon.ChangeColor();
        StartCoroutine(FoxBalloon.ResetText("[ASCENDING ORDER]\nYou have to sort the numbers\nfrom the Smallest [LEFT]\nto the Greatest [RIGHT]"));

        yield return new WaitForSeconds(18.0f);

        // After the 18 second explanation, cards already in order skip STATE 10: the += 2 takes
        // STATE from 9 to 11 and starts the ending. Otherwise Popup5 and an arrow one unit left of
        // Num1 appear, and Update waits at STATE 10.
        if (Camera.main.WorldToScreenPoint(Num2.transform.position).x > Camera.main.WorldToScreenPoint(Num1.transform.position).x) {

            STATE += 2;
            StartCoroutine(Phase6());
            FoxBalloon.ResetColor() ;
            ParticleWin.GetComponent<ParticleSystem>().Play();
            WinSound.Play();
            StartCoroutine(FoxBalloon.ResetText("They're just Sorted! Cool!"));
            StartCoroutine(FoxAnim.ChangeAnimation(1, 0.0f));
            yield return null;
            
        }
        else
        {
            Popup5.SetActive(true);

            Vector3 arrowpos = Num1.transform.position;
            arrowpos.x--;

            Arrow.SetActive(true);
            Arrow.transform.position = arrowpos;
            // Rotate is relative to the arrow's current rotation.
            Arrow.transform.Rotate(0, 30, 0);

            STATE++;
        }
    }
    /// <summary>
    /// Waits 5, 15 and then 7 seconds, so the menu load starts 27 seconds after the Phase begins.
    /// </summary>
    IEnumerator Phase6()
    {
        yield return new WaitForSeconds(5.0f);
        StartCoroutine(FoxBalloon.ResetText("Remember that for the Descending Order\n you must do the opposite!"));
        StartCoroutine(FoxAnim.ChangeAnimation(0, 0.0f));

        yield return new WaitForSeconds(15.0f);
        FoxBalloon.ChangeColor();
        StartCoroutine(FoxBalloon.ResetText("TUTORIAL COMPLETED!\nSee you later!"));
        StartCoroutine(FoxAnim.ChangeAnimation(2, 0.0f));

        yield return new WaitForSeconds(7.0f);
        SceneManager.LoadSceneAsync("Assets/Resources/Scenes/MainMenu.unity");
    }
}
