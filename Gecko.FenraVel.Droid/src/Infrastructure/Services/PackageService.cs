using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Opens companion apps, or their store page when they are not installed. The installed
    /// packages are read once per InitializeCache.
    /// </summary>
    public static class PackageService
    {
        private static List<string> installedPackages = new List<string>();

        public static void InitializeCache(Context context)
        {
            installedPackages = context.PackageManager.GetInstalledPackages(0).Select(o => o.PackageName).ToList();
        }

        public static bool IsInstalled(Context context, string packageName)
        {
            return installedPackages.Contains(packageName);
        }

        public static void OpenApp(Context context, string packageName)
        {
            context.StartActivity(context.PackageManager.GetLaunchIntentForPackage(packageName));
        }

        /// <summary>
        /// The store page carries the referrer with the source of the visit as utm_source.
        /// </summary>
        public static void OpenAppOnMarket(Context context, string packageName, string referrer, string source)
        {
            var parameters = Uri.EscapeDataString(string.Format("utm_source={0}&{1}", source, referrer));
            var uri = Android.Net.Uri.Parse(string.Format("market://details?id={0}&referrer={1}", packageName, parameters));
            context.StartActivity(new Intent(Intent.ActionView, uri));
        }
    }
}
