using System;
using UnityEngine;

/// <summary>
/// Starts the main scene and plays it from commands on standard input, one a line:
/// swipe X1 X2 SECONDS, touch X Y SECONDS, tap NAME [N], key KEY SECONDS, wait SECONDS.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Driver driver = new Driver(MainScene.Build(), Console.Out);
        Host.Run(0.5f);
        driver.Print();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (driver.Execute(line))
                driver.Print();
        }
    }
}
