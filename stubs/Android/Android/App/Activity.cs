// Stand-in for Mono.Android's Android.App: the activity with its lifecycle, back button and
// permission requests, the [Activity] attribute and the application context.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// The running activity stands for the application context.
        /// </summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }

        public Views.View CurrentFocus => null;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Context = this;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Without an override, back closes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// Granted only when the user allowed it on this device.
        /// </summary>
        public Permission CheckSelfPermission(string permission)
        {
            return Phone.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>
        /// Shows the system's permission request; the user's answer comes back through
        /// OnRequestPermissionsResult.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Phone.RequestPermissions(this, permissions, requestCode);
        }

        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }

            IsFinishing = true;
            OnPause();
            OnStop();
            OnDestroy();
            Phone.Closed();
        }

        public void FinishAffinity()
        {
            Finish();
        }

        internal void Create(Bundle bundle) => OnCreate(bundle);

        internal void Start() => OnStart();

        internal void Restart() => OnRestart();

        internal void Resume() => OnResume();

        internal void Pause() => OnPause();

        internal void Stop() => OnStop();
    }
}
