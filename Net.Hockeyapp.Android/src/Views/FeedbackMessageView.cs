/*
 * Wraps a Java LinearLayout subclass that shows one feedback message, so C# can create it and set
 * its author, date and message text and its colors. Each call from C# looks up a JNI method id
 * once, keeps it in a static field, and invokes the Java method on Handle. When Java calls one of
 * these methods on an instance of a managed subclass, a static n_ callback finds the managed peer
 * and runs the virtual C# method, so overrides take effect. The setters act on Handle, so a
 * constructor has to have set it first.
 */
namespace Net.Hockeyapp.Android.Views
{
    using System;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Widget;

    /// <summary>
    /// Used to display a single feedback message.
    /// </summary>
    [Register("net/hockeyapp/android/views/FeedbackMessageView", DoNotGenerateAcw = true)]
    public class FeedbackMessageView : LinearLayout
    {
        /// <summary>
        /// Attachment list view's id.
        /// </summary>
        [Register("ATTACHMENT_LIST_VIEW_ID")]
        public const int AttachmentListViewId = 0x3004;

        /// <summary>
        /// Author text view's id.
        /// </summary>
        [Register("AUTHOR_TEXT_VIEW_ID")]
        public const int AuthorTextViewId = 0x3001;

        /// <summary>
        /// Date text view's id.
        /// </summary>
        [Register("DATE_TEXT_VIEW_ID")]
        public const int DateTextViewId = 0x3002;

        /// <summary>
        /// Message text view's id.
        /// </summary>
        [Register("MESSAGE_TEXT_VIEW_ID")]
        public const int MessageTextViewId = 0x3003;

        /// <summary>
        /// Cached JNI reference to the Java class. FindClass in class_ref fills it on first use and
        /// reuses it after that, so every instance shares it.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Constructor method ids, looked up lazily, with IntPtr.Zero meaning not yet resolved.
        /// There is one field per Java constructor signature, so the two constructors never share
        /// an id.
        /// </summary>
        private static IntPtr id_ctor_Landroid_content_Context_;
        private static IntPtr id_ctor_Landroid_content_Context_Z;

        /// <summary>
        /// Each cb_ field holds the delegate Java is bound to for overrides of the matching method;
        /// its Get...Handler creates it once, and the static field keeps it reachable. Each id_
        /// field caches the method id used for calls from C# into Java.
        /// </summary>
        private static Delegate cb_setAuthorLabelText_Ljava_lang_String_;
        private static IntPtr id_setAuthorLabelText_Ljava_lang_String_;

        private static Delegate cb_setDateLabelText_Ljava_lang_String_;
        private static IntPtr id_setDateLabelText_Ljava_lang_String_;

        private static Delegate cb_setFeedbackMessageViewBgAndTextColor_I;
        private static IntPtr id_setFeedbackMessageViewBgAndTextColor_I;

        private static Delegate cb_setMessageLabelText_Ljava_lang_String_;
        private static IntPtr id_setMessageLabelText_Ljava_lang_String_;

        /// <summary>
        /// Every JNI lookup in this class goes through this property, so the class is resolved at
        /// most once per cached handle.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("net/hockeyapp/android/views/FeedbackMessageView", ref java_class_handle); }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
        /// stands for. The setters compare GetType() with ThresholdType to choose between a virtual
        /// and a non-virtual Java call.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(FeedbackMessageView); }
        }

        /// <summary>
        /// Used when a Java object already exists and needs a managed peer. It adopts javaReference
        /// as Handle, with transfer saying whether this object takes over that reference, and
        /// creates nothing on the Java side.
        /// </summary>
        protected FeedbackMessageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.FeedbackMessageView"/> class.
        /// </summary>
        /// <param name='context'>
        /// Context for this View.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe FeedbackMessageView(Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If Java constructed the object first and then activated its managed peer, Handle is
            // already set here. Returning keeps a second Java instance from being created.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;)V";
            JValue* args = stackalloc JValue[1];
            args[0] = new JValue(context);

            // A managed subclass needs its own generated Java class so that Java calls to
            // overridden methods come back to C#. The runtime finds that class from GetType() and
            // the signature, so the cached id below is not used on this path.
            if (GetType() != typeof(FeedbackMessageView))
            {
                // TransferLocalRef hands this object the local reference returned by
                // StartCreateInstance. FinishCreateInstance then runs the Java constructor with
                // the same args.
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            // This point is reached only for exactly FeedbackMessageView, so an id looked up on
            // class_ref is valid and can be cached for later instances.
            if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_, args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.FeedbackMessageView"/> class.
        /// </summary>
        /// <param name='context'>
        /// Context for this View.
        /// </param>
        /// <param name='flag'>
        /// Flag passed on to the native view.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;Z)V", "")]
        public unsafe FeedbackMessageView(Context context, bool flag) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;Z)V";
            // Two slots in signature order: slot 0 holds the Context for
            // "Landroid/content/Context;" and slot 1 holds the bool for "Z", the JNI code for
            // boolean. "V" means the constructor returns nothing.
            JValue* args = stackalloc JValue[2];
            args[0] = new JValue(context);
            args[1] = new JValue(flag);

            if (GetType() != typeof(FeedbackMessageView))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            if (id_ctor_Landroid_content_Context_Z == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_Z = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_Z, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_Z, args);
        }

        /// <summary>
        /// The Register attribute on SetAuthorLabelText names this method as its connector. It
        /// builds the delegate on the first request and returns that same delegate after that.
        /// </summary>
        private static Delegate GetSetAuthorLabelText_Ljava_lang_String_Handler()
        {
            if (cb_setAuthorLabelText_Ljava_lang_String_ == null)
            {
                cb_setAuthorLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetAuthorLabelText_Ljava_lang_String_));
            }

            return cb_setAuthorLabelText_Ljava_lang_String_;
        }

        /// <summary>
        /// Entry point for Java calls to setAuthorLabelText. It finds the managed peer for
        /// native__this without taking ownership of the reference, converts the Java string to a C#
        /// string, and calls the virtual method so that a managed override runs.
        /// </summary>
        private static void n_SetAuthorLabelText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_text)
        {
            var view = Java.Lang.Object.GetObject<FeedbackMessageView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.SetAuthorLabelText(JNIEnv.GetString(native_text, JniHandleOwnership.DoNotTransfer));
        }

        /// <summary>
        /// Sets the author label's text.
        /// </summary>
        /// <param name='text'>
        /// Text to display.
        /// </param>
        [Register("setAuthorLabelText", "(Ljava/lang/String;)V", "GetSetAuthorLabelText_Ljava_lang_String_Handler")]
        public virtual void SetAuthorLabelText(string text)
        {
            // The id field is passed by reference so that the helper can fill it on the first
            // call.
            InvokeStringSetter(ref id_setAuthorLabelText_Ljava_lang_String_, "setAuthorLabelText", text);
        }

        private static Delegate GetSetDateLabelText_Ljava_lang_String_Handler()
        {
            if (cb_setDateLabelText_Ljava_lang_String_ == null)
            {
                cb_setDateLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetDateLabelText_Ljava_lang_String_));
            }

            return cb_setDateLabelText_Ljava_lang_String_;
        }

        /// <summary>
        /// Follows the same path as n_SetAuthorLabelText, but for the date label.
        /// </summary>
        private static void n_SetDateLabelText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_text)
        {
            var view = Java.Lang.Object.GetObject<FeedbackMessageView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.SetDateLabelText(JNIEnv.GetString(native_text, JniHandleOwnership.DoNotTransfer));
        }

        /// <summary>
        /// Sets the date label's text.
        /// </summary>
        /// <param name='text'>
        /// Text to display.
        /// </param>
        [Register("setDateLabelText", "(Ljava/lang/String;)V", "GetSetDateLabelText_Ljava_lang_String_Handler")]
        public virtual void SetDateLabelText(string text)
        {
            InvokeStringSetter(ref id_setDateLabelText_Ljava_lang_String_, "setDateLabelText", text);
        }

        private static Delegate GetSetFeedbackMessageViewBgAndTextColor_IHandler()
        {
            if (cb_setFeedbackMessageViewBgAndTextColor_I == null)
            {
                cb_setFeedbackMessageViewBgAndTextColor_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetFeedbackMessageViewBgAndTextColor_I));
            }

            return cb_setFeedbackMessageViewBgAndTextColor_I;
        }

        /// <summary>
        /// The Java int arrives as a C# int, so unlike the string callbacks this one needs no
        /// conversion.
        /// </summary>
        private static void n_SetFeedbackMessageViewBgAndTextColor_I(IntPtr jnienv, IntPtr native__this, int color)
        {
            var view = Java.Lang.Object.GetObject<FeedbackMessageView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.SetFeedbackMessageViewBgAndTextColor(color);
        }

        /// <summary>
        /// Sets the background and text color of the message view.
        /// </summary>
        /// <param name='color'>
        /// Color value passed on to the native view.
        /// </param>
        [Register("setFeedbackMessageViewBgAndTextColor", "(I)V", "GetSetFeedbackMessageViewBgAndTextColor_IHandler")]
        public virtual unsafe void SetFeedbackMessageViewBgAndTextColor(int color)
        {
            // "(I)V" means one int argument and no return value. The string helper can't take an
            // int, so the lookup and the call are written out here.
            const string signature = "(I)V";
            if (id_setFeedbackMessageViewBgAndTextColor_I == IntPtr.Zero)
            {
                id_setFeedbackMessageViewBgAndTextColor_I = JNIEnv.GetMethodID(class_ref, "setFeedbackMessageViewBgAndTextColor", signature);
            }

            JValue* args = stackalloc JValue[1];
            args[0] = new JValue(color);

            // For an instance of exactly this type, the cached id is used for a virtual call. For
            // a managed subclass, a virtual call could reach the subclass's Java override, which
            // routes back into C#, so an override that calls base would loop.
            if (GetType() == ThresholdType)
            {
                JNIEnv.CallVoidMethod(Handle, id_setFeedbackMessageViewBgAndTextColor_I, args);
            }
            else
            {
                // The non-virtual call on ThresholdClass runs this class's own Java
                // implementation. Its method id is looked up again on every call instead of being
                // cached.
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setFeedbackMessageViewBgAndTextColor", signature), args);
            }
        }

        private static Delegate GetSetMessageLabelText_Ljava_lang_String_Handler()
        {
            if (cb_setMessageLabelText_Ljava_lang_String_ == null)
            {
                cb_setMessageLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetMessageLabelText_Ljava_lang_String_));
            }

            return cb_setMessageLabelText_Ljava_lang_String_;
        }

        private static void n_SetMessageLabelText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_text)
        {
            var view = Java.Lang.Object.GetObject<FeedbackMessageView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.SetMessageLabelText(JNIEnv.GetString(native_text, JniHandleOwnership.DoNotTransfer));
        }

        /// <summary>
        /// Sets the message label's text.
        /// </summary>
        /// <param name='text'>
        /// Text to display.
        /// </param>
        [Register("setMessageLabelText", "(Ljava/lang/String;)V", "GetSetMessageLabelText_Ljava_lang_String_Handler")]
        public virtual void SetMessageLabelText(string text)
        {
            InvokeStringSetter(ref id_setMessageLabelText_Ljava_lang_String_, "setMessageLabelText", text);
        }

        /// <summary>
        /// Calls a Java setter that takes a single string argument.
        /// </summary>
        private unsafe void InvokeStringSetter(ref IntPtr methodId, string methodName, string value)
        {
            // All three text setters share this one JNI signature, so only the method name and the
            // cached id change between them.
            const string signature = "(Ljava/lang/String;)V";
            if (methodId == IntPtr.Zero)
            {
                methodId = JNIEnv.GetMethodID(class_ref, methodName, signature);
            }

            // NewString creates a Java string as a local reference. The finally block deletes it
            // after the call, even if the call throws, so repeated calls don't pile up local
            // references.
            IntPtr nativeValue = JNIEnv.NewString(value);
            try
            {
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(nativeValue);

                // This makes the same dispatch choice as SetFeedbackMessageViewBgAndTextColor: a
                // virtual call for the exact type and a non-virtual call on ThresholdClass for
                // subclasses.
                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, methodId, args);
                }
                else
                {
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, methodName, signature), args);
                }
            }
            finally
            {
                // The string is only needed while the call runs, so the local reference is freed
                // here. The managed text value itself is not affected.
                JNIEnv.DeleteLocalRef(nativeValue);
            }
        }
    }
}
