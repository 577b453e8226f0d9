// The start: builds the placeholder scene, then runs frames at 60 a second of game time and reads
// one command a line from standard input: wait N, tap NAME, type TEXT, show, quit.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new GameHost();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try { host.Command(line); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
        }
    }
}
