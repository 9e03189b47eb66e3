// Start of the game: builds the scene, then runs one typed command a line until quit.
using System;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Console.WriteLine(Commands.Usage);
        var realTime = !Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line, Console.Out, realTime))
        {
        }
    }
}
