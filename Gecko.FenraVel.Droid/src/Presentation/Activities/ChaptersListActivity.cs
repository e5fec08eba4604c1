/*
 * Shows the chapter list screen, with a drawer menu fragment and a chapter list fragment placed
 * into two frames of the layout. On creation it subscribes to the default shared preferences, sets
 * up the package cache, places both fragments and sends the current language to analytics. Each
 * resume logs a screen view. A change to the "CurrentLanguage" preference recreates the activity:
 * OnDestroy removes the listener, and OnCreate registers it again and rebuilds the fragments.
 */
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Support.V4.Widget;

namespace Gecko.FenraVel.Droid.Presentation.Activities
{
    using Gecko.FenraVel.Droid.Presentation.Fragments;
    using Gecko.FenraVel.Droid.Infrastructure.Services;
    using System;
    using Gecko.FenraVel.Data.Services;
    using Gecko.FenraVel.Contracts.Models;
    using Gecko.FenraVel.InAppBilling.Services;

    [Activity(Label = "ChaptersListActivity", Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class ChaptersListActivity : AbstractDrawerActivity, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        /// <summary>
        /// Both services are created lazily on first use and then reused for the lifetime of this
        /// instance.
        /// </summary>
        private AnalyticsService analyticsService = null;
        private LocalizationService localizationService = null;
        
        public void OnSharedPreferenceChanged(ISharedPreferences prefs, string key)
        {
            // Any other preference key is ignored; Recreate tears this instance down and builds
            // the screen again.
            if (key == "CurrentLanguage")
            {
                this.Recreate();
            }
        }
        
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Initialize Services
            this.InitializeListener();
            // The package cache is filled before the fragments are placed, so it is already set up
            // when the list starts handling taps.
            this.InitializeServices();

            //Initialize Fragments
            this.InitializeDrawerTopFragment();
            this.InitializeContentFragment();

            //Analytics
            this.AnalyticsOnCreate();
        }

        protected override void OnResume()
        {
            base.OnResume();

            //Analytics
            this.AnalyticsOnResume();
        }

        protected override void OnDestroy()
        {
            //Remove the handler so a destroyed instance no longer hears of settings changes
            PreferenceManager.GetDefaultSharedPreferences(this).UnregisterOnSharedPreferenceChangeListener(this);

            base.OnDestroy();
        }

        #region Auxiliar_Methods

        /// <summary>
        /// Supplies this screen's layout resource to the base drawer activity.
        /// </summary>
        protected override int GetSetContentViewId()
        {
            return Resource.Layout.ChaptersListActivity;
        }
        #endregion

        #region Services

        private void AnalyticsOnCreate()
        {
            if (this.analyticsService == null)
            {
                this.analyticsService = new AnalyticsService(this);
            }

            if (this.localizationService == null)
            {
                this.localizationService = new LocalizationService(this);
            }

            //Event de Idioma
            var language = this.localizationService.GetSettingsLanguage().ToUpper();
            // A settings language of "es" gives the label "Language - ES", sent with category
            // "Statistic" and action "Language".
            var labelLanguage = string.Format("Language - {0}", language);
            analyticsService.TrackEvent("Statistic", "Language", labelLanguage);
        }

        private void AnalyticsOnResume()
        {
            if (this.analyticsService == null)
            {
                this.analyticsService = new AnalyticsService(this);
            }

            // Runs on every resume, so coming back to this screen from a chapter counts as another
            // view of "TableIndex".
            analyticsService.TrackScreen("TableIndex");
        }

        private void InitializeListener()
        {
            //Add a handler so activities are receive notification of settings change (fire and forget - don't care when they process it as long as they do)
            var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // The listener is registered on each creation and removed in OnDestroy.
            prefs.RegisterOnSharedPreferenceChangeListener(this);
        }

        private void InitializeServices()
        {
            PackageService.InitializeCache(this);
        }
        #endregion

        #region Fragments

        private void InitializeDrawerTopFragment()
        {
            //Initialize Drawer Fragment
            var fragment = new LeftMenuFragment();
            var transaction = FragmentManager.BeginTransaction();
            // Replace rather than Add: after a recreate, the fragment the system restored is
            // swapped for a fresh one instead of being stacked under it.
            transaction.Replace(Resource.Id.frame_menu, fragment);
            transaction.Commit();
        }

        private void InitializeContentFragment()
        {
            //Initialize Content Fragment
            var fragment = new ChaptersListFragment();
            var transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_main, fragment);
            transaction.Commit();
        }
        #endregion
    }
}
