// Example host program: starts the game at its main menu and plays it from typed lines (see the
// README). The screen goes to standard output, the game's Debug.Log lines to standard error.
using System;
using UnityEngine;

var host = new Host();
Console.Write(host.Show());
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.Write(host.Do(line));
}
