// Stand-in for Android.App: the application, activities with their lifecycle and stack, fragments
// and alert dialogs, as the console device in stubs/Device drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Analytics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Firebase.AppIndexing;

namespace Android.App
{
    public class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        /// <summary>
        /// Starts a new process: the app's resources and manifest, empty preferences, no activities,
        /// and this thread as the main thread.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            var folder = AppContext.BaseDirectory;
            var manifest = XDocument.Load(Path.Combine(folder, "Properties", "AndroidManifest.xml"));
            AppPackageName = (string)manifest.Root.Attribute("package");
            AppResources = new Resources(GetType().Assembly, Path.Combine(folder, "Resources"));
            AppPackageManager = new Content.PM.PackageManager();
            ExternalIntents.Clear();
            Activity.Stack.Clear();
            AlertDialog.Showing = null;
            PreferenceManager.Default = new SharedPreferences();
            GoogleAnalytics.Pending.Clear();
            GoogleAnalytics.Dispatched.Clear();
            FirebaseUserActions.Started.Clear();
            FirebaseUserActions.Ended.Clear();
            MainThread.Clear();
            SynchronizationContext.SetSynchronizationContext(MainThread.Instance);
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        internal View Content;
        private bool isStarted, isResumed, isDestroyed;

        internal static Activity Top => Stack.LastOrDefault();

        public Intent Intent { get; private set; }
        public FragmentManager FragmentManager => new FragmentManager(this);
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public void SetContentView(int layoutResId)
        {
            Content = LayoutInflater.From(this).Inflate(layoutResId, null, false);
        }

        /// <summary>
        /// Destroys at once and then resumes the activity below. On Android, finishing is
        /// asynchronous, and the activity below resumes before the finished one gets OnStop and
        /// OnDestroy.
        /// </summary>
        public void Finish()
        {
            var wasTop = this == Top;
            Destroy();
            if (wasTop)
            {
                Top?.Resume();
            }
        }

        /// <summary>
        /// Posted like the platform's own; an activity destroyed by then stays destroyed.
        /// </summary>
        public void Recreate()
        {
            MainThread.Post(() =>
            {
                if (!isDestroyed)
                {
                    Destroy();
                    // The new instance goes on top of the stack with a null saved state, whereas
                    // Android rebuilds the activity in place and hands it its saved state.
                    Launch(Intent);
                }
            });
        }

        /// <summary>
        /// Runs synchronously inside StartActivity and always passes a null saved state to
        /// OnCreate; Android starts the activity later on the main thread.
        /// </summary>
        internal static void Launch(Intent intent)
        {
            var previous = Top;
            previous?.Pause();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Stack.Add(activity);
            activity.OnCreate(null);
            activity.Resume();
            previous?.Stop();
        }

        internal void Replace(int containerViewId, Fragment fragment)
        {
            var container = Content.FindViewById<ViewGroup>(containerViewId);
            foreach (var old in Fragments.Where(o => o.ContainerId == containerViewId).ToList())
            {
                if (isStarted)
                {
                    old.OnStop();
                }

                old.OnDestroyView();
                Fragments.Remove(old);
            }

            // Clears every view in the container, not only the views of the replaced fragments as
            // Android does, and creates the new fragment's view at once.
            container.RemoveAllViews();
            fragment.Activity = this;
            fragment.ContainerId = containerViewId;
            fragment.View = fragment.OnCreateView(LayoutInflater.From(this), container, null);
            container.AddView(fragment.View);
            Fragments.Add(fragment);
            if (isStarted)
            {
                fragment.OnStart();
            }
        }

        private void Resume()
        {
            if (!isStarted)
            {
                isStarted = true;
                OnStart();
                Fragments.ToList().ForEach(o => o.OnStart());
            }

            isResumed = true;
            OnResume();
        }

        private void Pause()
        {
            if (isResumed)
            {
                isResumed = false;
                OnPause();
            }
        }

        private void Stop()
        {
            Pause();
            if (isStarted)
            {
                isStarted = false;
                Fragments.ForEach(o => o.OnStop());
                OnStop();
            }
        }

        private void Destroy()
        {
            Stack.Remove(this);
            Stop();
            isDestroyed = true;
            Fragments.ForEach(o => o.OnDestroyView());
            OnDestroy();
        }
    }

    public class Fragment
    {
        internal int ContainerId;

        public Activity Activity { get; internal set; }
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager
    {
        private readonly Activity activity;

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    public class FragmentTransaction
    {
        private readonly Activity activity;
        private readonly List<Action> operations = new List<Action>();

        internal FragmentTransaction(Activity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            operations.Add(() => activity.Replace(containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            // Runs the operations at once and returns 0. Android schedules them on the main thread
            // and returns a negative number unless the transaction was added to the back stack.
            operations.ForEach(o => o());
            return 0;
        }
    }

    public class AlertDialog
    {
        internal static AlertDialog Showing;
        internal string Title, Message;
        internal readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        /// <summary>
        /// Closes the dialog through the button showing this text, if it has one.
        /// </summary>
        internal bool Click(string text)
        {
            var button = Buttons.FirstOrDefault(o => string.Equals(o.Text, text, StringComparison.OrdinalIgnoreCase));
            if (button.Handler == null)
            {
                return false;
            }

            Showing = null;
            button.Handler(this, new DialogClickEventArgs());
            return true;
        }

        public class Builder
        {
            private readonly Context context;
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(int titleId)
            {
                dialog.Title = context.Resources.GetString(titleId);
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                dialog.Message = context.Resources.GetString(messageId);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => AddButton(textId, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => AddButton(textId, handler);

            public AlertDialog Show()
            {
                // A later Show replaces the recorded dialog, while Android keeps both on screen.
                Showing = dialog;
                return dialog;
            }

            private Builder AddButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((context.Resources.GetString(textId), handler));
                return this;
            }
        }
    }
}
