/*
 * Checks what touches and keys do, both in the games and in free mode. Touching a number stacks
 * that many apples under it, and touching the fox gives hints in turn or, with no hints, an
 * exclamation in a balloon. In free mode, keys spawn models and move the fox. The tests drive the
 * scene with Play's track, touch and key lines and then inspect the spawned objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchTests : Play
{
    /// <summary>
    /// The balloon shows one of these after a fox touch or the A key.
    /// </summary>
    private static readonly string[] Exclamations = { "Ouch!", "Hey!", "Eheh!" };

    [Fact]
    public void TouchingANumberStacksThatManyRotatingApplesForAWhile()
    {
        Open("Math", "Sorting", "Easy");
        // The round dealt a 7 and a 1.
        Get<CardValue>("ImageTarget_1").SpawnModel(7);
        Get<CardValue>("ImageTarget_2").SpawnModel(1);
        // The 3.5-second wait lets all seven apples appear before they are counted.
        Do("wait 0.1", "track ImageTarget_1 0 0 10", "touch *_7_*", "wait 3.5");
        GameObject[] apples = GameObject.FindGameObjectsWithTag("apple");
        Assert.Equal(7, apples.Length);
        Assert.All(apples, a => Assert.Equal("*_7_*", a.transform.parent.name));
        // A new column every 4th apple, each column stacked from the same height.
        Assert.Equal(new[] { 0.2f, 0.2f, 0.2f, -0.4f, -0.4f, -0.4f, -0.4f }, apples.Select(a => a.transform.localPosition.x), new Tolerance());
        // Placed from the number's own origin, whatever its place on the card.
        Assert.Equal(0f, apples[0].transform.localPosition.z, 3);
        // The first apple sits 3 units above the number.
        float bottom = apples[0].transform.localPosition.y;
        Assert.Equal(3f, bottom, 3);
        // Within a column, heights rise by 0.6 per apple: apples 1 to 3 at 0, 0.6 and 1.2, and
        // apples 4 to 7 start again at 0.
        Assert.Equal(new[] { 0f, 0.6f, 1.2f, 0f, 0.6f, 1.2f, 1.8f }, apples.Select(a => a.transform.localPosition.y - bottom), new Tolerance());
        Quaternion turn = apples[0].transform.localRotation;
        Do("wait 0.2");
        // The apples keep turning and are all gone about 11 s after the touch.
        Assert.NotEqual(turn.y, apples[0].transform.localRotation.y);
        Do("wait 7.5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("apple"));
    }

    [Fact]
    public void TouchingTheFoxGivesTheTwoHintsInTurn()
    {
        Open("Math", "Sorting", "Easy");
        Do("touch Fox", "wait 2.8");
        Assert.Equal("Smaller numbers first, then Larger ones!", TextOf("FoxText"));
        // Half a second after the second touch the first hint still shows; 2.5 s after the third
        // touch, the second hint does.
        Do("touch Fox", "wait 0.5");
        Assert.Equal("Smaller numbers first, then Larger ones!", TextOf("FoxText"));
        Do("touch Fox", "wait 2.5");
        Assert.Equal("Touch the numbers! It can help!", TextOf("FoxText"));
    }

    [Fact]
    public void TouchingTheFoxWithoutHintsShowsAnExclamationInItsBalloon()
    {
        // Hard shows no hints, so a fox touch only brings up the balloon, half a unit above the
        // fox on screen, and it is gone 2 s later.
        Open("Math", "Sorting", "Hard");
        Do("wait 2");
        Assert.Equal(".....[ NO HINTS ].....", TextOf("FoxText"));
        Assert.Null(Find("Balloon"));
        Do("touch Fox", "wait 1.5");
        Assert.Contains(TextOf("BalloonText"), Exclamations);
        Vector3 above = Camera.main.WorldToScreenPoint(Find("Fox").transform.position + new Vector3(0, 0.5f, 0));
        Assert.Equal(above.y - Screen.height / 2f, Find("Balloon").transform.localPosition.y, 1);
        Do("wait 2");
        Assert.Null(Find("Balloon"));
        Assert.Equal(".....[ NO HINTS ].....", TextOf("FoxText"));

        // Back in an Easy game, the A key also brings up the balloon, and fox touches still give
        // the first hint afterwards.
        Open("Back", "Math", "Sorting", "Easy");
        Do("key A", "wait 0.5");
        Assert.Contains(TextOf("BalloonText"), Exclamations);
        Do("wait 3", "touch Fox", "wait 2.8");
        Assert.Equal("Smaller numbers first, then Larger ones!", TextOf("FoxText"));
    }

    [Fact]
    public void FreeModeKeysSpawnFloatingModelsAndPoseTheFox()
    {
        Open("FreeMode");
        Do("track ImageTarget_Fox 0 -2 10", "track ImageTarget_Viola -3 0 10", "track ImageTarget_Rosso 3 0 10");
        Transform fox = Find("Fox").transform;
        Vector3 standing = fox.localPosition;

        // Alpha0 takes away Viola's balloon and spawns a plus and a question model; P adds a
        // minus.
        Do("key Alpha0");
        Assert.Null(Find("Viola_balloon"));
        Assert.NotNull(Find("Plus(Clone)"));
        Assert.NotNull(Find("Question(Clone)"));
        Do("key P");
        Assert.NotNull(Find("Minus(Clone)"));
        // Alpha3 takes away Rosso's balloon and shows the 3 model with eyebrows. The model bobs
        // between 0.05 and 0.65 in height.
        Do("key Alpha3", "wait 0.1");
        Assert.Null(Find("Rosso_balloon"));
        Assert.True(Get<MeshRenderer>("*_3_*").enabled);
        Assert.NotNull(Find("eyebrow1"));
        Assert.NotNull(Find("eyebrow2"));
        float y = Find("*_3_*").transform.position.y;
        Do("wait 0.5");
        Assert.NotEqual(y, Find("*_3_*").transform.position.y);
        Assert.InRange(Find("*_3_*").transform.position.y, 0.05f, 0.65f);

        // Alpha3 a second time, then Alpha1, leaves no eyebrows.
        Do("key Alpha3", "wait 0.1", "key Alpha1", "wait 0.1");
        Assert.Null(Find("eyebrow1"));
        Assert.Null(Find("eyebrow2"));
        // Alpha4 tilts the fox for a moment; within 1.5 s it stands upright again at its standing
        // depth.
        Do("key Alpha4", "wait 0.5");
        Assert.True(fox.localRotation.z > 0.05f);
        Do("wait 1");
        Assert.Equal(0f, fox.localRotation.z, 3);
        Assert.Equal(standing.z, fox.localPosition.z, 2);

        Do("key A", "wait 0.5");
        Assert.Contains(TextOf("BalloonText"), Exclamations);
    }

    /// <summary>
    /// Compares floats within 1e-4. GetHashCode returns 0, so every value hashes alike and only
    /// Equals decides.
    /// </summary>
    private class Tolerance : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4f;
        public int GetHashCode(float f) => 0;
    }
}
