// The start: builds the scene and plays it from commands read one a line from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (StudioApiServer.RunFromArgs(args))
            return;
        SceneBuilder.Build();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Commands.Execute(line))
                break;
    }
}
