// Part of the stand-in device: the installed app's AndroidManifest.xml, which the app's build
// copies next to its assemblies as an APK carries it.
using System;
using System.IO;
using System.Xml.Linq;

namespace StandIn
{
    public static class Manifest
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private static readonly Lazy<XElement> Root = new Lazy<XElement>(() =>
            XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root);

        public static string PackageName => (string)Root.Value.Attribute("package");

        public static string VersionName => (string)Root.Value.Attribute(AndroidNs + "versionName");
    }
}
