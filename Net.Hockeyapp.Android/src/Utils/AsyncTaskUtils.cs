/*
 * Exposes a Java utility class whose one static method is given an AsyncTask, plus a constructor
 * that creates a Java instance. The class handle and the method IDs are looked up once and cached
 * in static fields shared by every caller.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Utils {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.utils']/class[@name='AsyncTaskUtils']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/utils/AsyncTaskUtils", DoNotGenerateAcw=true)]
	public class AsyncTaskUtils : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/utils/AsyncTaskUtils", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (AsyncTaskUtils); }
		}

		protected AsyncTaskUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.utils']/class[@name='AsyncTaskUtils']/constructor[@name='AsyncTaskUtils' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public AsyncTaskUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java peer already exists, so no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass gets a Java object of its own registered Java type; otherwise
				// the cached AsyncTaskUtils constructor is used.
				if (GetType () != typeof (AsyncTaskUtils)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Static method ID, cached on the first call to Execute.
		/// </summary>
		static IntPtr id_execute_Landroid_os_AsyncTask_;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.utils']/class[@name='AsyncTaskUtils']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='android.os.AsyncTask']]"
		[global::Android.Runtime.Register ("execute", "(Landroid/os/AsyncTask;)V", "")]
		public static unsafe void Execute (global::Android.OS.AsyncTask p0)
		{
			// A static method has no instance and cannot be overridden, so there is no
			// ThresholdType check and the call always targets class_ref.
			if (id_execute_Landroid_os_AsyncTask_ == IntPtr.Zero)
				id_execute_Landroid_os_AsyncTask_ = JNIEnv.GetStaticMethodID (class_ref, "execute", "(Landroid/os/AsyncTask;)V");
			// One JValue carrying the task's Java handle, held on the stack for the duration of
			// the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_execute_Landroid_os_AsyncTask_, __args);
		}

	}
}
