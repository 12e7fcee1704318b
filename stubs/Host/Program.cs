// The start example: runs the app headless in real time, prints the screen's texts whenever they
// change and takes "tap <text>" and "type <text>" lines on standard input (rules: AppRunner).
//   Host [--desktop] [--usb-port N] [--open-file PATH] [--save-folder DIR]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            AppRunner.FileDialogs.FileToOpen = Option("--open-file");
            AppRunner.FileDialogs.SaveFolder = Option("--save-folder") ?? AppRunner.FileDialogs.SaveFolder;

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }) { IsBackground = true }.Start();

            AppRunner.Start(args.Contains("--desktop"), int.Parse(Option("--usb-port") ?? "0"));
            var clock = Stopwatch.StartNew();
            var last = TimeSpan.Zero;
            List<string> shown = null;
            string command = null;
            var commandSince = TimeSpan.Zero;
            while (true)
            {
                var now = clock.Elapsed;
                AppRunner.AdvanceTimers(now - last);
                last = now;
                if (command == null && lines.TryTake(out command))
                {
                    commandSince = now;
                }
                var texts = AppRunner.VisibleTexts();
                if (shown == null || !texts.SequenceEqual(shown))
                {
                    Console.WriteLine("--- screen");
                    texts.ForEach(Console.WriteLine);
                    shown = texts;
                }
                // A command whose element is not on the screen yet is tried again for 10 s, so a
                // script can send its lines at once.
                if (command != null)
                {
                    if (Run(command))
                    {
                        command = null;
                    }
                    else if (now - commandSince > TimeSpan.FromSeconds(10))
                    {
                        Console.WriteLine("? nothing on the screen for: " + command);
                        command = null;
                    }
                }
                Thread.Sleep(50);
            }
        }

        private static bool Run(string command)
        {
            if (command.StartsWith("tap "))
            {
                return AppRunner.Tap(command.Substring(4));
            }
            if (command.StartsWith("type "))
            {
                return AppRunner.Type(command.Substring(5));
            }
            Console.WriteLine("? use: tap <text> | type <text>");
            return true;
        }
    }
}
