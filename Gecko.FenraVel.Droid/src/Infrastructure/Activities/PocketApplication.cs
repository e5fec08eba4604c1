using System;
using Android.App;
using Android.Runtime;

namespace Gecko.FenraVel.Droid.Infrastructure.Activities
{
    /// <summary>
    /// Shared Application base of the pocket apps; each app marks its own subclass [Application].
    /// </summary>
    public abstract class PocketApplication : Application
    {
        protected PocketApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool IsInitialized { get; protected set; }

        public override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
