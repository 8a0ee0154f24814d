// Part of the stand-in device: Xamarin.Forms' headless platform services on Android, the screen's
// metrics and the system resources.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn
{
    internal sealed class PlatformServices : IPlatformServices
    {
        private readonly Lazy<Assembly[]> assemblies;

        public PlatformServices()
        {
            assemblies = new Lazy<Assembly[]>(() =>
            {
                foreach (var file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    var name = Path.GetFileNameWithoutExtension(file);
                    try
                    {
                        if (!name.StartsWith("System", StringComparison.Ordinal) && !name.StartsWith("Microsoft", StringComparison.Ordinal))
                        {
                            Assembly.Load(name);
                        }
                    }
                    catch (Exception ex) when (ex is FileNotFoundException || ex is FileLoadException || ex is BadImageFormatException)
                    {
                        // Not a managed assembly the running program knows, e.g. a test runner's.
                    }
                }

                return AppDomain.CurrentDomain.GetAssemblies();
            });
        }

        public bool IsInvokeRequired => !MainThread.IsCurrent;

        /// <summary>
        /// Always Light here, unlike Xamarin.Forms on Android, which follows the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        public Ticker CreateTicker() => new MainThreadTicker();

        /// <summary>
        /// The assemblies installed with the app (the APK's), so their attributes can be scanned.
        /// </summary>
        public Assembly[] GetAssemblies() => assemblies.Value;

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Android's sizes in dp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Caption:
                    return 12;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Fails at once here, unlike Xamarin.Forms, which downloads the stream over HTTP.
            return Task.FromException<Stream>(new NotSupportedException("The device has no network."));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Only printed here, unlike Xamarin.Forms on Android, which starts a view intent for the
        /// URI.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Report("opened " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainThread.StartTimer(interval, callback);

        public void QuitApplication() => Phone.Activity?.Finish();

        /// <summary>
        /// A native view's size estimated from its text: 0.55 em per character, 1.4 em per line.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Estimated from text here, unlike Xamarin.Forms, which measures the element's native
            // view; a 14-size label "Hello" at width 360 gives 46 characters per line, one line,
            // width ceil(5 × 7.7) = 39 and height ceil(14 × 1.4) = 20.
            switch (view)
            {
                case Label label:
                    return TextSize(label.Text ?? label.FormattedText?.ToString(), label.FontSize, widthConstraint, 0, 0);
                case Button button:
                    return TextSize(button.Text, button.FontSize, widthConstraint, 32, 48);
                case Entry entry:
                    var entrySize = TextSize(entry.Text ?? entry.Placeholder, entry.FontSize, widthConstraint, 16, 48);
                    return new SizeRequest(new Size(Math.Max(entrySize.Request.Width, Math.Min(200, widthConstraint)), 48));
                case ListView _:
                    return new SizeRequest(new Size(Math.Min(widthConstraint, Screen.Width), Math.Min(heightConstraint, Screen.Height)), new Size(40, 40));
                case Image _:
                    return new SizeRequest(new Size(24, 24));
                default:
                    return new SizeRequest(new Size(32, 32));
            }
        }

        private static SizeRequest TextSize(string text, double fontSize, double widthConstraint, double padding, double minHeight)
        {
            var charWidth = fontSize * 0.55;
            var perLine = Math.Max(1, (int)((widthConstraint - padding) / charWidth));
            var lines = 0;
            var longest = 0;
            foreach (var line in (text ?? string.Empty).Split('\n'))
            {
                lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
                longest = Math.Max(longest, Math.Min(line.Length, perLine));
            }

            var size = new Size(Math.Ceiling(longest * charWidth) + padding, Math.Max(minHeight, Math.Ceiling(lines * fontSize * 1.4)));
            return new SizeRequest(size, new Size(Math.Min(size.Width, charWidth + padding), size.Height));
        }

        /// <summary>
        /// Animation frames every 16 ms on the main thread.
        /// </summary>
        private sealed class MainThreadTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer()
            {
                // A 16 ms thread timer here, unlike Xamarin.Forms on Android, which takes its
                // frames from the system's animator.
                timer = new Timer(_ => MainThread.Post(() => SendSignals(-1)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    /// <summary>
    /// A 360 x 640 dp portrait screen at density 3.
    /// </summary>
    internal sealed class ScreenInfo : DeviceInfo
    {
        public ScreenInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(Screen.Width * Phone.Density, Screen.Height * Phone.Density);

        public override Size ScaledScreenSize => new Size(Screen.Width, Screen.Height);

        public override double ScalingFactor => Phone.Density;
    }

    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here; Xamarin.Forms on Android fills it with its device styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
