/*
 * Exposes a Java FrameLayout subclass to C# through JNI. Each constructor creates the Java object
 * and binds its handle to this wrapper. Each property or method looks up its Java method ID once,
 * caches it in a static field, and calls it on Handle. The call is virtual when the object is
 * exactly AttachmentView and non-virtual against the Java class otherwise. The cb_ delegates and
 * n_ methods carry calls the other way, from a managed subclass's Java peer back into the managed
 * virtual member. All static caches are shared by every instance and filled on first use.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Views {

	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/views/AttachmentView", DoNotGenerateAcw=true)]
	public class AttachmentView : global::Android.Widget.FrameLayout {

		/// <summary>
		/// Global reference to the Java class. FindClass fills it on the first read of class_ref
		/// and returns the stored value after that, so the lookup by name is not repeated.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/views/AttachmentView", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this binding's level in the hierarchy. Every
		/// member below compares GetType() with ThresholdType to choose between a normal virtual
		/// JNI call and a non-virtual call pinned to this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AttachmentView); }
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; transfer says whether this wrapper takes
		/// ownership of javaReference.
		/// </summary>
		protected AttachmentView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the Java constructor taking (Context, ViewGroup, Uri, boolean). It stays
		/// IntPtr.Zero until an exact AttachmentView is first built with this overload.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Landroid_net_Uri_Z;
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;Landroid/view/ViewGroup;Landroid/net/Uri;Z)V", "")]
		public unsafe AttachmentView (global::Android.Content.Context p0, global::Android.Views.ViewGroup p1, global::Android.Net.Uri p2, bool p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Chaining to base with IntPtr.Zero leaves Handle unset. If it is already set, the
			// Java object was created first and is activating this wrapper, and building a second
			// Java object here would give the wrapper the wrong peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The four arguments go into a stack buffer in Java parameter order, so nothing is
				// heap-allocated and the buffer lives only for this call.
				JValue *__args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// A managed subclass has its own Java peer class. The instance is therefore
				// created from GetType() and the signature string, and the cached constructor ID
				// below is not used on this path.
				if (GetType () != typeof (AttachmentView)) {
					// Creation runs in two steps. StartCreateInstance allocates the Java object
					// and SetHandle binds it before FinishCreateInstance runs the Java
					// constructor, so callbacks made during construction already find this managed
					// object.
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/view/ViewGroup;Landroid/net/Uri;Z)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/view/ViewGroup;Landroid/net/Uri;Z)V", __args);
					return;
				}

				// The first exact AttachmentView built with this overload resolves the constructor
				// ID, and later constructions reuse it.
				if (id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Landroid_net_Uri_Z == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Landroid_net_Uri_Z = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/view/ViewGroup;Landroid/net/Uri;Z)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Landroid_net_Uri_Z, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Landroid_net_Uri_Z, __args);
			} finally {
			}
		}

		/// <summary>
		/// Follows the same construction steps as the Uri overload, with a FeedbackAttachment in
		/// place of the Uri. Its method ID is cached separately because the JNI signature differs.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Lnet_hockeyapp_android_objects_FeedbackAttachment_Z;
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;Landroid/view/ViewGroup;Lnet/hockeyapp/android/objects/FeedbackAttachment;Z)V", "")]
		public unsafe AttachmentView (global::Android.Content.Context p0, global::Android.Views.ViewGroup p1, global::Net.Hockeyapp.Android.Objects.FeedbackAttachment p2, bool p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue *__args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				if (GetType () != typeof (AttachmentView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/view/ViewGroup;Lnet/hockeyapp/android/objects/FeedbackAttachment;Z)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/view/ViewGroup;Lnet/hockeyapp/android/objects/FeedbackAttachment;Z)V", __args);
					return;
				}

				if (id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Lnet_hockeyapp_android_objects_FeedbackAttachment_Z == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Lnet_hockeyapp_android_objects_FeedbackAttachment_Z = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/view/ViewGroup;Lnet/hockeyapp/android/objects/FeedbackAttachment;Z)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Lnet_hockeyapp_android_objects_FeedbackAttachment_Z, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_view_ViewGroup_Lnet_hockeyapp_android_objects_FeedbackAttachment_Z, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of getAttachment. The Register attribute below names
		/// GetGetAttachmentHandler, which supplies the delegate when a managed subclass's Java peer
		/// is registered; the delegate is built once and reused.
		/// </summary>
		static Delegate cb_getAttachment;
#pragma warning disable 0169
		static Delegate GetGetAttachmentHandler ()
		{
			if (cb_getAttachment == null)
				cb_getAttachment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAttachment);
			return cb_getAttachment;
		}

		/// <summary>
		/// Entry point from Java. native__this is resolved to its managed wrapper with
		/// DoNotTransfer because the JNI caller owns that reference. Reading the virtual Attachment
		/// property runs any managed override, and ToLocalJniHandle returns a new local reference
		/// for Java to own.
		/// </summary>
		static IntPtr n_GetAttachment (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Attachment);
		}
#pragma warning restore 0169

		static IntPtr id_getAttachment;
		public virtual unsafe global::Net.Hockeyapp.Android.Objects.FeedbackAttachment Attachment {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getAttachment' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAttachment", "()Lnet/hockeyapp/android/objects/FeedbackAttachment;", "GetGetAttachmentHandler")]
			get {
				if (id_getAttachment == IntPtr.Zero)
					id_getAttachment = JNIEnv.GetMethodID (class_ref, "getAttachment", "()Lnet/hockeyapp/android/objects/FeedbackAttachment;");
				// For the exact type, this makes a plain virtual call through the cached ID. For a
				// subclass, it makes a non-virtual call on ThresholdClass, so the Java
				// implementation runs even when the subclass peer overrides getAttachment; that
				// branch looks up the ID on every call. GetObject with TransferLocalRef takes over
				// the returned local reference and releases it.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Objects.FeedbackAttachment> (JNIEnv.CallObjectMethod  (Handle, id_getAttachment), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Objects.FeedbackAttachment> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAttachment", "()Lnet/hockeyapp/android/objects/FeedbackAttachment;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback delegate for getAttachmentUri, built lazily by GetGetAttachmentUriHandler and
		/// reused after the first request.
		/// </summary>
		static Delegate cb_getAttachmentUri;
#pragma warning disable 0169
		static Delegate GetGetAttachmentUriHandler ()
		{
			if (cb_getAttachmentUri == null)
				cb_getAttachmentUri = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAttachmentUri);
			return cb_getAttachmentUri;
		}

		/// <summary>
		/// Mirrors n_GetAttachment but reads AttachmentUri, so a managed override of that property
		/// is what Java sees.
		/// </summary>
		static IntPtr n_GetAttachmentUri (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AttachmentUri);
		}
#pragma warning restore 0169

		static IntPtr id_getAttachmentUri;
		public virtual unsafe global::Android.Net.Uri AttachmentUri {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getAttachmentUri' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAttachmentUri", "()Landroid/net/Uri;", "GetGetAttachmentUriHandler")]
			get {
				if (id_getAttachmentUri == IntPtr.Zero)
					id_getAttachmentUri = JNIEnv.GetMethodID (class_ref, "getAttachmentUri", "()Landroid/net/Uri;");
				// Uses the same two-branch call as Attachment; the Java Uri comes back as a local
				// reference wrapped as Android.Net.Uri.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.CallObjectMethod  (Handle, id_getAttachmentUri), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAttachmentUri", "()Landroid/net/Uri;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The int getters from here down share one callback pattern; their Func returns int
		/// instead of a handle.
		/// </summary>
		static Delegate cb_getEffectiveMaxHeight;
#pragma warning disable 0169
		static Delegate GetGetEffectiveMaxHeightHandler ()
		{
			if (cb_getEffectiveMaxHeight == null)
				cb_getEffectiveMaxHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetEffectiveMaxHeight);
			return cb_getEffectiveMaxHeight;
		}

		/// <summary>
		/// An int crosses JNI as a plain value, so unlike the object getters no reference is
		/// created or released.
		/// </summary>
		static int n_GetEffectiveMaxHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EffectiveMaxHeight;
		}
#pragma warning restore 0169

		static IntPtr id_getEffectiveMaxHeight;
		public virtual unsafe int EffectiveMaxHeight {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getEffectiveMaxHeight' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getEffectiveMaxHeight", "()I", "GetGetEffectiveMaxHeightHandler")]
			get {
				if (id_getEffectiveMaxHeight == IntPtr.Zero)
					id_getEffectiveMaxHeight = JNIEnv.GetMethodID (class_ref, "getEffectiveMaxHeight", "()I");
				// CallIntMethod returns the Java int directly. In the subclass branch,
				// CallNonvirtualIntMethod forces the implementation declared on this Java class.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getEffectiveMaxHeight);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEffectiveMaxHeight", "()I"));
			}
		}

		/// <summary>
		/// Callback delegate for getGap, created on first request and kept in this static field.
		/// </summary>
		static Delegate cb_getGap;
#pragma warning disable 0169
		static Delegate GetGetGapHandler ()
		{
			if (cb_getGap == null)
				cb_getGap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetGap);
			return cb_getGap;
		}

		/// <summary>
		/// Returns the managed Gap, so a subclass override of the property answers Java's getGap
		/// call.
		/// </summary>
		static int n_GetGap (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Gap;
		}
#pragma warning restore 0169

		static IntPtr id_getGap;
		public virtual unsafe int Gap {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getGap' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getGap", "()I", "GetGetGapHandler")]
			get {
				// Only a getter is bound for Gap, so C# code cannot set it through this wrapper.
				if (id_getGap == IntPtr.Zero)
					id_getGap = JNIEnv.GetMethodID (class_ref, "getGap", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getGap);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGap", "()I"));
			}
		}

		/// <summary>
		/// Callback delegate for getMaxHeightLandscape, built once like the other handlers.
		/// </summary>
		static Delegate cb_getMaxHeightLandscape;
#pragma warning disable 0169
		static Delegate GetGetMaxHeightLandscapeHandler ()
		{
			if (cb_getMaxHeightLandscape == null)
				cb_getMaxHeightLandscape = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxHeightLandscape);
			return cb_getMaxHeightLandscape;
		}

		static int n_GetMaxHeightLandscape (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxHeightLandscape;
		}
#pragma warning restore 0169

		static IntPtr id_getMaxHeightLandscape;
		public virtual unsafe int MaxHeightLandscape {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getMaxHeightLandscape' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMaxHeightLandscape", "()I", "GetGetMaxHeightLandscapeHandler")]
			get {
				// Landscape and portrait values come from separate Java getters. This wrapper does
				// no orientation check of its own and returns whichever getter is read.
				if (id_getMaxHeightLandscape == IntPtr.Zero)
					id_getMaxHeightLandscape = JNIEnv.GetMethodID (class_ref, "getMaxHeightLandscape", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getMaxHeightLandscape);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxHeightLandscape", "()I"));
			}
		}

		/// <summary>
		/// Callback delegate for getMaxHeightPortrait, cached after its first creation.
		/// </summary>
		static Delegate cb_getMaxHeightPortrait;
#pragma warning disable 0169
		static Delegate GetGetMaxHeightPortraitHandler ()
		{
			if (cb_getMaxHeightPortrait == null)
				cb_getMaxHeightPortrait = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxHeightPortrait);
			return cb_getMaxHeightPortrait;
		}

		static int n_GetMaxHeightPortrait (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxHeightPortrait;
		}
#pragma warning restore 0169

		static IntPtr id_getMaxHeightPortrait;
		public virtual unsafe int MaxHeightPortrait {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getMaxHeightPortrait' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMaxHeightPortrait", "()I", "GetGetMaxHeightPortraitHandler")]
			get {
				// Caches its own method ID, separate from the landscape getter's, because each
				// Java method name resolves to a different ID.
				if (id_getMaxHeightPortrait == IntPtr.Zero)
					id_getMaxHeightPortrait = JNIEnv.GetMethodID (class_ref, "getMaxHeightPortrait", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getMaxHeightPortrait);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxHeightPortrait", "()I"));
			}
		}

		/// <summary>
		/// Callback delegate for getWidthLandscape, reused for every registration after the first.
		/// </summary>
		static Delegate cb_getWidthLandscape;
#pragma warning disable 0169
		static Delegate GetGetWidthLandscapeHandler ()
		{
			if (cb_getWidthLandscape == null)
				cb_getWidthLandscape = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidthLandscape);
			return cb_getWidthLandscape;
		}

		static int n_GetWidthLandscape (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WidthLandscape;
		}
#pragma warning restore 0169

		static IntPtr id_getWidthLandscape;
		public virtual unsafe int WidthLandscape {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getWidthLandscape' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getWidthLandscape", "()I", "GetGetWidthLandscapeHandler")]
			get {
				// Follows the same lazy ID lookup and virtual or non-virtual dispatch as the
				// height getters.
				if (id_getWidthLandscape == IntPtr.Zero)
					id_getWidthLandscape = JNIEnv.GetMethodID (class_ref, "getWidthLandscape", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getWidthLandscape);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidthLandscape", "()I"));
			}
		}

		/// <summary>
		/// Callback delegate for getWidthPortrait, the last of the int getters.
		/// </summary>
		static Delegate cb_getWidthPortrait;
#pragma warning disable 0169
		static Delegate GetGetWidthPortraitHandler ()
		{
			if (cb_getWidthPortrait == null)
				cb_getWidthPortrait = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidthPortrait);
			return cb_getWidthPortrait;
		}

		static int n_GetWidthPortrait (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WidthPortrait;
		}
#pragma warning restore 0169

		static IntPtr id_getWidthPortrait;
		public virtual unsafe int WidthPortrait {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='getWidthPortrait' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getWidthPortrait", "()I", "GetGetWidthPortraitHandler")]
			get {
				// For a subclass, the non-virtual branch looks up getWidthPortrait on
				// ThresholdClass again on every read instead of using the cached ID.
				if (id_getWidthPortrait == IntPtr.Zero)
					id_getWidthPortrait = JNIEnv.GetMethodID (class_ref, "getWidthPortrait", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getWidthPortrait);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidthPortrait", "()I"));
			}
		}

		/// <summary>
		/// An Action delegate is used because remove returns void, so the callback hands nothing
		/// back to Java.
		/// </summary>
		static Delegate cb_remove;
#pragma warning disable 0169
		static Delegate GetRemoveHandler ()
		{
			if (cb_remove == null)
				cb_remove = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Remove);
			return cb_remove;
		}

		static void n_Remove (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Remove ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for remove. It is shared by all instances and resolved on the first call from
		/// an exact or derived AttachmentView.
		/// </summary>
		static IntPtr id_remove;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='remove' and count(parameter)=0]"
		[global::Android.Runtime.Register ("remove", "()V", "GetRemoveHandler")]
		public virtual unsafe void Remove ()
		{
			if (id_remove == IntPtr.Zero)
				id_remove = JNIEnv.GetMethodID (class_ref, "remove", "()V");
			// Uses the same virtual or non-virtual choice as the getters. No arguments are passed,
			// so no JValue buffer is needed.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_remove);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "remove", "()V"));
		}

		/// <summary>
		/// Callback delegate for setImage(Bitmap, int); its Action signature carries the Bitmap
		/// handle and the int after the env and this pointers.
		/// </summary>
		static Delegate cb_setImage_Landroid_graphics_Bitmap_I;
#pragma warning disable 0169
		static Delegate GetSetImage_Landroid_graphics_Bitmap_IHandler ()
		{
			if (cb_setImage_Landroid_graphics_Bitmap_I == null)
				cb_setImage_Landroid_graphics_Bitmap_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetImage_Landroid_graphics_Bitmap_I);
			return cb_setImage_Landroid_graphics_Bitmap_I;
		}

		/// <summary>
		/// The Bitmap handle is wrapped with DoNotTransfer because the Java caller still owns that
		/// reference. The int p1 passes through unchanged to the virtual SetImage.
		/// </summary>
		static void n_SetImage_Landroid_graphics_Bitmap_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetImage (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setImage_Landroid_graphics_Bitmap_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='setImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("setImage", "(Landroid/graphics/Bitmap;I)V", "GetSetImage_Landroid_graphics_Bitmap_IHandler")]
		public virtual unsafe void SetImage (global::Android.Graphics.Bitmap p0, int p1)
		{
			if (id_setImage_Landroid_graphics_Bitmap_I == IntPtr.Zero)
				id_setImage_Landroid_graphics_Bitmap_I = JNIEnv.GetMethodID (class_ref, "setImage", "(Landroid/graphics/Bitmap;I)V");
			// Two JValues in Java order (Bitmap, then int) are passed by pointer to whichever call
			// branch runs below.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImage_Landroid_graphics_Bitmap_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImage", "(Landroid/graphics/Bitmap;I)V"), __args);
		}

		/// <summary>
		/// Callback delegate for signalImageLoadingError, created lazily like every handler in this
		/// class.
		/// </summary>
		static Delegate cb_signalImageLoadingError;
#pragma warning disable 0169
		static Delegate GetSignalImageLoadingErrorHandler ()
		{
			if (cb_signalImageLoadingError == null)
				cb_signalImageLoadingError = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SignalImageLoadingError);
			return cb_signalImageLoadingError;
		}

		/// <summary>
		/// Resolves the managed wrapper and calls the virtual SignalImageLoadingError, so a managed
		/// override runs when Java signals the error.
		/// </summary>
		static void n_SignalImageLoadingError (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.Views.AttachmentView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.AttachmentView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SignalImageLoadingError ();
		}
#pragma warning restore 0169

		static IntPtr id_signalImageLoadingError;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='AttachmentView']/method[@name='signalImageLoadingError' and count(parameter)=0]"
		[global::Android.Runtime.Register ("signalImageLoadingError", "()V", "GetSignalImageLoadingErrorHandler")]
		public virtual unsafe void SignalImageLoadingError ()
		{
			// Method ID cached on first use. The subclass branch resolves it again from
			// ThresholdClass so the call stays on this Java class's implementation.
			if (id_signalImageLoadingError == IntPtr.Zero)
				id_signalImageLoadingError = JNIEnv.GetMethodID (class_ref, "signalImageLoadingError", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_signalImageLoadingError);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "signalImageLoadingError", "()V"));
		}

	}
}
