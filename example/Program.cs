// The example host: starts the game on scene 0 and plays one command a line from standard input.
using UnityEngine;

Host.Start(Console.WriteLine);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Host.Exec(line);
}
