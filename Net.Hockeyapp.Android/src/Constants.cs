/*
 * Exposes a Java class's static fields and two of its static methods to C# through JNI, so its
 * string fields can be read and written as ordinary static properties. Each property finds the
 * Java class through class_ref, looks up its field ID once and keeps it in a static IntPtr. It
 * then reads with GetStaticObjectField or writes with SetStaticField. Strings cross the boundary
 * as JNI local references: getters hand the reference to GetString, and setters create one with
 * NewString and delete it in a finally block. Four members are C# const literals and make no JNI
 * call.
 */
using Android.Runtime;
using System;
using System.Text;

namespace Net.Hockeyapp.Android
{
    /// <summary>
    /// DoNotGenerateAcw marks this as a wrapper over an existing Java class, so the registered name
    /// has to match that class exactly or the FindClass lookup behind class_ref fails.
    /// </summary>
    [Register("net/hockeyapp/android/Constants", DoNotGenerateAcw = true)]
    public class Constants : Java.Lang.Object
    {
        /// <summary>
        /// Holds the JNI class reference once it is found; it stays IntPtr.Zero until class_ref is
        /// first read.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Every JNI call in this class goes through this property; FindClass receives
        /// java_class_handle by ref, so it can store the lookup and later reads reuse it.
        /// </summary>
        internal static IntPtr class_ref => JNIEnv.FindClass("net/hockeyapp/android/Constants", ref java_class_handle);

        /// <summary>
        /// ThresholdClass and ThresholdType let the Java.Lang.Object base tell a call on this exact
        /// type apart from a call on a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass => class_ref;

        protected override Type ThresholdType => typeof(Constants);

        /// <summary>
        /// Used when the runtime wraps an existing Java object; transfer says whether this wrapper
        /// takes over the reference it is given.
        /// </summary>
        protected Constants(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps to the Java static String field of the same name, so a write here changes the value
        /// that Java code reads and the other way round.
        /// </summary>
        [Register("ANDROID_VERSION")]
        public static string AndroidVersion
        {
            get
            {
                // A field ID stays valid while the class is loaded, so it is looked up only on
                // first use; the descriptor must match the Java field's type or GetStaticFieldID
                // fails.
                if (ANDROID_VERSION_jfieldId == IntPtr.Zero)
                    ANDROID_VERSION_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "ANDROID_VERSION", "Ljava/lang/String;");
                // The JNI read returns a local reference to the Java string, not a managed string.
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, ANDROID_VERSION_jfieldId);
                // TransferLocalRef hands that local reference to GetString, which releases it
                // after copying the text, so repeated reads do not pile up references.
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // The setter checks the same cache as the getter, so whichever accessor runs first
                // does the lookup.
                if (ANDROID_VERSION_jfieldId == IntPtr.Zero)
                    ANDROID_VERSION_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "ANDROID_VERSION", "Ljava/lang/String;");
                // NewString creates a fresh Java string and a local reference to it that this
                // method owns and must free.
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, ANDROID_VERSION_jfieldId, native_value);
                }
                finally
                {
                    // Runs even if SetStaticField throws; the static field keeps its own reference
                    // to the string, so deleting the local one does not clear the field.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        /// <summary>
        /// Cached field ID for ANDROID_VERSION; zero means it has not been looked up yet.
        /// </summary>
        static IntPtr ANDROID_VERSION_jfieldId;

        /// <summary>
        /// Same lookup, read and write steps as AndroidVersion, applied to the APP_PACKAGE field
        /// with its own cached ID.
        /// </summary>
        [Register("APP_PACKAGE")]
        public static string AppPackage
        {
            get
            {
                if (APP_PACKAGE_jfieldId == IntPtr.Zero)
                    APP_PACKAGE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_PACKAGE", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, APP_PACKAGE_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (APP_PACKAGE_jfieldId == IntPtr.Zero)
                    APP_PACKAGE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_PACKAGE", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, APP_PACKAGE_jfieldId, native_value);
                }
                finally
                {
                    // Deleted in finally for the same reason as in the other setters: each write
                    // creates one local reference.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr APP_PACKAGE_jfieldId;

        /// <summary>
        /// Same pattern over APP_VERSION; it is a separate Java field from APP_VERSION_NAME below,
        /// and each has its own ID cache.
        /// </summary>
        [Register("APP_VERSION")]
        public static string AppVersion
        {
            get
            {
                if (APP_VERSION_jfieldId == IntPtr.Zero)
                    APP_VERSION_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_VERSION", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, APP_VERSION_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (APP_VERSION_jfieldId == IntPtr.Zero)
                    APP_VERSION_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_VERSION", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, APP_VERSION_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr APP_VERSION_jfieldId;

        /// <summary>
        /// Same pattern over the APP_VERSION_NAME field.
        /// </summary>
        [Register("APP_VERSION_NAME")]
        public static string AppVersionName
        {
            get
            {
                if (APP_VERSION_NAME_jfieldId == IntPtr.Zero)
                    APP_VERSION_NAME_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_VERSION_NAME", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, APP_VERSION_NAME_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (APP_VERSION_NAME_jfieldId == IntPtr.Zero)
                    APP_VERSION_NAME_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "APP_VERSION_NAME", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, APP_VERSION_NAME_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr APP_VERSION_NAME_jfieldId;

        /// <summary>
        /// A C# const is compiled into callers as a literal, so unlike the properties above it is
        /// never read from the Java class at run time.
        /// </summary>
        [Register("BASE_URL")]
        public const string BaseUrl = "https://sdk.hockeyapp.net/";

        /// <summary>
        /// Same pattern over CRASH_IDENTIFIER; the getter re-reads the Java field on every access,
        /// so any change made on the Java side shows up here.
        /// </summary>
        [Register("CRASH_IDENTIFIER")]
        public static string CrashIdentifier
        {
            get
            {
                if (CRASH_IDENTIFIER_jfieldId == IntPtr.Zero)
                    CRASH_IDENTIFIER_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CRASH_IDENTIFIER", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, CRASH_IDENTIFIER_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (CRASH_IDENTIFIER_jfieldId == IntPtr.Zero)
                    CRASH_IDENTIFIER_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CRASH_IDENTIFIER", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, CRASH_IDENTIFIER_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr CRASH_IDENTIFIER_jfieldId;

        /// <summary>
        /// Same pattern over FILES_PATH, with the value held as a string rather than a File.
        /// </summary>
        [Register("FILES_PATH")]
        public static string FilesPath
        {
            get
            {
                if (FILES_PATH_jfieldId == IntPtr.Zero)
                    FILES_PATH_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "FILES_PATH", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, FILES_PATH_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (FILES_PATH_jfieldId == IntPtr.Zero)
                    FILES_PATH_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "FILES_PATH", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, FILES_PATH_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr FILES_PATH_jfieldId;

        /// <summary>
        /// Same pattern over PHONE_MANUFACTURER.
        /// </summary>
        [Register("PHONE_MANUFACTURER")]
        public static string PhoneManufacturer
        {
            get
            {
                if (PHONE_MANUFACTURER_jfieldId == IntPtr.Zero)
                    PHONE_MANUFACTURER_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PHONE_MANUFACTURER", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, PHONE_MANUFACTURER_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (PHONE_MANUFACTURER_jfieldId == IntPtr.Zero)
                    PHONE_MANUFACTURER_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PHONE_MANUFACTURER", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, PHONE_MANUFACTURER_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr PHONE_MANUFACTURER_jfieldId;

        /// <summary>
        /// Same pattern over PHONE_MODEL.
        /// </summary>
        [Register("PHONE_MODEL")]
        public static string PhoneModel
        {
            get
            {
                if (PHONE_MODEL_jfieldId == IntPtr.Zero)
                    PHONE_MODEL_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PHONE_MODEL", "Ljava/lang/String;");
                IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, PHONE_MODEL_jfieldId);
                return JNIEnv.GetString(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (PHONE_MODEL_jfieldId == IntPtr.Zero)
                    PHONE_MODEL_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PHONE_MODEL", "Ljava/lang/String;");
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JNIEnv.SetStaticField(class_ref, PHONE_MODEL_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
        static IntPtr PHONE_MODEL_jfieldId;

        /// <summary>
        /// Like BaseUrl, a compile-time literal that makes no JNI call.
        /// </summary>
        [Register("SDK_NAME")]
        public const string SdkName = "HockeySDK";

        [Register("SDK_VERSION")]
        public const string SdkVersion = "3.5.0";

        [Register("TAG")]
        public const string Tag = "HockeyApp";

        /// <summary>
        /// Cached method ID of the no-argument Java constructor, shared by every direct instance.
        /// </summary>
        static IntPtr id_ctor;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='Constants']/constructor[@name='Constants' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        public unsafe Constants() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means a Java object is already bound to this wrapper, so no second
            // one is created.
            if (Handle != IntPtr.Zero)
                return;

            // A managed subclass needs its own Java type created, found from GetType(), rather
            // than this class's constructor ID.
            if (GetType() != typeof(Constants))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, "()V");
                return;
            }

            // Direct instances look up the constructor ID once; allocation and the constructor
            // call happen in two steps, with SetHandle in between, so the wrapper holds the handle
            // before the Java constructor runs.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor);

        }

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='Constants']/method[@name='getHockeyAppStorageDir' and count(parameter)=0]"
        public static Java.IO.File HockeyAppStorageDir
        {
            // Calls the Java static method on every read and caches nothing, so each access
            // crosses JNI and returns a freshly wrapped File.
            [Register("getHockeyAppStorageDir", "()Ljava/io/File;", "GetGetHockeyAppStorageDirHandler")]
            get
            {
                if (id_getHockeyAppStorageDir == IntPtr.Zero)
                    id_getHockeyAppStorageDir = JNIEnv.GetStaticMethodID(class_ref, "getHockeyAppStorageDir", "()Ljava/io/File;");
                try
                {
                    // TransferLocalRef lets GetObject take over the local reference that the call
                    // returns, so the wrapper owns it.
                    return Java.Lang.Object.GetObject<Java.IO.File>(JNIEnv.CallStaticObjectMethod(class_ref, id_getHockeyAppStorageDir), JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }
        static IntPtr id_getHockeyAppStorageDir;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='Constants']/method[@name='loadFromContext' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [Register("loadFromContext", "(Landroid/content/Context;)V", "")]
        public unsafe static void LoadFromContext(global::Android.Content.Context p0)
        {
            // Method ID looked up on first call with the exact descriptor and reused afterwards.
            if (id_loadFromContext_Landroid_content_Context_ == IntPtr.Zero)
                id_loadFromContext_Landroid_content_Context_ = JNIEnv.GetStaticMethodID(class_ref, "loadFromContext", "(Landroid/content/Context;)V");

            // A one-slot stack array holds the argument; JValue(p0) uses the Context's existing
            // handle, so this method creates no local reference and has nothing to delete.
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallStaticVoidMethod(class_ref, id_loadFromContext_Landroid_content_Context_, __args);
        }
        /// <summary>
        /// Cached method ID for loadFromContext; zero until the first call.
        /// </summary>
        static IntPtr id_loadFromContext_Landroid_content_Context_;
    }

}
