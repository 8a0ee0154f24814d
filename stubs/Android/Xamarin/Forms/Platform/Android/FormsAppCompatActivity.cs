// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: shows the application's
// pages and passes the activity's lifecycle and back button on to Xamarin.Forms.
using Android.App;
using StandIn;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private Application application;

        private bool wasStopped;

        protected void LoadApplication(Application app)
        {
            application = app;
            Phone.Navigation.Show(app);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            if (wasStopped)
            {
                wasStopped = false;
                application?.SendResume();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            wasStopped = true;
            application?.SendSleep();
        }

        /// <summary>
        /// Xamarin.Forms handles back first: the topmost page, else closing a modal page; only
        /// when neither does the activity close.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!Phone.Navigation.HandleBack())
            {
                base.OnBackPressed();
            }
        }
    }
}
