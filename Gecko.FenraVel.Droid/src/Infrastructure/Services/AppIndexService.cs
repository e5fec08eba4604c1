/*
 * Brackets a chapter view for Firebase App Indexing: OnStart starts a view action and OnStop ends
 * one built the same way, so both calls need the same source and title to describe one action.
 */
using Android.Content;
using Firebase.AppIndexing;
using Firebase.AppIndexing.Builders;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Reports the view of a chapter to App Indexing, from its start to its stop.
    /// </summary>
    public class AppIndexService
    {
        private readonly Context context;

        public AppIndexService(Context context)
        {
            this.context = context;
        }

        public void OnStart(string source, string title, string description)
        {
            FirebaseUserActions.Instance.Start(GetAction(source, title));
        }

        public void OnStop(string source, string title, string description)
        {
            FirebaseUserActions.Instance.End(GetAction(source, title));
        }

        private IAction GetAction(string source, string title)
        {
            return Actions.NewView(title, string.Format("android-app://{0}/chapter/{1}", context.PackageName, source));
        }
    }
}
