// DM's Handtools on the console: one command a line, each runs one frame and prints the screen (see Driver).
using System;
using UnityEngine;

Scenes.Boot();
Console.Write(Driver.Screen());
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
    Console.Write(Driver.Run(line));
Engine.End();
