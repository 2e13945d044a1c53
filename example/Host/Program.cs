// The host example: starts the scene named as its argument, then takes one command a line from
// standard input and prints the screen after each (see README.md).
using System;
using UnityEngine;

var host = new Host();
Console.Write(host.Start(args.Length > 0 ? args[0] : "Menu"));
string line;
while (!Player.quit && (line = Console.ReadLine()) != null)
    Console.Write(host.Do(line));
