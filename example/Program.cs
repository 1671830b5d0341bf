using System;

// Reads "NAME VALUE" or "NAME" (a click) a line, and shows the screen after each
var scene = new Scene();
Console.WriteLine(scene.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    // A bad line prints its exception and the loop goes on.
    try
    {
        scene.Send(line);
    }
    catch (Exception e)
    {
        Console.WriteLine($"{e.GetType().Name}: {e.Message}");
    }
    Console.WriteLine(scene.Screen());
}
