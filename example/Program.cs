using System;

/// <summary>Starts the game at the menu and plays the commands read from standard input.</summary>
public static class Program
{
    public static void Main() => new Session(Console.Out).Run(Console.In);
}
