/*
 * Binds the Java login-screen view so C# can create it, with or without a mode value, and refer to
 * its child controls by the published id constants. These constants are compile-time copies of the
 * Java fields named in Register, so they have to match the Java values. Both constructors follow
 * the same steps: skip creation when Handle is already set, build a subclass from its own
 * generated Java class, and otherwise use a cached constructor id on class_ref.
 */
namespace Net.Hockeyapp.Android.Views
{
    using System;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Widget;

    /// <summary>
    /// Used to display the HockeyApp login screen.
    /// </summary>
    [Register("net/hockeyapp/android/views/LoginView", DoNotGenerateAcw = true)]
    public class LoginView : LinearLayout
    {
        /// <summary>
        /// Email Input component's id provided by base library.
        /// </summary>
        [Register("EMAIL_INPUT_ID")]
        public const int EmailInputId = 0x3003;

        /// <summary>
        /// Headline Text component's id provided by base library.
        /// </summary>
        [Register("HEADLINE_TEXT_ID")]
        public const int HeadlineTextId = 0x3002;

        /// <summary>
        /// Login Button component's id provided by base library.
        /// </summary>
        [Register("LOGIN_BUTTON_ID")]
        public const int LoginButtonId = 0x3005;

        /// <summary>
        /// Password Input component's id provided by base library.
        /// </summary>
        [Register("PASSWORD_INPUT_ID")]
        public const int PasswordInputId = 0x3004;

        /// <summary>
        /// Wrapper Base component's id provided by base library.
        /// </summary>
        [Register("WRAPPER_BASE_ID")]
        public const int WrapperBaseId = 0x3001;

        /// <summary>
        /// Cached JNI reference to the Java class, resolved by class_ref on first use.
        /// </summary>
        internal static IntPtr java_class_handle;

        private static IntPtr id_ctor_Landroid_content_Context_;
        /// <summary>
        /// Separate ids are kept for the two Java constructor signatures. The "I" suffix marks the
        /// one that takes an extra int.
        /// </summary>
        private static IntPtr id_ctor_Landroid_content_Context_I;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("net/hockeyapp/android/views/LoginView", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(LoginView); }
        }

        /// <summary>
        /// Creates a managed peer for a Java LoginView that already exists. No Java constructor
        /// runs.
        /// </summary>
        protected LoginView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.LoginView"/> class.
        /// </summary>
        /// <param name='context'>
        /// Context for this View.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe LoginView(Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already set when Java created the object and is activating its managed
            // peer. In that case nothing more may be created.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;)V";
            JValue* args = stackalloc JValue[1];
            args[0] = new JValue(context);

            // A managed subclass has its Java instance created from the subclass's own generated
            // Java class, so that its overrides can be reached from Java.
            if (GetType() != typeof(LoginView))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            // The constructor id is looked up only for the exact type and is reused after the
            // first lookup.
            if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_, args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.LoginView"/> class.
        /// </summary>
        /// <param name='context'>
        /// Context for this View.
        /// </param>
        /// <param name='mode'>
        /// Login mode passed on to the native view.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;I)V", "")]
        public unsafe LoginView(Context context, int mode) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;I)V";
            // The signature "(Landroid/content/Context;I)V" lists a Context and an int, so two
            // slots are filled in that order. The mode value is passed to Java unchanged.
            JValue* args = stackalloc JValue[2];
            args[0] = new JValue(context);
            args[1] = new JValue(mode);

            if (GetType() != typeof(LoginView))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            // This uses its own cached id, because a Context-only id would point to a different
            // Java constructor.
            if (id_ctor_Landroid_content_Context_I == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_I = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            // SetHandle takes over the local reference from StartCreateInstance.
            // FinishCreateInstance then runs the two-argument Java constructor on that object.
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_I, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_I, args);
        }
    }
}
