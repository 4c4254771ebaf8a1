/*
 * Plays the AR tutorial through its phases. First the fox card, then card 1 and card 2 with their
 * popups, balloon lines and apples, up to an order check. The check either completes the tutorial
 * or shows a glowing arrow until the cards are swapped. The long waits match the tutorial's timed
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    private static int Apples => GameObject.FindGameObjectsWithTag("apple").Length;

    /// <summary>Where the balloon stands on the canvas: above the fox, half a unit a line.</summary>
    private static void AssertBalloonAboveFox(int lines)
    {
        // The balloon's canvas position is the screen point 0.5 units per line above the fox,
        // shifted by half the screen size.
        Vector3 above = Camera.main.WorldToScreenPoint(Find("Fox").transform.position + new Vector3(0, 0.5f * lines, 0));
        Vector3 balloon = Find("Balloon").transform.localPosition;
        Assert.Equal(above.x - Screen.width / 2f, balloon.x, 1);
        Assert.Equal(above.y - Screen.height / 2f, balloon.y, 1);
    }

    /// <summary>Every phase up to the order check, with the two cards at these x.</summary>
    private static void PlayToTheOrderCheck(int x1, int x2)
    {
        Open("Tutorial");
        Do("wait 2");
        Assert.NotNull(Find("Popup1"));
        Do("track ImageTarget_Fox 0 -2 10", "wait 2");
        Assert.Null(Find("Popup1"));
        Assert.Equal("Oh! Hi! How are you?", TextOf("BalloonText"));
        Do("wait 17");
        Assert.NotNull(Find("Popup2"));

        Do($"track ImageTarget_1 {x1} 0 10", "wait 2");
        Assert.NotNull(Find("OneBalloon"));
        Assert.Equal("Cool! Thank you!!", TextOf("BalloonText"));
        AssertBalloonAboveFox(1);
        // While the fox explains the number, a touch spawns no apple; after Popup3, a touch adds
        // one.
        Do("touch Number1", "wait 6.5");
        Assert.Equal(0, Apples);
        Assert.Equal("That's the number [ONE]!\nIt represents the Unit of digits", TextOf("BalloonText"));
        AssertBalloonAboveFox(2);
        Do("wait 11");
        Assert.NotNull(Find("Popup3"));
        Do("touch Number1", "wait 1");
        Assert.Equal(1, Apples);
        Do("wait 32");
        Assert.NotNull(Find("Popup4"));

        Do($"track ImageTarget_2 {x2} 0 10", "wait 20");
        Assert.NotNull(Find("Popup3"));
        Do("touch Number2", "wait 1.5");
        Assert.Equal(2, Apples);
        Do("wait 33");
    }

    [Fact]
    public void SortedCardsTakeTheTutorialToItsEndAndBackToTheMenu()
    {
        // Card 1 left of card 2 counts as sorted.
        PlayToTheOrderCheck(-2, 2);
        Assert.Equal("They're just Sorted! Cool!", TextOf("BalloonText"));
        Assert.Null(Find("Arrow"));
        Do("wait 21");
        Assert.Equal("TUTORIAL COMPLETED!\nSee you later!", TextOf("BalloonText"));
        Do("wait 6");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void CardsOutOfOrderShowAGlowingArrowUntilSwapped()
    {
        // With the positions swapped, the cards are out of order.
        PlayToTheOrderCheck(2, -2);
        Assert.NotNull(Find("Popup5"));
        Material glow = Get<Renderer>("Arrow").material;
        List<float> blue = new List<float>();
        for (int frame = 0; frame < 90; frame++)
        {
            Do("wait 0.01");
            blue.Add(glow.color.b);
        }
        // The colour goes all the way to the target (blue 0) and back to white (blue 1), gradually.
        Assert.Contains(0f, blue);
        Assert.Contains(1f, blue);
        // The blue component never changes by 0.1 or more between frames.
        Assert.True(blue.Zip(blue.Skip(1), (a, b) => System.Math.Abs(a - b)).Max() < 0.1f);

        // Moving card 2 to x 4 puts it to the right of card 1 at 2.
        Do("track ImageTarget_2 4 0 10", "wait 2");
        Assert.Null(Find("Arrow"));
        Assert.Null(Find("Popup5"));
        Assert.Equal("Correct Order! Cool!", TextOf("BalloonText"));
    }
}
