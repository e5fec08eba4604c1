using Android.Content;
using Android.Util;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Writes the reports of caught exceptions to the log, tagged with the app's package.
    /// </summary>
    public class MessageService
    {
        private readonly Context context;

        public MessageService(Context context)
        {
            this.context = context;
        }

        public static MessageService Instance(Context context)
        {
            return new MessageService(context);
        }

        public void LogException(string message)
        {
            Log.Error(context.PackageName, message);
        }
    }
}
