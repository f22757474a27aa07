// The start: `dotnet run --project host [-- --play] [--seconds N]`. Boots the game (Boot.cs) and runs the player
// loop, printing the log, until MainMenuScene is loaded with GameStatus MainMenu. Without --play it stops where the
// intro waits for the user; with --play it agrees to each consent popup through the popup's button (onClick).
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool play = Array.IndexOf(args, "--play") >= 0;
            float seconds = 60f;
            int i = Array.IndexOf(args, "--seconds");
            if (i >= 0 && (i + 1 >= args.Length || !float.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            {
                Console.Error.WriteLine("usage: Host [--play] [--seconds N]");
                return 2;
            }

            Boot.Start();
            Console.WriteLine("[host] " + Boot.FirstScene + " loaded (it opens IntroScene, which loads the kernel scene)");

            float waitingSince = -1f;
            for (float t = 0; t < seconds; t += Boot.FrameTime)
            {
                Engine.Tick(Boot.FrameTime);
                if (Boot.IsMainMenuReached())
                {
                    Console.WriteLine("[host] MainMenuScene loaded, GameStatus = MainMenu (" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s)");
                    return 0;
                }
                var button = Boot.OpenConsentButton();
                if (button == null) { waitingSince = -1f; continue; }
                var popup = button.transform.parent.parent.name;
                if (!play)
                {
                    Console.WriteLine("[host] the intro waits for the user: " + popup + " is open (run with --play to agree)");
                    return 0;
                }
                if (waitingSince < 0f) waitingSince = Time.time;
                if (Time.time - waitingSince < 0.5f) continue;   // let the popup show for a moment, as a user would
                Console.WriteLine("[host] user taps " + popup + "/" + button.name);
                UnityEngine.EventSystems.UserInput.Tap(button.gameObject);
                waitingSince = -1f;
            }
            Console.WriteLine("[host] stopped after " + seconds.ToString(CultureInfo.InvariantCulture) + " s without reaching the main menu");
            return 1;
        }
    }
}
