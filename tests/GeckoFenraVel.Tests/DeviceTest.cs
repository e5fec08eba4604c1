/*
 * Base class for the tests. Its constructor resets the static billing flag and the store fakes, so
 * each test starts like a fresh process with nothing owned, and it routes standard error into Log
 * so tests can check logged reports. Start builds and launches a Phone, and Dispose restores the
 * earlier error writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Gms.Analytics;
using Device;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Plugin.InAppBilling;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GeckoFenraVel.Tests
{
    /// <summary>
    /// Drives the console device in-process; each test begins as a new process would, with an
    /// unpaid store.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        private readonly TextWriter error = Console.Error;
        protected readonly StringWriter Log = new StringWriter();
        protected Phone Phone;

        protected DeviceTest()
        {
            // Static state outlives a test instance, so without this reset an earlier test's
            // billing start-up would carry over.
            SettingsService.IsBillingInitialized = false;
            CrossInAppBilling.Reachable = true;
            CrossInAppBilling.PurchasesGoThrough = false;
            CrossInAppBilling.Owned.Clear();
            Console.SetError(Log);
        }

        protected string Screen => Phone.Screen();

        /// <summary>
        /// Sent and queued hits are merged, so a test need not care whether a hit was dispatched
        /// yet.
        /// </summary>
        protected IEnumerable<IDictionary<string, string>> Hits => GoogleAnalytics.Dispatched.Concat(GoogleAnalytics.Pending);

        protected Phone Start(string locale = "en", params string[] installed)
        {
            Phone = new Phone(locale, installed);
            Phone.Start();
            return Phone;
        }

        protected void Tap(string text) => Assert.True(Phone.Tap(text), "nothing to tap shows " + text + Environment.NewLine + Screen);

        public void Dispose() => Console.SetError(error);
    }
}
