// The start: `dotnet run --project example` as in the Unity editor, `-- android` as on a phone.
// Reads commands from standard input and prints the screen after each; the end of input quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        bool android = args.Length > 0 && args[0] == "android";
        if (android) Directory.CreateDirectory("device");

        Host host = Host.Start(android);
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            host.Command(line);
            Console.Write(Host.Screen());
        }
        Engine.Quit();
    }
}
