/*
 * Marks the Android application as initialized when it starts, then hands start-up to its base
 * application class.
 */
using System;
using Gecko.FenraVel.Droid.Infrastructure.Activities;
using Android.Runtime;
using Android.App;

namespace Gecko.FenraVel.Droid.Physics.Infrastructure
{
	[Application (Debuggable=false)]
    public class RootApplication : PocketApplication
    {
		public RootApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            // Set before base.OnCreate, so anything that call reads already sees true.
            IsInitialized = true;
            base.OnCreate();
        }
    }
}
