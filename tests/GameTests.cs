/*
 * Drives the Math minigames through the Play helpers. Each test opens a game through the menus,
 * lays the dealt ImageTarget cards left to right by tracking them, clicks Check and waits out the
 * verdict. It then reads the fox's text, the active scene and GameHandler's static score and round
 * counters. Card values are read from each target's CardValue, so the tests sort or split whatever
 * was dealt rather than relying on fixed numbers.
 */
using System.Linq;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void SortingRoundsAlternateTheOrderAndScoreTheWinsUntilResults()
    {
        Open("Math", "Sorting", "Medium");
        for (int round = 1; round <= 4; round++)
        {
            // Odd rounds ask for ascending order and even rounds for descending. Every round is
            // won except round 2, so four rounds end with a score of 3.
            bool descending = round % 2 == 0, win = round != 2;
            Assert.Equal(descending ? "~ Descending Order Game ~" : "~ Ascending Order Game ~", TextOf("Title"));
            Assert.Equal("Round " + round, TextOf("RoundPopupText"));
            Assert.Equal(round + " of 4", TextOf("RoundWindowText"));
            // The four dealt values must differ, which leaves only one correct order to lay.
            Assert.Equal(4, Targets(4).Select(Value).Distinct().Count());
            string[] ascending = Targets(4).OrderBy(Value).ToArray();
            // The cards are laid reversed only when win equals descending. Round 2 (a loss in
            // descending order) gets ascending cards and fails, while round 4 (a win in descending
            // order) gets reversed cards.
            Lay(win == descending ? ascending.Reverse().ToArray() : ascending);
            // The 2.5-second wait lets the verdict reach FoxText, and the later 1-second wait
            // carries the game into the next round.
            Do("click Check", "wait 2.5");
            Assert.Equal((win ? "Correct " : "Wrong ") + (descending ? "Decreasing" : "Increasing") + " Order!\n"
                + (win ? "YOU WIN!" : "YOU LOSE!"), TextOf("FoxText"));
            Do("wait 1");
        }
        Assert.Equal("Results", Scene);
        Assert.Equal(3, GameHandler.score);
    }

    [Fact]
    public void AdditionThenSubtractionRoundsDealAnOperationThatCheckJudges()
    {
        var differences = new System.Collections.Generic.List<int>();
        // Eight Easy games give enough subtraction draws for the check after the loop.
        for (int game = 0; game < 8; game++)
        {
            Open("Math", "AddSub", "Easy");
            Assert.Equal("Game - Normal", Scene);
            // The operator card is valued -1 for plus and -2 for minus. An AddSub game deals
            // addition first and subtraction second.
            foreach (int sign in new[] { -1, -2 })
            {
                Assert.Equal(sign == -1 ? "~ Addition Game ~" : "~ Subtraction Game ~", TextOf("Title"));
                string[] laid = Operation();
                // Operation returns N, the operator card, S and the result, so indexes 0, 2 and 3
                // hold the numbers.
                int n = Value(laid[0]), s = Value(laid[2]), result = Value(laid[3]);
                Assert.Equal(sign, Value(laid[1]));
                Assert.NotEqual("ImageTarget_4", laid[1]);
                // An addition keeps its sum at most 9. A subtraction draws N from 5 up and S up to
                // 4, so N 7 and S 3 give 4.
                if (sign == -1)
                    Assert.True(n + s == result && result <= 9);
                else
                    Assert.True(n >= 5 && s <= 4 && n - s == result);
                if (sign == -2) differences.Add(result);
                Lay(laid);
                Do("click Check", "wait 2.2");
                Assert.Equal("Correct " + (sign == -1 ? "Addition" : "Subtraction") + "!\nYOU WIN!", TextOf("FoxText"));
                Do("wait 1.5");
            }
            Assert.Equal("Results", Scene);
            Assert.Equal(2, GameHandler.score);
            // Waiting out Results and clicking Home returns to MainMenu, so the next game opens
            // from the menu again.
            Do("wait 10", "click Home");
        }
        // N and S are drawn apart, so the difference is not always the same.
        Assert.Contains(differences, d => d != 5);
    }

    [Theory]
    [InlineData("Sorting", 0)]
    [InlineData("Sorting", 1)]
    [InlineData("AddSub", 2)]
    public void ACardOutOfViewIsNotJudgedAndTheRoundGoesOn(string game, int lost)
    {
        Open("Math", game, "Easy");
        // Easy Sorting deals two cards, laid ascending; AddSub lays its operation. The cases lose
        // card 0, 1 or 2 of that layout.
        string[] laid = game == "Sorting" ? Targets(2).OrderBy(Value).ToArray() : Operation();
        Lay(laid);
        Do("lose " + laid[lost], "click Check", "wait 2.5");
        Assert.Equal("You're not watching all the cards!", TextOf("FoxText"));
        Do("wait 2");
        // The round is not scored and not advanced, so it stays at round 1 of MAX_ROUNDS.
        Assert.Equal(0, GameHandler.score);
        Assert.Equal(1, GameHandler.n_round);
        Assert.Equal("1 of " + GameHandler.MAX_ROUNDS, TextOf("RoundWindowText"));
    }

    [Theory]
    [InlineData(0, "1 3 5 7", "Correct Increasing Order!")]
    [InlineData(0, "1 5 3 7", "Wrong Increasing Order!")]
    [InlineData(1, "7 5 3 1", "Correct Decreasing Order!")]
    [InlineData(1, "7 3 5 1", "Wrong Decreasing Order!")]
    [InlineData(2, "2 -1 3 5", "Correct Addition!")]
    [InlineData(3, "7 -2 3 4", "Correct Subtraction!")]
    [InlineData(2, "-1 2 3 5", "Wrong Addition!")]
    public void CheckJudgesTheCardsFromLeftToRight(int orderType, string values, string verdict)
    {
        Open("Math", "Sorting", "Medium");
        // The round shows these values instead of the dealt ones, before the cards come into view.
        int[] shown = values.Split(' ').Select(int.Parse).ToArray();
        for (int i = 0; i < 4; i++) Get<CardValue>(Targets(4)[i]).SpawnModel(shown[i]);
        // OrderType picks the rule Check applies: going by the cases, 0 means increasing, 1
        // decreasing, 2 addition and 3 subtraction.
        Get<PositionCheck>("GameManager").OrderType = orderType;
        Do("wait 0.1");
        // Target i is tracked at x = 2i - 4, so the values are judged in the order written. For
        // example, "-1 2 3 5" puts the operator first and is judged wrong.
        Lay(Targets(4));
        Do("click Check", "wait 2.5");
        Assert.StartsWith(verdict, TextOf("FoxText"));
        Assert.Equal(verdict.StartsWith("Correct") ? 1 : 0, GameHandler.score);
    }

    [Fact]
    public void BackLeavesTheGameForTheMenuAndClearsTheState()
    {
        Open("Math", "Sorting", "Easy");
        // Easy Sorting has two cards. The 3.5-second wait is long enough for the game to move on
        // to round 2.
        Lay(Targets(2).OrderBy(Value).ToArray());
        Do("click Check", "wait 3.5");
        Assert.Equal(2, GameHandler.n_round);
        Do("click Back");
        Assert.Equal("MainMenu", Scene);
        // Back resets score, round and round count to zero, not just the scene.
        Assert.Equal(0, GameHandler.score);
        Assert.Equal(0, GameHandler.n_round);
        Assert.Equal(0, GameHandler.MAX_ROUNDS);
    }
}
