using System;

/// <summary>
/// The start: builds the scenes, opens MainMenu and plays the game from standard input, one input
/// a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Host.Run(Console.In);
    }
}
