// The host's start: `dotnet run --project host` plays the game from typed commands, one a line,
// printing the screen after each (see README.md).
using System;
using Host;

Game.Boot();
Console.Write(Game.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        Console.Write(Game.Run(line));
    }
    catch (Exception e) when (e is not OutOfMemoryException)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
