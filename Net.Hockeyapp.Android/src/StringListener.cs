/*
 * Exposes the Java class net/hockeyapp/android/StringListener as an abstract managed base, from
 * which CrashManagerListener derives. Its single method GetStringForResource maps an int to a
 * string, calling into Java from C# and, through a registered handler and trampoline, letting Java
 * reach a C# override.
 */
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Java.Lang;
using Java.Util;

namespace Net.Hockeyapp.Android {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='StringListener']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/StringListener", DoNotGenerateAcw=true)]
	public abstract partial class StringListener : global::Java.Lang.Object {

		/// <summary>
		/// Class handle filled by the first FindClass call and reused; kept apart from
		/// CrashManagerListener's cache.
		/// </summary>
		static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass("net/hockeyapp/android/StringListener", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StringListener); }
		}

		protected StringListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='StringListener']/constructor[@name='StringListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public StringListener ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Same construction path as CrashManagerListener: a managed subclass gets its own
				// Java type created, otherwise the cached StringListener constructor ID is used.
				if (GetType () != typeof (StringListener)) {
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

		static Delegate cb_getStringForResource_I;
#pragma warning disable 0169
		static Delegate GetGetStringForResource_IHandler ()
		{
			if (cb_getStringForResource_I == null)
				cb_getStringForResource_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetStringForResource_I);
			return cb_getStringForResource_I;
		}

		/// <summary>
		/// p0 arrives as a Java int and is passed unchanged to the override; the returned string
		/// becomes a new Java string for the caller.
		/// </summary>
		static IntPtr n_GetStringForResource_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Net.Hockeyapp.Android.StringListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.StringListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetStringForResource (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getStringForResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='StringListener']/method[@name='getStringForResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getStringForResource", "(I)Ljava/lang/String;", "GetGetStringForResource_IHandler")]
		public virtual unsafe string GetStringForResource (int p0)
		{
			if (id_getStringForResource_I == IntPtr.Zero)
				id_getStringForResource_I = JNIEnv.GetMethodID (class_ref, "getStringForResource", "(I)Ljava/lang/String;");
			try {
				// The one argument is packed into a stack-allocated JValue array, which is why the
				// method is unsafe; the array lasts only until the method returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Same dispatch rule as the listener getters: virtual when the runtime type is
				// ThresholdType, otherwise nonvirtual on ThresholdClass with a freshly looked-up
				// ID.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getStringForResource_I, __args), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStringForResource", "(I)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
