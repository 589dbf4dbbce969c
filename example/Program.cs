// The start: reads one line a frame from standard input (a button's method name, found, lost,
// drag DX, or an empty line) and prints the scene's state after each.
using System;

Scene scene = new Scene();
Console.WriteLine(scene.State());
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(scene.Run(line));
