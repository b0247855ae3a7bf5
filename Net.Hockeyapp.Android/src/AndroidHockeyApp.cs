/*
 * Exposes the Java class net/hockeyapp/android/CrashManagerListener to C# as an abstract managed
 * type whose getters and callbacks can be read from Java or overridden in C#. Each Java method has
 * three parts: a lazily cached method ID, a public virtual member that calls into Java, and a
 * static handler with an n_ trampoline that Java uses to call back into a managed override. Calls
 * from C# choose virtual or nonvirtual JNI dispatch by comparing the runtime type with
 * ThresholdType, so an override that calls base reaches the Java body instead of looping.
 * CrashManagerListenerInvoker is the concrete type used to wrap a Java instance of the abstract
 * class.
 */
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Java.Lang;
using Java.Util;

namespace Net.Hockeyapp.Android {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/CrashManagerListener", DoNotGenerateAcw=true)]
	public abstract partial class CrashManagerListener : global::Net.Hockeyapp.Android.StringListener {

		/// <summary>
		/// Cached handle for the Java class; it starts as zero and is filled by the first FindClass
		/// call through the ref parameter, so later reads skip the class lookup.
		/// </summary>
		static IntPtr java_class_handle;
		/// <summary>
		/// Shadows StringListener's class_ref of the same name, so method IDs in this class are
		/// looked up on CrashManagerListener and not on its base.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass("net/hockeyapp/android/CrashManagerListener", ref java_class_handle);
			}
		}

		/// <summary>
		/// Java class used for nonvirtual calls when the runtime type is a managed subclass; the
		/// Invoker keeps this value and overrides only ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in every wrapper member: equal means the object is a plain
		/// wrapper and the call dispatches virtually in Java; anything else means a managed
		/// subclass, so the call is made nonvirtually on ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CrashManagerListener); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected CrashManagerListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/constructor[@name='CrashManagerListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public CrashManagerListener ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java side already created and attached this peer, so a
			// second Java object must not be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass the runtime instantiates the Java type registered for
				// GetType(), which is what routes Java calls of the listener methods into the C#
				// overrides; SetHandle takes ownership of the returned local reference.
				if (GetType () != typeof (CrashManagerListener)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// The Java no-arg constructor runs only after SetHandle has bound the handle,
					// so callbacks made during that constructor can already find this managed
					// object.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Reached only when the runtime type is exactly this class; the constructor ID is
				// looked up once and kept in id_ctor.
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
		/// Delegate kept for the life of the process; GetGetContactHandler is named in the Register
		/// attribute on Contact and supplies the native callback when a Java subclass's getContact
		/// is bound to managed code.
		/// </summary>
		static Delegate cb_getContact;
		#pragma warning disable 0169
		static Delegate GetGetContactHandler ()
		{
			if (cb_getContact == null)
				cb_getContact = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContact);
			return cb_getContact;
		}

		/// <summary>
		/// Entry point Java calls with the JNI environment and a reference to the receiver; it
		/// resolves the managed peer and reads the virtual Contact, so a C# override supplies the
		/// value.
		/// </summary>
		static IntPtr n_GetContact (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the calling Java frame and must not be
			// released here.
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string reference that is returned to
			// the Java caller.
			return JNIEnv.NewString (__this.Contact);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Method ID for getContact, looked up on CrashManagerListener on first use; zero means not
		/// yet resolved.
		/// </summary>
		static IntPtr id_getContact;
		public virtual string Contact {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getContact' and count(parameter)=0]"
			[Register ("getContact", "()Ljava/lang/String;", "GetGetContactHandler")]
			get {
				if (id_getContact == IntPtr.Zero)
					id_getContact = JNIEnv.GetMethodID (class_ref, "getContact", "()Ljava/lang/String;");
				// GetString converts the returned Java string and, with TransferLocalRef, deletes
				// the local reference afterwards; the nonvirtual branch looks its method ID up on
				// every call instead of using the cache.
				try {
					// Example: a CrashManagerListenerInvoker wrapping a Java listener takes the
					// first branch and runs that object's own getContact; a C# subclass whose
					// Contact override calls base.Contact takes the second, which runs
					// CrashManagerListener's Java body without re-entering the override through
					// n_GetContact.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getContact), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getContact", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same pattern as Contact for Java getDescription: the handler caches the trampoline,
		/// which returns the override's string to Java as a new Java string.
		/// </summary>
		static Delegate cb_getDescription;
		#pragma warning disable 0169
		static Delegate GetGetDescriptionHandler ()
		{
			if (cb_getDescription == null)
				cb_getDescription = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDescription);
			return cb_getDescription;
		}

		static IntPtr n_GetDescription (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Description);
		}
		#pragma warning restore 0169

		static IntPtr id_getDescription;
		public virtual string Description {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getDescription' and count(parameter)=0]"
			[Register ("getDescription", "()Ljava/lang/String;", "GetGetDescriptionHandler")]
			get {
				if (id_getDescription == IntPtr.Zero)
					id_getDescription = JNIEnv.GetMethodID (class_ref, "getDescription", "()Ljava/lang/String;");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getDescription), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDescription", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same pattern for getUserID; the three string getters differ only in the Java method they
		/// bind and their separate static caches.
		/// </summary>
		static Delegate cb_getUserID;
		#pragma warning disable 0169
		static Delegate GetGetUserIDHandler ()
		{
			if (cb_getUserID == null)
				cb_getUserID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserID);
			return cb_getUserID;
		}

		static IntPtr n_GetUserID (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.UserID);
		}
		#pragma warning restore 0169

		static IntPtr id_getUserID;
		public virtual string UserID {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getUserID' and count(parameter)=0]"
			[Register ("getUserID", "()Ljava/lang/String;", "GetGetUserIDHandler")]
			get {
				if (id_getUserID == IntPtr.Zero)
					id_getUserID = JNIEnv.GetMethodID (class_ref, "getUserID", "()Ljava/lang/String;");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getUserID), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUserID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Boolean members use a Func returning bool: the JNI signature ()Z maps Java boolean to C#
		/// bool, so no string conversion happens in either direction.
		/// </summary>
		static Delegate cb_ignoreDefaultHandler;
		#pragma warning disable 0169
		static Delegate GetIgnoreDefaultHandlerHandler ()
		{
			if (cb_ignoreDefaultHandler == null)
				cb_ignoreDefaultHandler = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IgnoreDefaultHandler);
			return cb_ignoreDefaultHandler;
		}

		static bool n_IgnoreDefaultHandler (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IgnoreDefaultHandler ();
		}
		#pragma warning restore 0169

		static IntPtr id_ignoreDefaultHandler;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='ignoreDefaultHandler' and count(parameter)=0]"
		[Register ("ignoreDefaultHandler", "()Z", "GetIgnoreDefaultHandlerHandler")]
		public virtual bool IgnoreDefaultHandler ()
		{
			if (id_ignoreDefaultHandler == IntPtr.Zero)
				id_ignoreDefaultHandler = JNIEnv.GetMethodID (class_ref, "ignoreDefaultHandler", "()Z");
			try {
				// CallBooleanMethod returns the Java result directly; the two branches follow the
				// same ThresholdType rule as Contact.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_ignoreDefaultHandler);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ignoreDefaultHandler", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// includeDeviceData follows the boolean pattern of ignoreDefaultHandler, with its own
		/// cached delegate and method ID.
		/// </summary>
		static Delegate cb_includeDeviceData;
		#pragma warning disable 0169
		static Delegate GetIncludeDeviceDataHandler ()
		{
			if (cb_includeDeviceData == null)
				cb_includeDeviceData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IncludeDeviceData);
			return cb_includeDeviceData;
		}

		static bool n_IncludeDeviceData (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IncludeDeviceData ();
		}
		#pragma warning restore 0169

		static IntPtr id_includeDeviceData;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='includeDeviceData' and count(parameter)=0]"
		[Register ("includeDeviceData", "()Z", "GetIncludeDeviceDataHandler")]
		public virtual bool IncludeDeviceData ()
		{
			if (id_includeDeviceData == IntPtr.Zero)
				id_includeDeviceData = JNIEnv.GetMethodID (class_ref, "includeDeviceData", "()Z");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_includeDeviceData);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "includeDeviceData", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// includeDeviceIdentifier repeats the boolean pattern; each member keeps separate static
		/// caches, so one lookup never serves another method.
		/// </summary>
		static Delegate cb_includeDeviceIdentifier;
		#pragma warning disable 0169
		static Delegate GetIncludeDeviceIdentifierHandler ()
		{
			if (cb_includeDeviceIdentifier == null)
				cb_includeDeviceIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IncludeDeviceIdentifier);
			return cb_includeDeviceIdentifier;
		}

		static bool n_IncludeDeviceIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IncludeDeviceIdentifier ();
		}
		#pragma warning restore 0169

		static IntPtr id_includeDeviceIdentifier;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='includeDeviceIdentifier' and count(parameter)=0]"
		[Register ("includeDeviceIdentifier", "()Z", "GetIncludeDeviceIdentifierHandler")]
		public virtual bool IncludeDeviceIdentifier ()
		{
			if (id_includeDeviceIdentifier == IntPtr.Zero)
				id_includeDeviceIdentifier = JNIEnv.GetMethodID (class_ref, "includeDeviceIdentifier", "()Z");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_includeDeviceIdentifier);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "includeDeviceIdentifier", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// Void callbacks with signature ()V use an Action instead of a Func, since no value goes
		/// back to Java.
		/// </summary>
		static Delegate cb_onConfirmedCrashesFound;
		#pragma warning disable 0169
		static Delegate GetOnConfirmedCrashesFoundHandler ()
		{
			if (cb_onConfirmedCrashesFound == null)
				cb_onConfirmedCrashesFound = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnConfirmedCrashesFound);
			return cb_onConfirmedCrashesFound;
		}

		/// <summary>
		/// Java invokes this on a managed subclass; it calls the C# override of
		/// OnConfirmedCrashesFound on the resolved peer.
		/// </summary>
		static void n_OnConfirmedCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnConfirmedCrashesFound ();
		}
		#pragma warning restore 0169

		static IntPtr id_onConfirmedCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onConfirmedCrashesFound' and count(parameter)=0]"
		[Register ("onConfirmedCrashesFound", "()V", "GetOnConfirmedCrashesFoundHandler")]
		public virtual void OnConfirmedCrashesFound ()
		{
			if (id_onConfirmedCrashesFound == IntPtr.Zero)
				id_onConfirmedCrashesFound = JNIEnv.GetMethodID (class_ref, "onConfirmedCrashesFound", "()V");
			try {
				// The base implementation runs the Java onConfirmedCrashesFound; an override that
				// does not call base never reaches that Java body.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onConfirmedCrashesFound);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onConfirmedCrashesFound", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// onCrashesFound is the only on* member whose Java signature ()Z returns a boolean, so its
		/// trampoline is a Func and the override's result flows back to Java.
		/// </summary>
		static Delegate cb_onCrashesFound;
		#pragma warning disable 0169
		static Delegate GetOnCrashesFoundHandler ()
		{
			if (cb_onCrashesFound == null)
				cb_onCrashesFound = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnCrashesFound);
			return cb_onCrashesFound;
		}

		static bool n_OnCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnCrashesFound ();
		}
		#pragma warning restore 0169

		static IntPtr id_onCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesFound' and count(parameter)=0]"
		[Register ("onCrashesFound", "()Z", "GetOnCrashesFoundHandler")]
		public virtual bool OnCrashesFound ()
		{
			if (id_onCrashesFound == IntPtr.Zero)
				id_onCrashesFound = JNIEnv.GetMethodID (class_ref, "onCrashesFound", "()Z");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_onCrashesFound);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onCrashesFound", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// onCrashesNotSent, onCrashesSent, onNewCrashesFound and onUserDeniedCrashes all use the
		/// void ()V pattern of onConfirmedCrashesFound.
		/// </summary>
		static Delegate cb_onCrashesNotSent;
		#pragma warning disable 0169
		static Delegate GetOnCrashesNotSentHandler ()
		{
			if (cb_onCrashesNotSent == null)
				cb_onCrashesNotSent = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCrashesNotSent);
			return cb_onCrashesNotSent;
		}

		static void n_OnCrashesNotSent (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCrashesNotSent ();
		}
		#pragma warning restore 0169

		static IntPtr id_onCrashesNotSent;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesNotSent' and count(parameter)=0]"
		[Register ("onCrashesNotSent", "()V", "GetOnCrashesNotSentHandler")]
		public virtual void OnCrashesNotSent ()
		{
			if (id_onCrashesNotSent == IntPtr.Zero)
				id_onCrashesNotSent = JNIEnv.GetMethodID (class_ref, "onCrashesNotSent", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onCrashesNotSent);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onCrashesNotSent", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Void callback for onCrashesSent; its Action delegate is created once and reused for
		/// every later registration request.
		/// </summary>
		static Delegate cb_onCrashesSent;
		#pragma warning disable 0169
		static Delegate GetOnCrashesSentHandler ()
		{
			if (cb_onCrashesSent == null)
				cb_onCrashesSent = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCrashesSent);
			return cb_onCrashesSent;
		}

		static void n_OnCrashesSent (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCrashesSent ();
		}
		#pragma warning restore 0169

		static IntPtr id_onCrashesSent;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesSent' and count(parameter)=0]"
		[Register ("onCrashesSent", "()V", "GetOnCrashesSentHandler")]
		public virtual void OnCrashesSent ()
		{
			if (id_onCrashesSent == IntPtr.Zero)
				id_onCrashesSent = JNIEnv.GetMethodID (class_ref, "onCrashesSent", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onCrashesSent);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onCrashesSent", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Void callback for onNewCrashesFound, wired the same way through its own handler and
		/// trampoline.
		/// </summary>
		static Delegate cb_onNewCrashesFound;
		#pragma warning disable 0169
		static Delegate GetOnNewCrashesFoundHandler ()
		{
			if (cb_onNewCrashesFound == null)
				cb_onNewCrashesFound = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnNewCrashesFound);
			return cb_onNewCrashesFound;
		}

		static void n_OnNewCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnNewCrashesFound ();
		}
		#pragma warning restore 0169

		static IntPtr id_onNewCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onNewCrashesFound' and count(parameter)=0]"
		[Register ("onNewCrashesFound", "()V", "GetOnNewCrashesFoundHandler")]
		public virtual void OnNewCrashesFound ()
		{
			if (id_onNewCrashesFound == IntPtr.Zero)
				id_onNewCrashesFound = JNIEnv.GetMethodID (class_ref, "onNewCrashesFound", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onNewCrashesFound);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onNewCrashesFound", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Void callback for onUserDeniedCrashes, the last of the ()V members.
		/// </summary>
		static Delegate cb_onUserDeniedCrashes;
		#pragma warning disable 0169
		static Delegate GetOnUserDeniedCrashesHandler ()
		{
			if (cb_onUserDeniedCrashes == null)
				cb_onUserDeniedCrashes = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnUserDeniedCrashes);
			return cb_onUserDeniedCrashes;
		}

		static void n_OnUserDeniedCrashes (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnUserDeniedCrashes ();
		}
		#pragma warning restore 0169

		static IntPtr id_onUserDeniedCrashes;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onUserDeniedCrashes' and count(parameter)=0]"
		[Register ("onUserDeniedCrashes", "()V", "GetOnUserDeniedCrashesHandler")]
		public virtual void OnUserDeniedCrashes ()
		{
			if (id_onUserDeniedCrashes == IntPtr.Zero)
				id_onUserDeniedCrashes = JNIEnv.GetMethodID (class_ref, "onUserDeniedCrashes", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onUserDeniedCrashes);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onUserDeniedCrashes", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// shouldAutoUploadCrashes is the last boolean member and follows the ignoreDefaultHandler
		/// pattern.
		/// </summary>
		static Delegate cb_shouldAutoUploadCrashes;
		#pragma warning disable 0169
		static Delegate GetShouldAutoUploadCrashesHandler ()
		{
			if (cb_shouldAutoUploadCrashes == null)
				cb_shouldAutoUploadCrashes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldAutoUploadCrashes);
			return cb_shouldAutoUploadCrashes;
		}

		static bool n_ShouldAutoUploadCrashes (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Hockeyapp.Android.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldAutoUploadCrashes ();
		}
		#pragma warning restore 0169

		static IntPtr id_shouldAutoUploadCrashes;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='shouldAutoUploadCrashes' and count(parameter)=0]"
		[Register ("shouldAutoUploadCrashes", "()Z", "GetShouldAutoUploadCrashesHandler")]
		public virtual bool ShouldAutoUploadCrashes ()
		{
			if (id_shouldAutoUploadCrashes == IntPtr.Zero)
				id_shouldAutoUploadCrashes = JNIEnv.GetMethodID (class_ref, "shouldAutoUploadCrashes", "()Z");
			try {
				// A wrapper whose runtime type is exactly ThresholdType dispatches virtually, so
				// the Java object's own implementation decides the answer.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_shouldAutoUploadCrashes);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "shouldAutoUploadCrashes", "()Z"));
			} finally {
			}
		}
	}
	/// <summary>
	/// Concrete subclass used to wrap Java instances, since the abstract CrashManagerListener
	/// cannot be constructed; overriding ThresholdType makes GetType() equal it, so every inherited
	/// member dispatches virtually to the Java object's own implementation.
	/// </summary>
	[global::Android.Runtime.Register ("net/hockeyapp/android/CrashManagerListener", DoNotGenerateAcw=true)]
	internal class CrashManagerListenerInvoker : global::Net.Hockeyapp.Android.CrashManagerListener {

		/// <summary>
		/// Only takes over an existing Java handle; no constructor here creates a Java object.
		/// </summary>
		public CrashManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		protected override global::System.Type ThresholdType {
			get { return typeof (CrashManagerListenerInvoker); }
		}
	}
}
