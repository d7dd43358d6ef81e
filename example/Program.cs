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
    Console.WriteLine(host.Run(line));

    if (Application.quitRequested)
    {
        break;
    }
}
