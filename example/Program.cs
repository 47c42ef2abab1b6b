// Starts the game at its start screen and reads typed commands until the input ends.
using System;

Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
    Host.Command(line);
