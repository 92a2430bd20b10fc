// Starts the game and plays it from typed lines: a button's name taps it, "back" presses the
// back key, an empty line only lets time pass. The screen is printed after each line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Run(0.5);
        Console.Write(Engine.Render());
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line == "back")
            {
                Engine.Back();
            }
            else if (line != "")
            {
                Engine.Click(line);
            }
            Engine.Run(2);
            Console.WriteLine("----");
            Console.Write(Engine.Render());
        }
    }
}
