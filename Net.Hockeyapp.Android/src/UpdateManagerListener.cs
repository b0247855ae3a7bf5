/*
 * Lets C# code both call and override the methods of a Java listener class over JNI. Each outbound
 * member resolves its Java method ID once into a static field. It then calls the method virtually,
 * or nonvirtually on the Java base class when the object is a managed subclass. Inbound calls from
 * Java go to the handler named in each Register attribute. That handler caches a delegate to an n_
 * method, which finds the managed peer and invokes the virtual member so a C# override runs. All
 * IDs hang off class_ref, and the invoker class gives the abstract type a concrete wrapper.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateManagerListener", DoNotGenerateAcw=true)]
	public abstract class UpdateManagerListener : global::Net.Hockeyapp.Android.StringListener {
		/// <summary>
		/// Cached class handle shared by every instance; it holds zero until class_ref is first
		/// read.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass with the ref argument looks the class up only while the cached handle
				// is zero and returns the cached value afterward, so every method ID lookup here
				// goes through one shared class handle.
				return JNIEnv.FindClass ("net/hockeyapp/android/UpdateManagerListener", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used as the target of nonvirtual calls when a member decides it is
		/// running on a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// A managed subclass does not override this, so its GetType() differs from ThresholdType
		/// and calls go nonvirtually to the Java base implementation; without that, base calls from
		/// a C# override would dispatch back into the subclass's Java peer and re-enter the same
		/// override endlessly.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (UpdateManagerListener); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer tells whether this object takes over that
		/// reference or leaves it with the caller.
		/// </summary>
		protected UpdateManagerListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='getExpiryDate' and count(parameter)=0]"
		public virtual unsafe global::Java.Util.Date ExpiryDate {
			[Register ("getExpiryDate", "()Ljava/util/Date;", "GetGetExpiryDateHandler")]
			get {
				// The ID is cached once for the virtual path, while the nonvirtual path looks the
				// ID up on ThresholdClass on every call.
				if (id_getExpiryDate == IntPtr.Zero)
					id_getExpiryDate = JNIEnv.GetMethodID (class_ref, "getExpiryDate", "()Ljava/util/Date;");
				// TransferLocalRef lets the returned Date wrapper take over the local reference
				// produced by the call, so none is left behind.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod  (Handle, id_getExpiryDate), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getExpiryDate", "()Ljava/util/Date;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getExpiryDate;
#pragma warning disable 0169
		/// <summary>
		/// Returned to the runtime when it binds the Java method named in the Register attribute;
		/// the delegate is built once and reused for every instance.
		/// </summary>
		static Delegate GetGetExpiryDateHandler ()
		{
			if (cb_getExpiryDate == null)
				cb_getExpiryDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetExpiryDate);
			return cb_getExpiryDate;
		}

		/// <summary>
		/// Entry point when Java calls getExpiryDate on an object backed by a managed subclass.
		/// </summary>
		static IntPtr n_GetExpiryDate (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the this reference with Java, which still owns it.
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The property read dispatches to any C# override, and ToLocalJniHandle hands Java a
			// new local reference to the result.
			return JNIEnv.ToLocalJniHandle (__this.ExpiryDate);
		}
#pragma warning restore 0169

		static IntPtr id_getExpiryDate;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='getUpdateActivityClass' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Class UpdateActivityClass {
			[Register ("getUpdateActivityClass", "()Ljava/lang/Class;", "GetGetUpdateActivityClassHandler")]
			get {
				if (id_getUpdateActivityClass == IntPtr.Zero)
					id_getUpdateActivityClass = JNIEnv.GetMethodID (class_ref, "getUpdateActivityClass", "()Ljava/lang/Class;");
				// Same dispatch rule as ExpiryDate: a virtual call for the invoker, a nonvirtual
				// call on the Java base class for a managed subclass.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getUpdateActivityClass), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUpdateActivityClass", "()Ljava/lang/Class;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUpdateActivityClass;
#pragma warning disable 0169
		static Delegate GetGetUpdateActivityClassHandler ()
		{
			if (cb_getUpdateActivityClass == null)
				cb_getUpdateActivityClass = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUpdateActivityClass);
			return cb_getUpdateActivityClass;
		}

		static IntPtr n_GetUpdateActivityClass (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Whatever Class the managed property returns, including one chosen by an override,
			// goes back to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.UpdateActivityClass);
		}
#pragma warning restore 0169

		static IntPtr id_getUpdateActivityClass;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='getUpdateFragmentClass' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Class UpdateFragmentClass {
			[Register ("getUpdateFragmentClass", "()Ljava/lang/Class;", "GetGetUpdateFragmentClassHandler")]
			get {
				if (id_getUpdateFragmentClass == IntPtr.Zero)
					id_getUpdateFragmentClass = JNIEnv.GetMethodID (class_ref, "getUpdateFragmentClass", "()Ljava/lang/Class;");
				// The ID is cached once, and only the nonvirtual path looks it up again each call.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getUpdateFragmentClass), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUpdateFragmentClass", "()Ljava/lang/Class;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUpdateFragmentClass;
#pragma warning disable 0169
		static Delegate GetGetUpdateFragmentClassHandler ()
		{
			if (cb_getUpdateFragmentClass == null)
				cb_getUpdateFragmentClass = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUpdateFragmentClass);
			return cb_getUpdateFragmentClass;
		}

		static IntPtr n_GetUpdateFragmentClass (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same round trip as the other getters: the managed value is read and passed back as a
			// local reference.
			return JNIEnv.ToLocalJniHandle (__this.UpdateFragmentClass);
		}
#pragma warning restore 0169

		static IntPtr id_getUpdateFragmentClass;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/constructor[@name='UpdateManagerListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public UpdateManagerListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer already exists for this object, so no second Java
			// instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass the Java object comes from the subclass's own registered
				// Java type, so Java calls to overridden methods reach the n_ entry points;
				// id_ctor is not used on this path.
				if (GetType () != typeof (UpdateManagerListener)) {
					// StartCreateInstance allocates the Java object and SetHandle takes over its
					// local reference before FinishCreateInstance runs the "()V" constructor, so
					// the managed peer is bound before any Java constructor code can call back
					// into it.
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

		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='canUpdateInMarket' and count(parameter)=0]"
		[Register ("canUpdateInMarket", "()Z", "GetCanUpdateInMarketHandler")]
		public virtual unsafe bool CanUpdateInMarket ()
		{
			// Returns the Java boolean, chosen by the same virtual-or-nonvirtual rule as the other
			// members.
			if (id_canUpdateInMarket == IntPtr.Zero)
				id_canUpdateInMarket = JNIEnv.GetMethodID (class_ref, "canUpdateInMarket", "()Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_canUpdateInMarket);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "canUpdateInMarket", "()Z"));
		}

		static Delegate cb_canUpdateInMarket;
#pragma warning disable 0169
		static Delegate GetCanUpdateInMarketHandler ()
		{
			if (cb_canUpdateInMarket == null)
				cb_canUpdateInMarket = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CanUpdateInMarket);
			return cb_canUpdateInMarket;
		}

		/// <summary>
		/// Called from Java; the result of the managed virtual call, including any C# override,
		/// becomes the boolean Java receives.
		/// </summary>
		static bool n_CanUpdateInMarket (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CanUpdateInMarket ();
		}
#pragma warning restore 0169

		static IntPtr id_canUpdateInMarket;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='onBuildExpired' and count(parameter)=0]"
		[Register ("onBuildExpired", "()Z", "GetOnBuildExpiredHandler")]
		public virtual unsafe bool OnBuildExpired ()
		{
			if (id_onBuildExpired == IntPtr.Zero)
				id_onBuildExpired = JNIEnv.GetMethodID (class_ref, "onBuildExpired", "()Z");
			// For the invoker the Java object's own method decides the result; for a managed
			// subclass the Java base implementation does.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_onBuildExpired);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onBuildExpired", "()Z"));
		}

		static Delegate cb_onBuildExpired;
#pragma warning disable 0169
		static Delegate GetOnBuildExpiredHandler ()
		{
			if (cb_onBuildExpired == null)
				cb_onBuildExpired = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnBuildExpired);
			return cb_onBuildExpired;
		}

		static bool n_OnBuildExpired (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// An override of OnBuildExpired decides the boolean returned to the Java caller.
			return __this.OnBuildExpired ();
		}
#pragma warning restore 0169

		static IntPtr id_onBuildExpired;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='onNoUpdateAvailable' and count(parameter)=0]"
		[Register ("onNoUpdateAvailable", "()V", "GetOnNoUpdateAvailableHandler")]
		public virtual unsafe void OnNoUpdateAvailable ()
		{
			if (id_onNoUpdateAvailable == IntPtr.Zero)
				id_onNoUpdateAvailable = JNIEnv.GetMethodID (class_ref, "onNoUpdateAvailable", "()V");
			// No value comes back; the call only runs the Java side of the callback.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onNoUpdateAvailable);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onNoUpdateAvailable", "()V"));
		}

		static Delegate cb_onNoUpdateAvailable;
#pragma warning disable 0169
		static Delegate GetOnNoUpdateAvailableHandler ()
		{
			if (cb_onNoUpdateAvailable == null)
				cb_onNoUpdateAvailable = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnNoUpdateAvailable);
			return cb_onNoUpdateAvailable;
		}

		static void n_OnNoUpdateAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed member, so a C# override receives the Java callback.
			__this.OnNoUpdateAvailable ();
		}
#pragma warning restore 0169

		static IntPtr id_onNoUpdateAvailable;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='onUpdateAvailable' and count(parameter)=0]"
		[Register ("onUpdateAvailable", "()V", "GetOnUpdateAvailableHandler")]
		public virtual unsafe void OnUpdateAvailable ()
		{
			if (id_onUpdateAvailable == IntPtr.Zero)
				id_onUpdateAvailable = JNIEnv.GetMethodID (class_ref, "onUpdateAvailable", "()V");
			// Parameterless overload; its cached ID is kept separate from the two-argument
			// overload's.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onUpdateAvailable);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onUpdateAvailable", "()V"));
		}

		static Delegate cb_onUpdateAvailable;
#pragma warning disable 0169
		static Delegate GetOnUpdateAvailableHandler ()
		{
			if (cb_onUpdateAvailable == null)
				cb_onUpdateAvailable = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnUpdateAvailable);
			return cb_onUpdateAvailable;
		}

		static void n_OnUpdateAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the parameterless managed overload only; the two-argument overload has
			// its own entry point below.
			__this.OnUpdateAvailable ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The ID is held in its own field because the JNI signature differs from the parameterless
		/// overload, though the Java name is the same.
		/// </summary>
		static IntPtr id_onUpdateAvailable;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateManagerListener']/method[@name='onUpdateAvailable' and count(parameter)=2 and parameter[1][@type='org.json.JSONArray'] and parameter[2][@type='java.lang.String']]"
		[Register ("onUpdateAvailable", "(Lorg/json/JSONArray;Ljava/lang/String;)V", "GetOnUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_Handler")]
		public virtual unsafe void OnUpdateAvailable (global::Org.Json.JSONArray p0, string p1)
		{
			if (id_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_ == IntPtr.Zero)
				id_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onUpdateAvailable", "(Lorg/json/JSONArray;Ljava/lang/String;)V");
			// The C# string is copied into a new Java string whose local reference must be
			// released, hence the try/finally.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Arguments go in the order of the JNI signature: the JSONArray handle first, then
				// the Java string.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onUpdateAvailable", "(Lorg/json/JSONArray;Ljava/lang/String;)V"), __args);
			} finally {
				// Runs even if the Java call throws, so the string reference is freed on every
				// path; p0 is not released because the caller still owns that wrapper.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate cb_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_Handler ()
		{
			if (cb_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_ == null)
				cb_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_);
			return cb_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_;
		}

		/// <summary>
		/// Both arguments arrive as references owned by Java, so they are wrapped and read with
		/// DoNotTransfer and not released here.
		/// </summary>
		static void n_OnUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Net.Hockeyapp.Android.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONArray p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONArray> (native_p0, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string's contents into a managed string.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnUpdateAvailable (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_onUpdateAvailable_Lorg_json_JSONArray_Ljava_lang_String_;
	}

	/// <summary>
	/// Concrete subclass of the abstract listener, able to wrap a Java object given only its
	/// handle.
	/// </summary>
	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateManagerListener", DoNotGenerateAcw=true)]
	internal class UpdateManagerListenerInvoker : UpdateManagerListener {

		public UpdateManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Because this returns the invoker's own type, GetType() matches it and every call goes
		/// virtually, so the Java object's own method implementations run.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (UpdateManagerListenerInvoker); }
		}
	}

}
