// Stand-in for Android.OS, Android.Runtime, Android.Util, Android.Preferences, Android.Net and
// Java.Util: bundles, the SDK version, one main thread that runs posted work and awaited
// continuations, the log on standard error, default shared preferences and locales.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key) => values.GetValueOrDefault(key);

        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always M here, while on Android SdkInt is the running device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.M;
        }
    }

    /// <summary>
    /// The app's main thread: work posted here runs in order when the device lets it.
    /// </summary>
    internal class MainThread : SynchronizationContext
    {
        internal static readonly MainThread Instance = new MainThread();
        private static readonly Queue<Action> Queue = new Queue<Action>();

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        internal static void Post(Action action)
        {
            lock (Queue)
            {
                Queue.Enqueue(action);
            }
        }

        internal static void Clear()
        {
            lock (Queue)
            {
                Queue.Clear();
            }
        }

        internal static void RunPending()
        {
            while (true)
            {
                Action next;
                lock (Queue)
                {
                    if (Queue.Count == 0)
                    {
                        return;
                    }

                    next = Queue.Dequeue();
                }

                next();
            }
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public class DisplayMetrics
    {
    }

    public static class Log
    {
        /// <summary>
        /// Writes to standard error and always returns 0, unlike Android's Log, which writes to the
        /// system log and returns the number of bytes written.
        /// </summary>
        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine("E/" + tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        internal static ISharedPreferences Default;

        /// <summary>
        /// Ignores the context and returns Default, which is null until something sets it, unlike
        /// Android, which returns the app's default preferences.
        /// </summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Default;
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Java.Util
{
    public class Locale
    {
        public Locale(string language)
        {
            Language = language;
        }

        public static Locale Default { get; set; } = new Locale("en");

        public string Language { get; }
    }
}
