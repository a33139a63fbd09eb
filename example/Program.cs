using System;
using System.Globalization;

/// <summary>
/// Starts the game and reads the player's commands from standard input, one a line:
///   wait S | tap NAME | drag NAME DX DY | show | answer yes|no | pause | resume
/// It quits at the end of its input. SNIPER_DATA names the folder of the device's saved data
/// (default: ./savedata).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Device.RealTime = true;
        Device.Start(Environment.GetEnvironmentVariable("SNIPER_DATA") ?? "savedata");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("(usage: wait S | tap NAME | drag NAME DX DY | show | answer yes|no | pause | resume)");
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Device.Wait(Number(words[1]));
                break;
            case "tap":
                Device.Tap(words[1]);
                break;
            case "drag":
                Device.Drag(words[1], Number(words[2]), Number(words[3]));
                break;
            case "show":
                foreach (string label in Device.Show())
                    Console.WriteLine(label);
                break;
            case "answer":
                if (!Device.Answer(words[1] == "yes"))
                    Console.WriteLine("(no dialog is open)");
                break;
            case "pause":
                Device.Pause();
                break;
            case "resume":
                Device.Resume();
                break;
            default:
                throw new FormatException();
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
