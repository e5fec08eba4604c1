/*
 * Each test starts the app through DeviceTest, drives it by tapping visible text, and checks the
 * rendered screen along with what the fakes record: analytics hits, user actions, external
 * intents, session counters, settings and the error log. Some tests change a fake's behaviour
 * between steps, such as making purchases succeed or the store unreachable, so the order of lines
 * inside a test matters.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Firebase.AppIndexing;
using Gecko.FenraVel.Droid;
using Gecko.FenraVel.Droid.Infrastructure.Fragments;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Plugin.InAppBilling;
using Xunit;

namespace GeckoFenraVel.Tests
{
    public class ScreenTests : DeviceTest
    {
        [Fact]
        public void StartShowsMenuAndActiveChaptersThenApps()
        {
            Start();

            var lines = Screen.Split('\n').Select(o => o.Trim()).ToList();
            Assert.Equal("== Physics == (status bar #FF1565C0)", lines[0]);
            Assert.Equal("* [ic_kinematics] | Kinematics | Position, velocity and acceleration", lines[1]);
            Assert.Equal("* [ic_dynamics] | Dynamics | Forces and the laws of motion", lines[2]);
            Assert.Equal("* [ic_app_chemistry] | Chemistry | Elements, bonds and reactions", lines[3]);
            Assert.Equal("* Astronomy | Planets, stars and galaxies", lines[4]);
            Assert.Equal(new[] { "Premium", "English", "Polski" }, lines.Skip(5));
            // One Start counts as exactly one session.
            Assert.Equal(1, SessionService.GetInstance(Phone.Top).Sessions);
            Assert.Contains(Hits, o => o.Values.Contains("Language - EN"));
            Assert.Contains(Hits, o => o["type"] == "screenview" && o["screen"] == "TableIndex");
        }

        [Fact]
        public void ChapterShowsItsActiveElementsWithSafeBodiesDecrypted()
        {
            Start();
            Tap("Kinematics");

            Assert.IsType<ElementsActivity>(Phone.Top);
            Assert.Contains("Displacement is the change of position: Δx = x2 - x1.", Screen);
            // Carriage returns are removed so the title-then-body check holds whatever newline the
            // renderer writes.
            Assert.Contains("Velocity\nAverage velocity is displacement over time: v = Δx / Δt.", Screen.Replace("\r", string.Empty));
            // Jerk must not appear, matching the rule that only active elements are listed.
            Assert.DoesNotContain("Jerk", Screen);
            Assert.Single(FirebaseUserActions.Started);
            Assert.Equal(1, SessionService.GetInstance(Phone.Top).ChapterViews);

            // Leaving the chapter must end the user action that opening it started, and return to
            // the menu.
            Phone.Back();
            Assert.Single(FirebaseUserActions.Ended);
            Assert.StartsWith("== Physics ==", Screen);
        }

        [Fact]
        public void AppRowOpensTheInstalledAppElseItsStorePage()
        {
            // Only the chemistry package is reported installed, so its row launches the app, while
            // the astronomy row falls back to a store link whose referrer is URL-encoded.
            Start("en", "com.gecko.fenravel.chemistry");

            Tap("Chemistry");
            Tap("Astronomy");

            Assert.Equal(new[]
            {
                "android.intent.action.MAIN com.gecko.fenravel.chemistry",
                "android.intent.action.VIEW market://details?id=com.gecko.fenravel.astronomy&referrer=utm_source%3Dlist%26utm_campaign%3Dphysics"
            }, Context.ExternalIntents.Select(o => o.ToString()));
        }

        [Fact]
        public void ProductsListStoreNamesAndAnUnpaidPurchaseKeepsPremiumOff()
        {
            Start();
            Tap("Premium");

            Assert.Contains("* [ic_premium] | Remove ads | Reading without ads, for good", Screen);
            Assert.Contains("* [ic_premium] | Premium for a year | Every chapter and no ads for twelve months", Screen);
            // With PurchasesGoThrough still false from the constructor, buying fails, premium
            // stays off and a failure hit is sent.
            Tap("Premium for a year");
            Assert.False(SettingsService.GetInstance(Phone.Top).IsPremium);
            Assert.Contains(Hits, o => o.Values.Contains("Purchase Failed"));
        }

        [Fact]
        public void PurchaseThatGoesThroughSetsPremium()
        {
            Start();
            Tap("Premium");
            // Purchases are switched to succeed only after the product list is open, so the tap on
            // a product is what goes through.
            CrossInAppBilling.PurchasesGoThrough = true;

            Tap("Remove ads");

            Assert.True(SettingsService.GetInstance(Phone.Top).IsPremium);
            Assert.Contains(Hits, o => o.Values.Contains("Purchase Success"));
        }

        [Fact]
        public void ProductsShowTheErrorTextWhenTheStoreCannotBeReached()
        {
            Start();
            // The store is made unreachable only after Start, so only the product screen's request
            // meets it; the failure text is shown and the exception is logged as handled.
            CrossInAppBilling.Reachable = false;

            Tap("Premium");

            Assert.EndsWith("The products cannot be loaded now.", Screen);
            Assert.Contains("IsHandled: True", Log.ToString());
            Assert.Contains("The store cannot be reached.", Log.ToString());
        }

        [Fact]
        public void StartAsksTheStoreOncePerProcessWhetherPremiumIsOwned()
        {
            // Owned still holds the product on the second Start, so the false result there shows
            // the store is asked only once per process.
            CrossInAppBilling.Owned.Add("remove_ads");
            Start();
            Assert.True(SettingsService.GetInstance(Phone.Top).IsPremium);

            Start();
            Assert.False(SettingsService.GetInstance(Phone.Top).IsPremium);
        }

        [Fact]
        public void StartUpBillingFailureIsLoggedAndRetriedNextStart()
        {
            // The products table is moved aside for the start-up only, and the finally block puts
            // it back so later tests still find it.
            var table = Path.Combine(System.AppContext.BaseDirectory, "Resources", "raw", "tables_products.json");
            var aside = Path.Combine(System.AppContext.BaseDirectory, "tables_products.json");
            File.Move(table, aside);
            try
            {
                Start();
            }
            finally
            {
                File.Move(aside, table);
            }

            // The failure must be logged as a handled report, and the flag must stay false so the
            // next Start tries billing again.
            Assert.Contains("IsHandled: True" + System.Environment.NewLine + "Token: ", Log.ToString());
            Assert.Contains("FileNotFoundException", Log.ToString());
            Assert.False(SettingsService.IsBillingInitialized);
        }

        [Fact]
        public void MenuSwitchesTheLanguageBothWays()
        {
            Start();

            Tap("Polski");
            Assert.Contains("== Fizyka ==", Screen);
            Assert.Contains("* [ic_kinematics] | Kinematyka | Położenie, prędkość i przyspieszenie", Screen);
            Assert.Contains("Wersja premium", Screen);
            Assert.Contains(Hits, o => o.Values.Contains("Language - PL"));

            Tap("English");
            Assert.Contains("== Physics ==", Screen);
            Assert.Contains("* [ic_kinematics] | Kinematics | Position, velocity and acceleration", Screen);
            // After switching language both ways, every listener still registered on the default
            // preferences must belong to an activity on the stack, so recreated activities leave
            // no stale listeners.
            Assert.All(((SharedPreferences)PreferenceManager.Default).listeners, o => Assert.Contains((Activity)o, Activity.Stack));
        }

        [Fact]
        public void ChapterListFragmentShowsFancyRowsAndOpensAChapter()
        {
            Start();
            // The preference is stored before the commit, so it is already set when the fragment
            // builds its view.
            PreferenceManager.GetDefaultSharedPreferences(Phone.Top).Edit().PutBoolean("IsFancyList", true).Apply();
            var fragment = new ChapterListFragment();
            Phone.Top.FragmentManager.BeginTransaction().Replace(Resource.Id.frame_main, fragment).Commit();

            var list = fragment.View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // Four rows, matching the two chapters and two apps on the menu, each as a card.
            Assert.Equal(4, list.Children.Count);
            Assert.All(list.Children, o => Assert.IsType<CardView>(o));
            Tap("Dynamics");
            Assert.Contains("Net force equals mass times acceleration: F = m a.", Screen);
        }

        [Fact]
        public void ElementListItemFragmentRevealsItsCardOnceThePageHasLoaded()
        {
            Start();
            PreferenceManager.GetDefaultSharedPreferences(Phone.Top).Edit().PutBoolean("IsFancyDetails", true).Apply();
            var arguments = new Bundle();
            arguments.PutString("ElementTitle", "Work");
            arguments.PutString("ElementBody", "<p>Work is force times distance.</p>");
            var loaded = false;
            // OnLoaded lets the test see when the body page has finished loading.
            var fragment = new ElementListItemFragment { Arguments = arguments, OnLoaded = () => loaded = true };

            Phone.Top.FragmentManager.BeginTransaction().Replace(Resource.Id.frame_main, fragment).Commit();
            var card = fragment.View.FindViewById<ViewGroup>(Resource.Id.card_view);
            Assert.IsType<CardView>(card);
            // Right after the commit only the title shows; the card stays hidden until queued
            // main-thread work runs.
            Assert.Equal(ViewStates.Gone, card.Visibility);
            Assert.Contains("Work", Screen);

            // Running the queued work finishes the page load, which fires OnLoaded, shows the card
            // and attaches an alpha animation.
            MainThread.RunPending();
            Assert.True(loaded);
            Assert.Equal(ViewStates.Visible, card.Visibility);
            Assert.IsType<AlphaAnimation>(card.Animation);
            Assert.Contains("Work is force times distance.", Screen);
        }
    }
}
