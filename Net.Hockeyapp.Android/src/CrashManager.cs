/*
 * Wraps the static methods of a Java crash-handling class so C# code can call them through JNI.
 * Each wrapper finds the class through class_ref, looks up its method ID once by its exact JNI
 * signature and caches it in its own static IntPtr. It then packs the arguments into a
 * stack-allocated JValue array and calls CallStaticVoidMethod or CallStaticIntMethod. Context,
 * listener and WeakReference arguments go across as their existing handles. Each string argument
 * becomes a new local reference through NewString and is deleted in a finally block after the
 * call. The overloads of Register and Initialize map to separate Java overloads, each with its own
 * cached ID.
 */
using Android;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang.Ref;
using System;
using Java.IO;

namespace Net.Hockeyapp.Android
{
    /// <summary>
    /// The registered Java name has to match the Java class exactly, because class_ref resolves it
    /// by that string.
    /// </summary>
    [Register("net/hockeyapp/android/CrashManager", DoNotGenerateAcw = true)]
    public class CrashManager : Java.Lang.Object
    {
        /// <summary>
        /// Holds the class reference after the first lookup; it is IntPtr.Zero until then.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// FindClass takes the cache field by ref, so only the first access does a real lookup.
        /// </summary>
        internal static IntPtr class_ref => JNIEnv.FindClass("net/hockeyapp/android/CrashManager", ref java_class_handle);

        /// <summary>
        /// Lets the base class tell calls on this type apart from calls on a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass => class_ref;

        protected override Type ThresholdType => typeof(CrashManager);

        /// <summary>
        /// Wraps an existing Java object; transfer decides whether this wrapper owns the reference.
        /// </summary>
        protected CrashManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached constructor ID, filled on the first direct construction.
        /// </summary>
        static IntPtr id_ctor;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/constructor[@name='CrashManager' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        public unsafe CrashManager() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java peer is already bound, so no second Java object is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            // A subclass has its Java type created from GetType() instead of through this class's
            // constructor ID.
            if (GetType() != typeof(CrashManager))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, "()V");
                return;
            }

            // Allocation and the constructor call are two separate steps with SetHandle between
            // them, so the wrapper holds the handle before the constructor runs.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID(class_ref, "<init>", "()V");
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor);

        }

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='deleteStackTraces' and count(parameter)=1 and parameter[1][@type='java.lang.ref.WeakReference']]"
        [Register("deleteStackTraces", "(Ljava/lang/ref/WeakReference;)V", "")]
        public static unsafe void DeleteStackTraces(Java.Lang.Ref.WeakReference p0)
        {
            // The descriptor names the Java WeakReference type; if it does not match the Java
            // method exactly, GetStaticMethodID fails.
            if (id_deleteStackTraces_Ljava_lang_ref_WeakReference_ == IntPtr.Zero)
                id_deleteStackTraces_Ljava_lang_ref_WeakReference_ = JNIEnv.GetStaticMethodID(class_ref, "deleteStackTraces", "(Ljava/lang/ref/WeakReference;)V");

            // One stack slot per Java parameter; the array is freed when the method returns.
            JValue* __args = stackalloc JValue[1];
            // p0 is the Java WeakReference wrapper, not the .NET WeakReference type, and its
            // handle is passed unchanged.
            __args[0] = new JValue(p0);
            JNIEnv.CallStaticVoidMethod(class_ref, id_deleteStackTraces_Ljava_lang_ref_WeakReference_, __args);
        }
        static IntPtr id_deleteStackTraces_Ljava_lang_ref_WeakReference_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='execute' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("execute", "(Landroid/content/Context;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void Execute(Context p0, CrashManagerListener p1)
        {
            // Each method signature has its own ID, so every wrapper keeps a separate cache field.
            if (id_execute_Landroid_content_Context_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_execute_Landroid_content_Context_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "execute", "(Landroid/content/Context;Lnet/hockeyapp/android/CrashManagerListener;)V");

            // Two slots, filled in the Java parameter order: Context first, then the listener.
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0);
            // The listener goes across as its Java handle; the Java side receives that object, not
            // a copy.
            __args[1] = new JValue(p1);
            JNIEnv.CallStaticVoidMethod(class_ref, id_execute_Landroid_content_Context_Lnet_hockeyapp_android_CrashManagerListener_, __args);
        }
        static IntPtr id_execute_Landroid_content_Context_Lnet_hockeyapp_android_CrashManagerListener_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='hasStackTraces' and count(parameter)=1 and parameter[1][@type='java.lang.ref.WeakReference']]"
        [Register("hasStackTraces", "(Ljava/lang/ref/WeakReference;)I", "")]
        public static unsafe int HasStackTraces(Java.Lang.Ref.WeakReference p0)
        {
            if (id_hasStackTraces_Ljava_lang_ref_WeakReference_ == IntPtr.Zero)
                id_hasStackTraces_Ljava_lang_ref_WeakReference_ = JNIEnv.GetStaticMethodID(class_ref, "hasStackTraces", "(Ljava/lang/ref/WeakReference;)I");

            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            // CallStaticIntMethod returns the Java int directly; this wrapper gives no meaning to
            // particular values.
            var __ret = JNIEnv.CallStaticIntMethod(class_ref, id_hasStackTraces_Ljava_lang_ref_WeakReference_, __args);
            return __ret;
        }
        static IntPtr id_hasStackTraces_Ljava_lang_ref_WeakReference_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void Initialize(Context p0, string p1, string p2, CrashManagerListener p3)
        {
            // This four-argument overload and the three-argument one below share a Java name but
            // differ in descriptor, so each resolves and caches its own ID.
            if (id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V");
            // Each C# string becomes a Java string and a local reference owned by this method; the
            // two references go into slots 1 and 2 in parameter order.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            IntPtr native_p2 = JNIEnv.NewString(p2);
            try
            {
                // Slots follow the Java signature: Context, String, String, listener.
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(native_p2);
                __args[3] = new JValue(p3);
                // The string arguments are only local references, valid for the duration of the
                // call.
                JNIEnv.CallStaticVoidMethod(class_ref, id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_, __args);
            }
            finally
            {
                // Both references are deleted whether the call returns or throws; if the Java side
                // keeps the strings, it holds its own references.
                JNIEnv.DeleteLocalRef(native_p1);
                JNIEnv.DeleteLocalRef(native_p2);
            }
        }
        static IntPtr id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("initialize", "(Landroid/content/Context;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void Initialize(Context p0, string p1, CrashManagerListener p2)
        {
            // Separate cache from the four-argument Initialize because the descriptor differs.
            if (id_initialize_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_initialize_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "initialize", "(Landroid/content/Context;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V");
            // Only one string argument here, so only one local reference to create and free.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            try
            {
                // Slots follow the signature: Context, String, listener.
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                JNIEnv.CallStaticVoidMethod(class_ref, id_initialize_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_, __args);
            }
            finally
            {
                // Freed in finally so an exception from the call does not leave the reference
                // behind.
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }
        static IntPtr id_initialize_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='register' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [Register("register", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
        public static unsafe void Register(Context p0, string p1)
        {
            // The two-argument Register overload has no listener, so its descriptor ends after the
            // String parameter.
            if (id_register_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
                id_register_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "register", "(Landroid/content/Context;Ljava/lang/String;)V");
            // Converted before the try, so the finally block always has a reference to delete.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            try
            {
                // Two slots: the Context handle and the new string reference.
                JValue* __args = stackalloc JValue[2];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                JNIEnv.CallStaticVoidMethod(class_ref, id_register_Landroid_content_Context_Ljava_lang_String_, __args);
            }
            finally
            {
                // The local reference is released after the Java method has returned.
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }
        static IntPtr id_register_Landroid_content_Context_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='register' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("register", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void Register(Context p0, string p1, string p2, CrashManagerListener p3)
        {
            // The widest Register overload: Context, two strings and a listener, each mapped by
            // position to the Java parameters.
            if (id_register_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_register_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "register", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V");
            // Two local references are created in parameter order and freed together below.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            IntPtr native_p2 = JNIEnv.NewString(p2);
            try
            {
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(native_p2);
                __args[3] = new JValue(p3);
                // Slot order must match the descriptor; swapping the two strings would swap their
                // meaning on the Java side, because both have the same type.
                JNIEnv.CallStaticVoidMethod(class_ref, id_register_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_, __args);
            }
            finally
            {
                // Both string references are released in finally, whatever the outcome of the
                // call.
                JNIEnv.DeleteLocalRef(native_p1);
                JNIEnv.DeleteLocalRef(native_p2);
            }
        }
        static IntPtr id_register_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='register' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("register", "(Landroid/content/Context;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void Register(Context p0, string p1, CrashManagerListener p2)
        {
            // Three-argument Register has its own descriptor and cache, distinct from both other
            // Register overloads.
            if (id_register_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_register_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "register", "(Landroid/content/Context;Ljava/lang/String;Lnet/hockeyapp/android/CrashManagerListener;)V");
            // The single string argument becomes one local reference, freed below.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            try
            {
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                JNIEnv.CallStaticVoidMethod(class_ref, id_register_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_, __args);
            }
            finally
            {
                // Deleted in finally, as in every wrapper that converts a string.
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }
        static IntPtr id_register_Landroid_content_Context_Ljava_lang_String_Lnet_hockeyapp_android_CrashManagerListener_;

        // Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManager']/method[@name='submitStackTraces' and count(parameter)=2 and parameter[1][@type='java.lang.ref.WeakReference'] and parameter[2][@type='net.hockeyapp.android.CrashManagerListener']]"
        [Register("submitStackTraces", "(Ljava/lang/ref/WeakReference;Lnet/hockeyapp/android/CrashManagerListener;)V", "")]
        public static unsafe void SubmitStackTraces(Java.Lang.Ref.WeakReference p0, CrashManagerListener p1)
        {
            // Looked up once; the descriptor pairs a WeakReference with a listener.
            if (id_submitStackTraces_Ljava_lang_ref_WeakReference_Lnet_hockeyapp_android_CrashManagerListener_ == IntPtr.Zero)
                id_submitStackTraces_Ljava_lang_ref_WeakReference_Lnet_hockeyapp_android_CrashManagerListener_ = JNIEnv.GetStaticMethodID(class_ref, "submitStackTraces", "(Ljava/lang/ref/WeakReference;Lnet/hockeyapp/android/CrashManagerListener;)V");

            // No strings here, so the handles go in directly and nothing needs freeing afterwards.
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            // Passes both handles in signature order to the Java static method.
            JNIEnv.CallStaticVoidMethod(class_ref, id_submitStackTraces_Ljava_lang_ref_WeakReference_Lnet_hockeyapp_android_CrashManagerListener_, __args);
        }
        static IntPtr id_submitStackTraces_Ljava_lang_ref_WeakReference_Lnet_hockeyapp_android_CrashManagerListener_;
    }

}
