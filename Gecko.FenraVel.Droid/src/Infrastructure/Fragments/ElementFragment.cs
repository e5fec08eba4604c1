/*
 * Shows every element of one chapter as a single web page and reports the chapter to app indexing
 * while the fragment is visible. The chapter source and title come from the fragment arguments.
 * Element titles and bodies are kept as parallel lists in element order and wrapped into one
 * content string. OnStart and OnStop make matching index calls with identical arguments.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Data.Services;
using Gecko.FenraVel.Droid.Infrastructure.Services;

namespace Gecko.FenraVel.Droid.Infrastructure.Fragments
{
    public class ElementFragment : Fragment
    {
        private string source;
        private string title;
        private List<string> bodies;
        private List<string> titles;
        private AppIndexService appIndexService;
        private ExtendedWebView viewContent;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_element, container, false);

            source = Arguments.GetString("ChapterSource");
            title = Arguments.GetString("ChapterTitle");

            var service = new PocketElementService(Activity);
            var elements = service.GetElementsBySource(source);

            // Both lists are projected from the same sequence, so titles[i] and bodies[i] always
            // describe the same element.
            titles = elements.Select(o => o.Title).ToList();
            bodies = elements.Select(o => o.Body).ToList();

            var content = ElementListContentWrapper.GetWrappedContent(titles, bodies);
            viewContent = view.FindViewById<ExtendedWebView>(Resource.Id.element_body);
            viewContent.LoadContent(content);

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            InitializeServices();
        }

        public override void OnStop()
        {
            // Relies on OnStart having created appIndexService. The stop call is made before
            // base.OnStop.
            DeinitializeServices();

            base.OnStop();
        }

        private void InitializeServices()
        {
            appIndexService = new AppIndexService(Activity);
            // The titles are joined with " , ", so two elements "A" and "B" give "A , B". The
            // OnStop call must pass the same three values.
            appIndexService.OnStart(source, title, string.Join(" , ", titles));

            SessionService.GetInstance(Activity).IncrementChapterViews();
        }

        private void DeinitializeServices()
        {
            appIndexService.OnStop(source, title, string.Join(" , ", titles));
        }
    }
}
