// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res: contexts, intents,
// default shared preferences, installed packages, and the app's resources read by name and type
// through its Resource class and Resources/ folder, in the locale of the current configuration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.Util;

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>
        /// Intents for another app or the store: the device prints them instead of opening them.
        /// </summary>
        internal static readonly List<Intent> ExternalIntents = new List<Intent>();
        internal static Resources AppResources;
        internal static string AppPackageName;
        internal static PackageManager AppPackageManager;

        public Resources Resources => AppResources;
        public string PackageName => AppPackageName;
        public PackageManager PackageManager => AppPackageManager;
        public Resources.Theme Theme { get; } = new Resources.Theme();

        public void StartActivity(Intent intent)
        {
            // Intents without a component are only recorded, never resolved, so no
            // ActivityNotFoundException can arise here as it can on Android when nothing handles
            // the intent.
            if (intent.Component == null)
            {
                ExternalIntents.Add(intent);
                return;
            }

            Activity.Launch(intent);
        }
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        internal readonly Type Component;

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Net.Uri Data { get; }
        public string Package { get; set; }
        public Bundle Extras { get; } = new Bundle();

        public Intent PutExtra(string name, string value)
        {
            Extras.PutString(name, value);
            return this;
        }

        public override string ToString() => Action + " " + (Data?.ToString() ?? Package);
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    internal class SharedPreferences : ISharedPreferences
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            // Listeners are held strongly here; Android keeps only weak references to them.
            listeners.Add(listener);
        }

        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            listeners.Remove(listener);
        }

        private T Get<T>(string key, T defValue) => values.TryGetValue(key, out var value) ? (T)value : defValue;

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences preferences;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            /// <summary>
            /// Listeners hear of a key only when its value really changes.
            /// </summary>
            public void Apply()
            {
                foreach (var change in changes)
                {
                    if (Equals(preferences.values.GetValueOrDefault(change.Key), change.Value))
                    {
                        continue;
                    }

                    // Putting null over a stored string keeps a null value, so GetString then
                    // gives null rather than its default; Android removes the key instead.
                    preferences.values[change.Key] = change.Value;
                    preferences.listeners.ToList().ForEach(o => o.OnSharedPreferenceChanged(preferences, change.Key));
                }
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo
    {
        public string PackageName { get; internal set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// The packages installed on the device, as its options name them.
        /// </summary>
        internal readonly List<string> Installed = new List<string>();

        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => Installed.Select(o => new PackageInfo { PackageName = o }).ToList();

        public Intent GetLaunchIntentForPackage(string packageName) => Installed.Contains(packageName) ? new Intent(Intent.ActionMain) { Package = packageName } : null;
    }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        public Locale Locale { get; set; }
    }

    public class Resources
    {
        private readonly Type designer;
        private readonly string folder;

        internal Resources(Assembly app, string folder)
        {
            designer = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            this.folder = folder;
        }

        public Configuration Configuration { get; private set; } = new Configuration { Locale = Locale.Default };
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            Configuration = config;
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Needs defType and a plain name; Android also accepts a qualified package:type/entry
            // name.
            var field = Group(defType)?.GetField(name ?? string.Empty);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        public Stream OpenRawResource(int id) => new MemoryStream(File.ReadAllBytes(Find("raw", id)));

        public string GetString(int id) => Value("strings.xml", "string", id);

        /// <summary>
        /// Pads the missing alpha with F, so #FF0000 becomes FFFF0000, which is opaque red. Android
        /// also accepts #RGB and #ARGB, and this padding does not expand them.
        /// </summary>
        public Color GetColor(int id) => new Color(Convert.ToUInt32(Value("colors.xml", "color", id).Substring(1).PadLeft(8, 'F'), 16));

        public Color GetColor(int id, Theme theme) => GetColor(id);

        public Drawable GetDrawable(int id) => new Drawable { Name = Name("drawable", id) };

        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        /// <summary>
        /// "@string/name" gives that string; any other text is shown as it is.
        /// </summary>
        internal string Text(string value) => value.StartsWith("@string/") ? GetString(GetIdentifier(value.Substring(8), "string", null)) : value;

        /// <summary>
        /// The file of a resource, from the folder of the current language first, then the default.
        /// </summary>
        internal string Find(string type, int id)
        {
            var name = Name(type, id);
            return Folders(type).SelectMany(o => Directory.GetFiles(o, name + ".*")).FirstOrDefault()
                ?? throw new FileNotFoundException("No " + type + " resource " + name);
        }

        private string Value(string file, string type, int id)
        {
            var name = Name(type, id);
            return Folders("values").Select(o => Path.Combine(o, file)).Where(File.Exists)
                .Select(o => XDocument.Load(o).Root.Elements().FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value)
                .FirstOrDefault(o => o != null) ?? throw new FileNotFoundException("No " + type + " resource " + name);
        }

        private IEnumerable<string> Folders(string type)
        {
            // Only the language qualifier is tried: with locale pl, values-pl comes before values.
            // Android also matches region, density and other qualifiers.
            var names = new[] { type.ToLower() + "-" + Configuration.Locale.Language, type.ToLower() };
            return names.Select(o => Path.Combine(folder, o)).Where(Directory.Exists);
        }

        private string Name(string type, int id)
        {
            // An unknown id throws InvalidOperationException here, and a missing file or value
            // throws FileNotFoundException, where Android throws Resources.NotFoundException.
            return Group(type).GetFields().First(o => (int)o.GetValue(null) == id).Name;
        }

        private Type Group(string type) => designer.GetNestedType(char.ToUpper(type[0]) + type.Substring(1));

        public class Theme
        {
        }
    }
}
