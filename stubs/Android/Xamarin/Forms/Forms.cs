// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: headless platform services on the
// device's main thread, the screen's metrics, the system resources and the registered renderers
// and dependencies of the app's assemblies.
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}
