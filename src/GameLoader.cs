/*
 * Loads a scene in the background while the player pages through hint panels. The new scene
 * activates only when Loading is pressed on the last hint, and LoadGame shows a prompt once
 * loading is nearly done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour
{
    public GameObject loading;
    public GameObject[] Hint;
    public GameObject start_button;
    public Text LoadText;
    private int i = 0;
    private AsyncOperation LoadedGame;

    public void Loading()
    {
        if (i == Hint.Length - 1)
        {
            LoadedGame.allowSceneActivation = true;
        }
        else
        {
            Hint[i].SetActive(false);
            Hint[i + 1].SetActive(true);
        }

        i++;
    }

    public IEnumerator LoadGame(string path)
    {
        loading.gameObject.SetActive(true);
        LoadedGame = SceneManager.LoadSceneAsync(path);
        // With activation held back, progress stops at 0.9 and isDone stays false until Loading
        // allows activation.
        LoadedGame.allowSceneActivation = false;

        while (!LoadedGame.isDone)
        {
            if (LoadedGame.progress >= 0.9f && (i == Hint.Length - 1))
            {
                LoadText.text = "Press the Button to continue.";
            }

            yield return null;
        }
    }
}
