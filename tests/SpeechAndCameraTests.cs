/*
 * Checks how the fox's speech is typed out with a pitched voice and winning colours, and that the
 * AR camera asks for continuous autofocus. Typing samples FoxText and its AudioSource pitch every
 * 0.01 s, so each step of the typing can be inspected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpeechAndCameraTests : Play
{
    [Fact]
    public void TheFoxTypesItsWordsWithASweptVoiceAndWinColours()
    {
        Open("Math", "Sorting", "Easy");
        Text text = Get<Text>("FoxText");
        Outline outline = Get<Outline>("FoxText");
        Color inside = text.color, edge = outline.effectColor;
        Lay(Targets(2).OrderBy(Value).ToArray());
        List<float> pitch = new List<float>();
        List<string> hint = Typing(10, pitch), win;
        // Every sample must be a prefix of the hint line.
        Assert.All(hint, t => Assert.StartsWith(t, ".....[ TOUCH ME FOR HINTS! ]....."));

        // Check while the hint is still being typed: the new words replace it from the start.
        Do("click Check");
        win = Typing(70, pitch);
        Assert.All(win, t => Assert.StartsWith(t, "Correct Increasing Order!\nYOU WIN!"));
        // Between frames the text grows by at most one character.
        Assert.True(win.Zip(win.Skip(1), (a, b) => b.Length - a.Length).All(d => d == 0 || d == 1));
        Assert.Equal("Correct Increasing Order!\nYOU WIN!", win.Last());
        // Across the hint and the verdict, the pitch ranges from about 2 to about 3.
        Assert.InRange(pitch.Min(), 1.85f, 2.15f);
        Assert.InRange(pitch.Max(), 2.85f, 3.15f);
        // A win turns the text yellow and its outline orange.
        Assert.Equal((1f, 0.92156863f, 0.015686275f), (text.color.r, text.color.g, text.color.b));
        Assert.Equal((1f, 0.506f, 0.174f), (outline.effectColor.r, outline.effectColor.g, outline.effectColor.b));

        Do("lose ImageTarget_2", "click Check", "wait 0.3");
        Assert.StartsWith(text.text, "You're not watching all the cards!");
        // The missing-card warning puts the original colours back.
        Assert.Equal(inside, text.color);
        Assert.Equal(edge, outline.effectColor);
    }

    /// <summary>The fox's text and voice pitch, frame by frame.</summary>
    private static List<string> Typing(int frames, List<float> pitch)
    {
        List<string> typed = new List<string>();
        for (int frame = 0; frame < frames; frame++)
        {
            Do("wait 0.01");
            typed.Add(TextOf("FoxText"));
            pitch.Add(Get<AudioSource>("FoxText").pitch);
        }
        return typed;
    }

    [Fact]
    public void TheARCameraFocusesContinuouslyAtStartAndOnResume()
    {
        // Counts how often the focus-mode line has been written. Pause adds none; resume adds one.
        int Focused() => Regex.Matches(Output.ToString(), "Focus mode: FOCUS_MODE_CONTINUOUSAUTO").Count;
        Open("Tutorial");
        Assert.Equal(1, Focused());
        Do("pause");
        Assert.Equal(1, Focused());
        Do("resume");
        Assert.Equal(2, Focused());
    }
}
