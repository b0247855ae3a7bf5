/*
 * Wraps a Java RelativeLayout subclass for C# with two constructors and no bound methods: one
 * takes a Context, and one also takes a string. Each constructor allocates the Java object, binds
 * its handle, and then runs the Java constructor. The Java class comes from GetType() for a
 * managed subclass; otherwise a constructor ID is looked up once and cached.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Views {

	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='ExpiryInfoView']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/views/ExpiryInfoView", DoNotGenerateAcw=true)]
	public class ExpiryInfoView : global::Android.Widget.RelativeLayout {

		/// <summary>
		/// Global class reference filled on the first read of class_ref and shared by
		/// ThresholdClass and both constructors.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/views/ExpiryInfoView", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ExpiryInfoView); }
		}

		protected ExpiryInfoView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached ID of the one-argument constructor. It is kept apart from the two-argument ID
		/// because the JNI signatures differ.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='ExpiryInfoView']/constructor[@name='ExpiryInfoView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ExpiryInfoView (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Handle that is already set means the Java object exists and is activating this
			// wrapper, so no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () != typeof (ExpiryInfoView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
					return;
				}

				if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
			} finally {
			}
		}

		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='ExpiryInfoView']/constructor[@name='ExpiryInfoView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe ExpiryInfoView (global::Android.Content.Context p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Converts the C# string to a Java string before the try block, creating a local
			// reference. The finally block deletes it after construction, whether the code
			// returned normally, took the subclass path or threw.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue *__args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				// The JValue holds the Java string's handle, so that reference must stay valid
				// until FinishCreateInstance has run the constructor.
				__args [1] = new JValue (native_p1);
				if (GetType () != typeof (ExpiryInfoView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;)V", __args);
					return;
				}

				if (id_ctor_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

	}
}
