using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Each test runs its own device; one at a time, so that each device's app settles as on a phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// Starts the app on the stand-in device in a process of its own, as each start on a phone
    /// is, and types the user's commands; every answer is the screen printed after the command.
    /// </summary>
    public sealed class DeviceSession : IDisposable
    {
        private readonly Process process;

        public DeviceSession(string dataFolder = null)
        {
            DataFolder = dataFolder ?? NewDataFolder();
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Device.dll"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(DataFolder);
            process = Process.Start(start);
            Screen = ReadScreen();
        }

        public string DataFolder { get; }

        /// <summary>
        /// The side-effect lines and the screen printed after the last command.
        /// </summary>
        public string Screen { get; private set; }

        public string PrivateFile(string name) => Path.Combine(DataFolder, "private", name);

        public string SharedFile(string name) => Path.Combine(DataFolder, "shared", name);

        /// <summary>
        /// An empty storage folder for a new device.
        /// </summary>
        public static string NewDataFolder() => Directory.CreateTempSubdirectory("device-").FullName;

        /// <summary>
        /// A start with explanations on: storage allowed, explanations closed, camera allowed
        /// where they are asked for.
        /// </summary>
        public static DeviceSession StartOnScanner(string dataFolder = null)
        {
            var device = new DeviceSession(dataFolder);
            device.Send("allow");
            device.Send("tap Start");
            device.Send("allow");
            return device;
        }

        public string Send(string command)
        {
            process.StandardInput.WriteLine(command);
            return Screen = ReadScreen();
        }

        /// <summary>
        /// Waits out the app's own guard against double taps.
        /// </summary>
        public void WaitTapGuard()
        {
            Thread.Sleep(1600);
        }

        private string ReadScreen()
        {
            var text = new StringBuilder();
            var reading = Task.Run(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null && line != "[end]")
                {
                    text.AppendLine(line);
                }
            });
            if (!reading.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The device printed no screen:" + Environment.NewLine + text);
            }

            return text.ToString();
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(10000))
                {
                    process.Kill();
                }
            }
            catch (IOException)
            {
                // The app closed itself.
            }

            process.Dispose();
        }
    }
}
