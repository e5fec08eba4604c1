// The console device: the host's part and no more. It creates the app's [Application] class,
// calls OnCreate, starts the MainLauncher activity, prints the top activity's screen as text and
// reads `tap <text>`, `back` and `quit`. Intents for another app or the store are printed, not
// opened. Options: --locale (default en) and --installed with the packages on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Util;

namespace Device
{
    public class Phone
    {
        private readonly string locale;
        private readonly string[] installed;

        public Phone(string locale = "en", params string[] installed)
        {
            this.locale = locale;
            this.installed = installed;
        }

        public Activity Top => Activity.Top;

        public void Start()
        {
            var app = Assembly.Load("GeckoFenraVel");
            var type = app.GetTypes().First(o => o.GetCustomAttribute<ApplicationAttribute>() != null);
            Locale.Default = new Locale(locale);
            var application = (Application)Activator.CreateInstance(type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.PackageManager.Installed.AddRange(installed);
            application.OnCreate();
            var launcher = app.GetTypes().First(o => o.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);
            application.StartActivity(new Intent(application, launcher));
            // Queued posts and awaited continuations run only here and after Tap and Back, unlike
            // an Android main thread, which runs them as they arrive.
            MainThread.RunPending();
        }

        public string Screen()
        {
            var label = Top.GetType().GetCustomAttribute<ActivityAttribute>(false).Label;
            var lines = new List<string> { "== " + Top.Resources.Text(label) + " == (status bar " + Top.Window.StatusBarColor + ")" };
            lines.AddRange(Texts(Top.Content));
            var dialog = AlertDialog.Showing;
            if (dialog != null)
            {
                lines.Add("-- " + dialog.Title + " --");
                lines.Add(dialog.Message);
                lines.Add(string.Join("  ", dialog.Buttons.Select(o => "[" + o.Text + "]")));
            }

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Clicks the first visible clickable view that shows this text; an open dialog takes the
        /// tap for its buttons.
        /// </summary>
        public bool Tap(string text)
        {
            var dialog = AlertDialog.Showing;
            var view = dialog == null ? Clickable(Top.Content, text) : null;
            var tapped = dialog != null ? dialog.Click(text) : view?.PerformClick() == true;
            MainThread.RunPending();
            return tapped;
        }

        public void Back()
        {
            if (AlertDialog.Showing != null)
            {
                AlertDialog.Showing = null;
            }
            else
            {
                Top.Finish();
            }

            MainThread.RunPending();
        }

        public static void Main(string[] args)
        {
            var options = Enumerable.Range(0, args.Length / 2).ToDictionary(o => args[2 * o], o => args[2 * o + 1]);
            var phone = new Phone(options.GetValueOrDefault("--locale", "en"), options.GetValueOrDefault("--installed", string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries));
            phone.Start();
            while (phone.Top != null)
            {
                Context.ExternalIntents.ForEach(o => Console.WriteLine("(intent for another app: " + o + ")"));
                Context.ExternalIntents.Clear();
                Console.WriteLine(phone.Screen());
                Console.Write("> ");
                var line = Console.ReadLine()?.Trim();
                if (line == null || line == "quit")
                {
                    return;
                }

                if (line == "back")
                {
                    phone.Back();
                }
                else if (!line.StartsWith("tap ") || !phone.Tap(line.Substring(4).Trim()))
                {
                    Console.WriteLine("(nothing to tap; commands: tap <text>, back, quit)");
                }
            }
        }

        private static IEnumerable<string> Texts(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<string>();
            }

            switch (view)
            {
                case TextView text:
                    return string.IsNullOrEmpty(text.Text) ? Enumerable.Empty<string>() : new[] { text.Text };
                case ImageView image:
                    return image.Drawable == null ? Enumerable.Empty<string>() : new[] { "[" + image.Drawable.Name + "]" };
                case WebView web:
                    var lines = Regex.Replace(web.Content ?? string.Empty, "<[^>]*>", "\n").Split('\n');
                    return lines.Select(o => WebUtility.HtmlDecode(o).Trim()).Where(o => o.Length > 0);
                case RecyclerView list:
                    return list.Children.Select(o => "* " + string.Join(" | ", Texts(o)));
                case ViewGroup group:
                    return group.Children.SelectMany(Texts);
            }

            return Enumerable.Empty<string>();
        }

        private static View Clickable(View view, string text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }

            var inner = (view as ViewGroup)?.Children.Select(o => Clickable(o, text)).FirstOrDefault(o => o != null);
            return inner ?? (view.Clickable && Texts(view).Any(o => string.Equals(o, text, StringComparison.OrdinalIgnoreCase)) ? view : null);
        }
    }
}
