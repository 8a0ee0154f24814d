// Part of the stand-in device: the phone itself. Starts the activity as Android does, passes on
// its lifecycle, the back button and the user's answers to permission requests, keeps the
// device's folders and granted permissions, and prints the device's side effects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;

namespace StandIn
{
    public static class Phone
    {
        public const float Density = 3;

        private static readonly object ReportLock = new object();

        private static readonly List<PermissionRequest> Requests = new List<PermissionRequest>();

        /// <summary>
        /// The device's storage: the folders "private" (the app's) and "shared".
        /// </summary>
        public static string DataFolder { get; set; } = "device-data";

        public static bool Is24Hour { get; set; } = true;

        public static Navigation Navigation { get; } = new Navigation();

        public static Activity Activity { get; private set; }

        /// <summary>
        /// True once the app has closed or crashed.
        /// </summary>
        public static bool IsClosed { get; private set; }

        /// <summary>
        /// The permission request on screen, if any.
        /// </summary>
        public static PermissionRequest PermissionRequest
        {
            get
            {
                lock (Requests)
                {
                    return Requests.FirstOrDefault();
                }
            }
        }

        private static string PermissionsFile => Path.Combine(DataFolder, "granted-permissions.txt");

        public static void Report(string text)
        {
            lock (ReportLock)
            {
                Console.WriteLine("[device] " + text);
            }
        }

        /// <summary>
        /// Starts the app's main activity on the main thread: ctor, OnCreate, OnStart, OnResume.
        /// </summary>
        public static void Launch(Type activityType)
        {
            Directory.CreateDirectory(DataFolder);
            MainThread.Start();
            MainThread.Invoke(() =>
            {
                Activity = (Activity)Activator.CreateInstance(activityType);
                Activity.Create(null);
                Activity.Start();
                Activity.Resume();
            });
        }

        /// <summary>
        /// The home button: the activity pauses and stops.
        /// </summary>
        public static void Sleep()
        {
            MainThread.Invoke(() =>
            {
                Activity.Pause();
                Activity.Stop();
            });
        }

        /// <summary>
        /// Back to the app: the activity restarts, starts and resumes.
        /// </summary>
        public static void Resume()
        {
            MainThread.Invoke(() =>
            {
                Activity.Restart();
                Activity.Start();
                Activity.Resume();
            });
        }

        /// <summary>
        /// The back button; on an open permission request it denies it.
        /// </summary>
        public static void Back()
        {
            if (PermissionRequest != null)
            {
                AnswerPermission(false);
                return;
            }

            MainThread.Invoke(() => Activity.OnBackPressed());
        }

        public static bool IsGranted(string permission)
        {
            return File.Exists(PermissionsFile) && File.ReadAllLines(PermissionsFile).Contains(permission);
        }

        /// <summary>
        /// Answers the permission request on screen; the activity hears it on the main thread.
        /// </summary>
        public static void AnswerPermission(bool allow)
        {
            var request = PermissionRequest;
            if (request == null)
            {
                return;
            }

            lock (Requests)
            {
                Requests.Remove(request);
            }

            if (allow)
            {
                File.AppendAllLines(PermissionsFile, request.Permissions.Where(p => !IsGranted(p)));
            }

            var results = request.Permissions.Select(p => allow ? Permission.Granted : Permission.Denied).ToArray();
            MainThread.Invoke(() => request.Activity.OnRequestPermissionsResult(request.RequestCode, request.Permissions, results));
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            lock (Requests)
            {
                if (!Requests.Any(r => r.RequestCode == requestCode && r.Permissions.SequenceEqual(permissions)))
                {
                    Requests.Add(new PermissionRequest(activity, permissions, requestCode));
                }
            }
        }

        internal static void Closed()
        {
            IsClosed = true;
            Report("app closed");
        }

        internal static void Crash(Exception ex)
        {
            IsClosed = true;
            Console.Error.WriteLine(ex);
            Report("app crashed: " + ex.GetType().Name + ": " + ex.Message);
        }
    }

    public sealed class PermissionRequest
    {
        internal PermissionRequest(Activity activity, string[] permissions, int requestCode)
        {
            Activity = activity;
            Permissions = permissions;
            RequestCode = requestCode;
        }

        public Activity Activity { get; }

        public string[] Permissions { get; }

        public int RequestCode { get; }
    }
}
