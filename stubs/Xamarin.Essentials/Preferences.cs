// Stand-in for Xamarin.Essentials' Preferences (Android): values kept in a file in the app's
// private folder, as Android keeps shared preferences.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static string FilePath => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "preferences.txt");

        public static int Get(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void Set(string key, int value)
        {
            var values = Read();
            values[key] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(FilePath, values.Select(v => v.Key + "=" + v.Value));
        }

        /// <summary>
        /// One key=value per line.
        /// </summary>
        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }
    }
}
