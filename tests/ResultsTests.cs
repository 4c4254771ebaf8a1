/*
 * Checks the Results scene: where its stars are placed, which two fox lines it picks by score and
 * difficulty, which buttons it offers, and where Home, Retry and Medium lead. Some tests play a
 * game out through the Play helpers; others set GameHandler's statics and load Results directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResultsTests : Play
{
    /// <summary>
    /// Returns the x positions of every star-tagged clone of the named prefab, in the order
    /// FindGameObjectsWithTag yields them.
    /// </summary>
    private static float[] StarsX(string name) => GameObject.FindGameObjectsWithTag("star")
        .Where(s => s.name == name + "(Clone)").Select(s => s.transform.position.x).ToArray();

    [Fact]
    public void AFullScoreEarnsStarsPraiseAndTheNextLevel()
    {
        Open("Math", "Sorting", "Easy");
        for (int round = 1; round <= 3; round++)
        {
            string[] ascending = Targets(2).OrderBy(Value).ToArray();
            // Rounds alternate ascending and descending, so reversing round 2 wins all three.
            Lay(round == 2 ? ascending.Reverse().ToArray() : ascending);
            Do("click Check", "wait 3.5");
        }
        Assert.Equal("Results", Scene);
        Do("wait 7");
        // Stars sit 220 units apart starting at 460, which is -500 from a centre of 960.
        Assert.Equal(new[] { -500f, -280f, -60f }.Select(x => x + 960), StarsX("STARSuccess"));
        Assert.Empty(StarsX("STARFail"));
        Assert.Equal("WOW! You Completely\nUnderstood the Subject!", TextOf("FoxText"));
        Do("wait 8");
        Assert.Equal("You can retry with a\n Greater Difficulty\nif you want!", TextOf("FoxText"));
        // After a full Easy score, only Medium is offered.
        Assert.Null(Find("Retry"));
        Assert.Null(Find("Hard"));

        Open("Medium");
        Assert.Equal("Game - Normal", Scene);
        Assert.Equal(1, GameHandler.difficulty);
        Assert.Equal(4, GameHandler.MAX_ROUNDS);
        Assert.Equal(0, GameHandler.score);
        Assert.Equal(1, GameHandler.n_round);
    }

    [Theory]
    [InlineData(0, 3, 0, "Ehm. . . .\nWhy don't you retry\nthe Tutorial?", "See you later!", "Retry")]
    [InlineData(2, 3, 0, "WOW! Almost there!\nYou Understood anyway!", "See you later!", "Retry")]
    [InlineData(1, 4, 1, "You can do better!\nRemember that I can help!", "See you later!", "Retry")]
    [InlineData(4, 4, 1, "WOW! You Completely\nUnderstood the Subject!", "You can retry with a\n Greater Difficulty\nif you want!", "Hard")]
    [InlineData(6, 6, 2, "WOW! You Completely\nUnderstood the Subject!", "You can jump to the next\nTopic.. Se you later!", "")]
    public void TheFoxSpeaksByScoreAndTheMenuLeadsHome(int score, int rounds, int difficulty, string first, string then, string offered)
    {
        // The last round has ended with this score.
        GameHandler.score = score;
        GameHandler.MAX_ROUNDS = rounds;
        GameHandler.difficulty = difficulty;
        SceneManager.LoadSceneAsync("Assets/Resources/Scenes/Results.unity");
        // The wait is 2 s, plus half a second per round, plus 4.2 s more; for 4 rounds that is 8.2
        // s. This lets every star and the first line appear.
        Do($"wait {2 + rounds * 0.5 + 4.2}");
        Assert.Equal(score, StarsX("STARSuccess").Length);
        float[] all = StarsX("STARSuccess").Concat(StarsX("STARFail")).ToArray();
        // Success and fail stars together fill one slot per round, at 460 + 220i.
        Assert.Equal(Enumerable.Range(0, rounds).Select(i => 460f + 220 * i), all);
        Assert.Equal(first, TextOf("FoxText"));
        Do("wait 7");
        Assert.Equal(then, TextOf("FoxText"));
        // Only the offered button exists: Retry below a full score, the next difficulty at a full
        // score, and none at a full Hard score.
        foreach (string button in new[] { "Retry", "Medium", "Hard" })
            Assert.Equal(button == offered, Find(button) != null);

        Do("click Home");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(0, GameHandler.score);
        Assert.Equal(0, GameHandler.MAX_ROUNDS);
    }

    [Fact]
    public void RetryingAnEasyAddAndSubtractGamePlaysItWithFourCards()
    {
        Open("Math", "AddSub", "Easy");
        for (int round = 1; round <= 2; round++)
        {
            string[] laid = Operation();
            // Swapping the first two cards puts the operator first, so both rounds are lost.
            Lay(laid[1], laid[0], laid[2], laid[3]);
            Do("click Check", "wait 3.5");
        }
        Assert.Equal("Results", Scene);
        Assert.Equal(0, GameHandler.score);
        Do("wait 10");
        Open("Retry");
        Assert.Equal("Game - Normal", Scene);
        // Retry keeps Easy's 2 rounds but opens Game - Normal, where four cards are dealt.
        Assert.Equal(2, GameHandler.MAX_ROUNDS);
        Lay(Operation());
        Do("click Check", "wait 0.5");
        Assert.Equal(1, GameHandler.score);
    }
}
