/*
 * Clears GameHandler's round limit, score and round count, then loads the scene named SceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreviousScene : MonoBehaviour
{
    public string SceneName;

    public void UndoPressed()
    {
        GameHandler.MAX_ROUNDS = 0;
        GameHandler.score = 0;
        GameHandler.n_round = 0;
        SceneManager.LoadSceneAsync(SceneName);
    }
}
