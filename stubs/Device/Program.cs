// Stand-in for the phone's launcher and touch screen: starts the app's main activity as Android
// does, then reads the user's commands from standard input and prints the screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using StandIn;

namespace Device
{
    public static class Program
    {
        /// <summary>
        /// Options: --data DIR (the device's storage, default device-data), --12h (12-hour time).
        /// </summary>
        public static int Main(string[] args)
        {
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    Phone.DataFolder = args[++i];
                }
                else if (args[i] == "--12h")
                {
                    Phone.Is24Hour = false;
                }
            }

            // The device's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Console.OutputEncoding = System.Text.Encoding.UTF8;

            var app = Assembly.Load("Lanrovel.SmartProductInfo.Droid");
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Phone.Launch(launcher);
            var touch = new TouchScreen();
            touch.Show();

            string line;
            while (!Phone.IsClosed && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }

                if (line.Length > 0)
                {
                    touch.Run(line);
                    touch.Show();
                }
            }

            return 0;
        }
    }
}
