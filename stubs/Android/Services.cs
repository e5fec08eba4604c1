// Stand-in for Google Analytics (Android.Gms.Analytics), Firebase App Indexing and
// Plugin.InAppBilling. Analytics and app indexing only record what they are sent. The store
// lists the products of store.tsv beside it and answers unpaid: nothing is owned and no purchase
// goes through unless a test's own call sets Owned or PurchasesGoThrough.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics
    {
        internal static readonly List<IDictionary<string, string>> Pending = new List<IDictionary<string, string>>();
        internal static readonly List<IDictionary<string, string>> Dispatched = new List<IDictionary<string, string>>();

        /// <summary>
        /// Makes a new instance on each call, unlike Google Analytics, whose GetInstance returns
        /// one shared instance.
        /// </summary>
        public static GoogleAnalytics GetInstance(Context context) => new GoogleAnalytics();

        public Tracker NewTracker(string trackingId) => new Tracker();

        /// <summary>
        /// Only moves pending hits into Dispatched; unlike Google Analytics, nothing is sent over
        /// the network.
        /// </summary>
        public void DispatchLocalHits()
        {
            Dispatched.AddRange(Pending);
            Pending.Clear();
        }
    }

    public class Tracker
    {
        private string screenName;

        public void SetScreenName(string screenName) => this.screenName = screenName;

        public void Send(IDictionary<string, string> hit)
        {
            hit["screen"] = screenName;
            GoogleAnalytics.Pending.Add(hit);
        }
    }

    public static class HitBuilders
    {
        public class EventBuilder
        {
            private readonly Dictionary<string, string> hit = new Dictionary<string, string> { ["type"] = "event" };

            public EventBuilder SetCategory(string category) => Set("category", category);
            public EventBuilder SetAction(string action) => Set("action", action);
            public EventBuilder SetLabel(string label) => Set("label", label);
            public IDictionary<string, string> Build() => hit;

            private EventBuilder Set(string key, string value)
            {
                hit[key] = value;
                return this;
            }
        }

        public class ScreenViewBuilder
        {
            public IDictionary<string, string> Build() => new Dictionary<string, string> { ["type"] = "screenview" };
        }
    }
}

namespace Firebase.AppIndexing
{
    public interface IAction
    {
    }

    public class FirebaseUserActions
    {
        internal static readonly List<IAction> Started = new List<IAction>();
        internal static readonly List<IAction> Ended = new List<IAction>();

        public static FirebaseUserActions Instance { get; } = new FirebaseUserActions();

        public void Start(IAction action) => Started.Add(action);

        public void End(IAction action) => Ended.Add(action);
    }
}

namespace Firebase.AppIndexing.Builders
{
    public static class Actions
    {
        public static IAction NewView(string name, string url) => new ViewAction { Name = name, Url = url };

        internal class ViewAction : IAction
        {
            internal string Name, Url;
        }
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public class InAppBillingProduct
    {
        public string Name { get; internal set; }
        public string Description { get; internal set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; internal set; }
    }

    public static class CrossInAppBilling
    {
        internal static bool Reachable = true;
        internal static bool PurchasesGoThrough;
        internal static readonly HashSet<string> Owned = new HashSet<string>();

        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data) { }

        /// <summary>
        /// Answers with Reachable without contacting Google Play, as the plugin would.
        /// </summary>
        public Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase) => Task.FromResult(CrossInAppBilling.Reachable);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>
        /// Lines of store.tsv: product id, name, description, and "subs" for a subscription.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            // Reads store.tsv on every call instead of asking Google Play; every line needs at
            // least four tab-separated fields.
            var listing = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store.tsv")).Select(o => o.Split('\t'));
            var products = listing
                .Where(o => productIds.Contains(o[0]) && (o[3] == "subs") == (itemType == ItemType.Subscription))
                .Select(o => new InAppBillingProduct { Name = o[1], Description = o[2] });
            return Task.FromResult(products.ToList().AsEnumerable());
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            var purchases = CrossInAppBilling.Owned.Select(o => new InAppBillingPurchase { ProductId = o });
            return Task.FromResult(purchases.ToList().AsEnumerable());
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            if (!CrossInAppBilling.PurchasesGoThrough)
            {
                return Task.FromResult<InAppBillingPurchase>(null);
            }

            CrossInAppBilling.Owned.Add(productId);
            return Task.FromResult(new InAppBillingPurchase { ProductId = productId });
        }
    }
}
