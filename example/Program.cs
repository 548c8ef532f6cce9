// The example host: starts the game on this machine's stand-ins and reads typed lines until
// `quit` or the end of input. Usage: dotnet run --project example -- [prefs-file]
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pinball-dots-prefs.json"));
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line))
        {
        }
        if (line == null) Host.Execute("quit");
    }
}
