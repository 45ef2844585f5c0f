using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the classroom and runs it at about 30 frames a second, doing the engine's part.
/// Z, X, C: eat keys; Space: the eat button; Enter: the button of the panel on screen;
/// P: pause; R: resume; Q: quit. Prints a status line whenever what a player sees changes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Classroom room = Classroom.Build();
        ConcurrentQueue<char> keys = new ConcurrentQueue<char>();
        Thread reader = new Thread(() =>
        {
            while (true)
            {
                int key = Console.IsInputRedirected ? Console.In.Read() : Console.ReadKey(true).KeyChar;
                if (key < 0)
                    return;
                keys.Enqueue((char)key);
            }
        });
        reader.IsBackground = true;
        reader.Start();

        Console.WriteLine("Z, X, C or Space: eat | Enter: panel button | P: pause | R: resume | Q: quit");
        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        while (true)
        {
            Engine.RunFrame((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            string status = room.Status();
            if (status != shown)
                Console.WriteLine(shown = status);

            Thread.Sleep(33);
            char key;
            while (keys.TryDequeue(out key))
            {
                switch (char.ToLowerInvariant(key))
                {
                    case 'q':
                        return;
                    case 'z':
                        Engine.PressKey(KeyCode.Z);
                        break;
                    case 'x':
                        Engine.PressKey(KeyCode.X);
                        break;
                    case 'c':
                        Engine.PressKey(KeyCode.C);
                        break;
                    case ' ':
                        room.eatButton.onClick.Invoke();
                        break;
                    case '\r':
                    case '\n':
                        UnityEngine.UI.Button panelButton = room.PanelButton();
                        if (panelButton != null)
                            panelButton.onClick.Invoke();
                        break;
                    case 'p':
                        if (room.round.CurrentState == RoundState.InRound)
                            room.round.PauseRound();
                        break;
                    case 'r':
                        if (room.round.CurrentState == RoundState.Paused)
                            room.round.ResumeRound();
                        break;
                }
            }
        }
    }
}
