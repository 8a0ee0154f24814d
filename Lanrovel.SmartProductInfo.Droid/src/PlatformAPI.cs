using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.Media;
using Android.Views.InputMethods;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(Lanrovel.SmartProductInfo.Droid.PlatformAPI))]

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// The app's platform calls on Android, through the current activity.
    /// </summary>
    public class PlatformAPI : IPlatformAPI
    {
        /// <summary>
        /// The manifest's android:versionName.
        /// </summary>
        public string AppVersionName
        {
            get
            {
                var context = Android.App.Application.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            }
        }

        /// <summary>
        /// In Xamarin.Forms units (dp), from the system's status_bar_height.
        /// </summary>
        public int StatusBarHeight
        {
            get
            {
                var resources = Android.App.Application.Context.Resources;
                var id = resources.GetIdentifier("status_bar_height", "dimen", "android");
                return id > 0 ? (int)(resources.GetDimensionPixelSize(id) / resources.DisplayMetrics.Density) : 0;
            }
        }

        /// <summary>
        /// Set by SetFlag while the app hands over to an external app; nothing reads it yet.
        /// </summary>
        public static bool IsHandingOverToExternalApp { get; private set; }

        public string GetAPILevel()
        {
            return ((int)Android.OS.Build.VERSION.SdkInt).ToString(CultureInfo.InvariantCulture);
        }

        public void Close()
        {
            Platform.CurrentActivity.FinishAffinity();
        }

        public void HideKeyboard()
        {
            var activity = Platform.CurrentActivity;
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus?.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// The device locale's short date, e.g. 3/14/2024 for en-US.
        /// </summary>
        public string ConvertToDeviceShortDateFormat(DateTime inputDateTime)
        {
            return inputDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 24-hour (14:05) or 12-hour (2:05 PM) time, as the device is set.
        /// </summary>
        public string ConvertToDeviceTimeFormat(DateTime inputDateTime)
        {
            var is24Hour = Android.Text.Format.DateFormat.Is24HourFormat(Android.App.Application.Context);
            return inputDateTime.ToString(is24Hour ? "HH:mm" : "h:mm tt", CultureInfo.CurrentCulture);
        }

        public bool PlayBeep()
        {
            var toneGenerator = new ToneGenerator(Stream.Notification, 100);
            var started = toneGenerator.StartTone(Tone.PropBeep);
            Task.Delay(200).ContinueWith(t => toneGenerator.Release());
            return started;
        }

        public void SetFlag()
        {
            IsHandingOverToExternalApp = true;
        }
    }
}
