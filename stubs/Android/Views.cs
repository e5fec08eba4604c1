// Stand-in for Android.Views, Android.Widget, Android.Webkit, Android.Graphics and the support
// library's DrawerLayout, RecyclerView and CardView: a view tree inflated from the app's layout
// files, clicks, visibility, and a web view that keeps its content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = int.MinValue
    }

    public class View
    {
        private EventHandler click;

        public View(Context context, IAttributeSet attrs = null) { }

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove
            {
                click -= value;
            }
        }

        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Clickable { get; private set; }
        public Animation Animation { get; private set; }

        public void StartAnimation(Animation animation)
        {
            // Only records the animation; unlike Android, nothing is run or drawn.
            Animation = animation;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        public bool PerformClick()
        {
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs) { }

        public void AddView(View child) => Children.Add(child);

        public void RemoveAllViews() => Children.Clear();

        internal override View Find(int id) => base.Find(id) ?? Children.Select(o => o.Find(id)).FirstOrDefault(o => o != null);
    }

    public class LayoutInflater
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        private readonly Context context;

        private LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // Unlike Android, whose Inflate returns root when it attaches to it and otherwise uses
            // root for layout parameters, this returns the inflated view either way and uses root
            // only to attach.
            var view = Create(XDocument.Load(context.Resources.Find("layout", resource)).Root);
            if (attachToRoot)
            {
                root.AddView(view);
            }

            return view;
        }

        /// <summary>
        /// Framework views by their short names, support-library views by their Java names and the
        /// app's own views by their full names.
        /// </summary>
        private View Create(XElement element)
        {
            var name = element.Name.LocalName;
            var names = name.Contains('.')
                ? new[] { name, string.Join(".", name.Split('.').Select(o => char.ToUpper(o[0]) + o.Substring(1))) }
                : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
            // Only the id, text and visibility attributes and the child elements are read; Android
            // applies every attribute in the layout.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(o => names.Select(o.GetType)).First(o => o != null);
            var view = (View)Activator.CreateInstance(type, context, null);

            var id = (string)element.Attribute(Android + "id");
            if (id != null)
            {
                view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", context.PackageName);
            }

            var text = (string)element.Attribute(Android + "text");
            if (text != null)
            {
                ((Widget.TextView)view).Text = context.Resources.Text(text);
            }

            var visibility = (string)element.Attribute(Android + "visibility");
            if (visibility != null)
            {
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            }

            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(child));
            }

            return view;
        }
    }

    public class Window
    {
        internal WindowManagerFlags Flags;
        internal Color? StatusBarColor;

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}

namespace Android.Views.Animations
{
    public class Animation
    {
        public long Duration { get; set; }
        public long StartOffset { get; set; }
    }

    public class AlphaAnimation : Animation
    {
        /// <summary>
        /// Both alpha values are ignored.
        /// </summary>
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }

        public string Text { get; set; }
    }

    public class ImageView : View
    {
        internal Drawable Drawable;

        public ImageView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    public class WebView : View
    {
        internal string Content;
        private WebViewClient client;

        public WebView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        /// <summary>
        /// The page is finished on the main thread once the call that loaded it has returned.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Content = data;
            // OnPageFinished waits in the MainThread queue until RunPending runs it; the MIME
            // type, encoding and history URL are ignored.
            MainThread.Post(() => client?.OnPageFinished(this, baseUrl));
        }

        public void Destroy()
        {
            client = null;
            Content = null;
        }
    }

    public class WebViewClient
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Views;

    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }
}

namespace Android.Support.V7.Widget
{
    using Android.Views;
    using Android.Widget;

    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }

        /// <summary>
        /// The layout manager is ignored.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }

        /// <summary>
        /// A holder is made and bound for every item; nothing is recycled.
        /// </summary>
        public void SetAdapter(Adapter adapter)
        {
            // Unlike Android, which creates and binds holders only for items on screen and asks
            // the adapter for view types, every item gets a holder at once with view type 0.
            RemoveAllViews();
            for (var position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; }
        }

        public abstract class LayoutManager
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly uint argb;

        internal Color(uint argb)
        {
            this.argb = argb;
        }

        public override string ToString() => "#" + argb.ToString("X8");
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal string Name;
    }
}
