// Plays the game from its first level; each line of standard input is `SECONDS [INPUT...]`.
using System;
using UnityEngine;

Host.Register();
Engine.Load("LoadTitleScreen");
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	Host.Run(Host.Number(words[0]), words[1..]);
	Console.Write(Host.Printout());
}
