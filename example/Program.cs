/*
 * Turns each line of standard input into one call on Host. The first word picks the command and
 * the remaining words are parsed into its arguments. A command with too few words, or with a
 * number or name that does not parse, throws. That exception is printed as an error line, so one
 * bad line does not end the run.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It builds the scenes, loads the menu and then reads commands
/// on standard input, one a line, until its end or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        // Host.quit is checked before each read, so a quit set during a command stops the loop
        // before another line is taken.
        for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
        {
            // Empty entries are dropped, so "tap  1 2" with two spaces still gives three words. A
            // blank line gives none and falls to the empty case.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (word.Length > 0 ? word[0] : "")
                {
                    case "": break;
                    case "frames": Host.Frames(int.Parse(word[1])); break;
                    case "screen": Console.Write(Host.Describe()); break;
                    case "tap": Host.Tap(Number(word[1]), Number(word[2])); break;
                    // Takes everything after the command word and the one character following it,
                    // spaces included, so "type My Song" gives "My Song". A bare "type" makes
                    // Substring throw, which is reported as an error.
                    case "type": Host.Type(line.Substring(line.IndexOf("type") + 5)); break;
                    // Key names must match the KeyCode member's case exactly, while touch phases
                    // on the next line are parsed ignoring case.
                    case "key": Host.KeyDown(Enum.Parse<KeyCode>(word[1])); break;
                    case "touch": Host.Touch(Enum.Parse<TouchPhase>(word[1], true), Number(word[2]), Number(word[3])); break;
                    case "stick": Host.Stick(Number(word[1]), Number(word[2])); break;
                    case "controller": Host.Controller(word[1], Number(word[2]), Number(word[3])); break;
                    case "press":
                        // The word after press must be "Name.Method"; without a dot, call[1] is
                        // out of range and an error line is printed. An optional third word is
                        // passed on as the argument, otherwise null.
                        string[] call = word[1].Split('.');
                        Host.Press(call[0], call[1], word.Length > 2 ? word[2] : null);
                        break;
                    default: Console.WriteLine("unknown command: " + word[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" read the same whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
