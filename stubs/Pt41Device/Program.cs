// Stands in for the PT41 controller: starts the controller stand-in from the command line.
using System;
using System.Linq;
using System.Threading;

namespace Pt41Device
{
    public static class Program
    {
        // Usage: Pt41Device PORT [--verbose] [--networks SSID:CODING:PASSWORD,...] [--converter-type KIND]
        // KIND: the converter's kind as its constant 11 reports it (2 USB Wi-Fi, 3 Wi-Fi over access point; default 0).
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 5000;
            var controller = new Controller { Verbose = args.Contains("--verbose") };
            foreach (var network in (args.SkipWhile(a => a != "--networks").Skip(1).FirstOrDefault() ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                controller.Memory.Converter.AddNetwork(network);
            }
            controller.Memory.Converter.Constants[11][0] = byte.Parse(args.SkipWhile(a => a != "--converter-type").Skip(1).FirstOrDefault() ?? "0");
            controller.Start(port);
            Console.WriteLine("listening on 127.0.0.1:" + controller.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
