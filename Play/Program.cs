// The start: does the engine's part. It loads the menu, then reads commands from standard input,
// one a line, until `quit` or the end of the input (see README.md).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Session.Start();
        string line;
        while (!Session.Ended && (line = Console.ReadLine()) != null)
        {
            foreach (string output in Session.Execute(line)) Console.WriteLine(output);
        }
        Session.Stop();
        return 0;
    }
}
