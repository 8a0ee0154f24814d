namespace Lanrovel.SmartProductInfo
{
    using System;
    using Acr.UserDialogs;
    using Xamarin.Forms;

    public enum MigrationStatus
    {
        MigrationNotNeeded,
        MigrationCompleted,
        MigrationNotDone
    }

    /// <summary>
    /// Implemented per platform so shared code can reach the status bar, keyboard, beep and device
    /// date and time formatting through one contract.
    /// </summary>
    public interface IPlatformAPI
    {
        string AppVersionName { get; }

        /// <summary>
        /// Gets the height of the Status Bar
        /// </summary>
        int StatusBarHeight { get; }

        /// <summary>
        /// Get the API Level of the Device
        /// </summary>
        /// <returns></returns>
        string GetAPILevel();

        /// <summary>
        /// Closes the Activity/ViewController
        /// </summary>
        void Close();

        void HideKeyboard();

        string ConvertToDeviceShortDateFormat(DateTime inputDateTime);

        string ConvertToDeviceTimeFormat(DateTime inputDateTime);

        /// <summary>
        /// Play the default beep sound
        /// </summary>
        bool PlayBeep();

        void SetFlag();
    }
}
