using System.IO;
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Lanrovel.SmartProductInfo.Barcode.Pcl.BarcodeHandler;
using Lanrovel.SmartProductInfo.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// The app's start: Android creates this activity, which hosts the Xamarin.Forms application.
    /// </summary>
    [Activity(Label = "Smart Product Info", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            UserDialogs.Init(this);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());

            // The history file lives in shared storage, so storage is asked for at once; the
            // result arrives in OnRequestPermissionsResult.
            if (CheckSelfPermission(ApplicationPermissions.STORAGEPERMISSION) == Permission.Granted)
            {
                ApplicationPermissions.StoragePermissionStatus = true;
                MigrateHistory();
            }
            else
            {
                RequestPermissions(new[] { ApplicationPermissions.STORAGEPERMISSION }, ApplicationPermissions.REQUEST_STORAGE);
            }
        }

        /// <summary>
        /// Hands the result to Xamarin.Essentials, then stores it and tells the shared code: 1 for
        /// storage, 2 for the camera, whichever request (the app's or Essentials') asked.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            for (var i = 0; i < permissions.Length; i++)
            {
                var granted = grantResults[i] == Permission.Granted;
                if (permissions[i] == ApplicationPermissions.STORAGEPERMISSION)
                {
                    ApplicationPermissions.StoragePermissionStatus = granted;
                    if (granted)
                    {
                        MigrateHistory();
                    }

                    PermissionsHandleUtility.OnPermissionReceived(ApplicationPermissions.REQUEST_STORAGE);
                }
                else if (permissions[i] == ApplicationPermissions.CAMERAPERMISSION)
                {
                    ApplicationPermissions.CameraPermissionStatus = granted;
                    PermissionsHandleUtility.OnPermissionReceived(ApplicationPermissions.REQUEST_CAMERA);
                }
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Once, while "IsDataMigrated" is MigrationNotDone: merges a previous version's history
        /// file from the app's private folder into the history file in shared storage, stores
        /// the status and tells the history list.
        /// </summary>
        private void MigrateHistory()
        {
            if (Preferences.Get("IsDataMigrated", (int)MigrationStatus.MigrationNotDone) != (int)MigrationStatus.MigrationNotDone)
            {
                return;
            }

            var oldFilePath = Path.Combine(FilesDir.AbsolutePath, "SmartProductInfoHistory.xml");
            var status = MigrationStatus.MigrationNotNeeded;
            if (File.Exists(oldFilePath))
            {
                // Records are merged only into a history file with content, so a missing one is
                // written first.
                var historyFilePath = HistoryManager.GetHistoryFileFullPath();
                if (!File.Exists(historyFilePath))
                {
                    HistoryManager.SetHistoryRecords();
                    HistoryManager.Save();
                }

                HistoryManager.MergeFileRecords(oldFilePath, historyFilePath);
                status = MigrationStatus.MigrationCompleted;
            }

            Preferences.Set("IsDataMigrated", (int)status);
            MessagingCenter.Send<object>(Xamarin.Forms.Application.Current, "DISPLAY_SCANRECORDS_AFTER_MIGRATION");
        }
    }
}
