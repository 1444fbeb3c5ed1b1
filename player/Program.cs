using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the scene, runs frames back to back, and takes typed commands for the
/// buttons and keys, one a frame at a person's pace, printing the screen 0.5 s after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene(MainScene.Build);
        var input = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = System.Console.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, nextCommand = 0.5, printAt = 0.5;
        while (!Application.quitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (printAt > 0 && now >= printAt)
            {
                System.Console.WriteLine(Player.Screen());
                printAt = 0;
            }
            else if (printAt == 0 && input.IsCompleted) break;
            KeyCode[] keys = new KeyCode[0];
            if (now >= nextCommand && input.TryTake(out string command))
            {
                keys = Player.Run(command);
                nextCommand = printAt = now + 0.5;
            }
            PlayerLoop.RunFrame((float)(now - last), keys);
            last = now;
            Thread.Sleep(1);
        }
    }
}
