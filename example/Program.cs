using System;

/// <summary>
/// The start: does the host's part for the game's first scene.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Console.WriteLine("The Title scene is not built yet: the game has no scene to show.");
        return 0;
    }
}
