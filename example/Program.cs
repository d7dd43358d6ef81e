// Starts the game screen and reads the player's commands, one a line, printing the screen after each.
using System;
using UnityEngine;

Host host = new Host();
Console.WriteLine(host.PrintScreen());
string line;

while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim() == "")
    {
        continue;
    }

    Console.WriteLine("> " + line);

    try
    {
        Console.WriteLine(host.Run(line));
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        // A command without its numbers runs nothing and shows the commands.
        Console.WriteLine(host.Run("help"));
    }

    if (Application.quitRequested)
    {
        break;
    }
}
