/*
 * Keeps game type, difficulty, round limit, round count and score in static fields read across
 * scenes; SetGame starts a new configuration.
 */
using UnityEngine;

public class GameHandler : MonoBehaviour
{
    public static int score;
    public static int tipology = 0;
    public static int difficulty;
    public static int MAX_ROUNDS = 5;
    public static int n_round;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void SetGame(int tip, int diff, int n_rounds)
    {
        tipology = tip;
        difficulty = diff;
        MAX_ROUNDS = n_rounds;
        n_round = 0;
    }
}
