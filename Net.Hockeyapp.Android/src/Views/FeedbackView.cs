/*
 * Binds the Java feedback-form view so C# can create it from a Context and find its children by
 * the published id constants. Register ties each constant to a Java field name. C# copies const
 * values into each caller at compile time, so these values have to stay equal to the Java ones,
 * and a change here reaches callers only when they are rebuilt. Apart from the ids, this binding
 * adds only a constructor, which follows the same subclass handling as the other views.
 */
namespace Net.Hockeyapp.Android.Views
{
    using System;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Widget;

    /// <summary>
    /// Used to display feedback.
    /// </summary>
    [Register("net/hockeyapp/android/views/FeedbackView", DoNotGenerateAcw = true)]
    public class FeedbackView : LinearLayout
    {
        /// <summary>
        /// Button to add attachment's id.
        /// </summary>
        [Register("ADD_ATTACHMENT_BUTTON_ID")]
        public const int AddAttachmentButtonId = 0x2010;

        /// <summary>
        /// Button to add response id.
        /// </summary>
        [Register("ADD_RESPONSE_BUTTON_ID")]
        public const int AddResponseButtonId = 0x20010;

        /// <summary>
        /// Edit Text for Email input's id.
        /// </summary>
        [Register("EMAIL_EDIT_TEXT_ID")]
        public const int EmailEditTextId = 0x2004;

        /// <summary>
        /// Feedback's scroll view's id.
        /// </summary>
        [Register("FEEDBACK_SCROLLVIEW_ID")]
        public const int FeedbackScrollviewId = 0x20017;

        /// <summary>
        /// Last updated text view's id.
        /// </summary>
        [Register("LAST_UPDATED_TEXT_VIEW_ID")]
        public const int LastUpdatedTextViewId = 0x2000;

        /// <summary>
        /// Messages view's id.
        /// </summary>
        [Register("MESSAGES_LISTVIEW_ID")]
        public const int MessagesListviewId = 0x20016;

        /// <summary>
        /// Edit text for Name's input's id.
        /// </summary>
        [Register("NAME_EDIT_TEXT_ID")]
        public const int NameEditTextId = 0x2002;

        /// <summary>
        /// Refresh button's id.
        /// </summary>
        [Register("REFRESH_BUTTON_ID")]
        public const int RefreshButtonId = 0x20011;

        /// <summary>
        /// Button to send feedback's id.
        /// </summary>
        [Register("SEND_FEEDBACK_BUTTON_ID")]
        public const int SendFeedbackButtonId = 0x2009;

        /// <summary>
        /// Edit Text for Subject's input id.
        /// </summary>
        [Register("SUBJECT_EDIT_TEXT_ID")]
        public const int SubjectEditTextId = 0x2006;

        /// <summary>
        /// Edit Text for Text's input id.
        /// </summary>
        [Register("TEXT_EDIT_TEXT_ID")]
        public const int TextEditTextId = 0x2008;

        /// <summary>
        /// Wrapper Base Id component provided by base library.
        /// </summary>
        [Register("WRAPPER_BASE_ID")]
        public const int WrapperBaseId = 0x20012;

        /// <summary>
        /// Wrapper layout for attachments' id.
        /// </summary>
        [Register("WRAPPER_LAYOUT_ATTACHMENTS")]
        public const int WrapperLayoutAttachments = 0x2011;

        /// <summary>
        /// Wrapper layout for buttons' id.
        /// </summary>
        [Register("WRAPPER_LAYOUT_BUTTONS_ID")]
        public const int WrapperLayoutButtonsId = 0x20014;

        /// <summary>
        /// Wrapper component for feedback's and messages id.
        /// </summary>
        [Register("WRAPPER_LAYOUT_FEEDBACK_AND_MESSAGES_ID")]
        public const int WrapperLayoutFeedbackAndMessagesId = 0x20015;

        /// <summary>
        /// Wrapper layout for feedbacks id.
        /// </summary>
        [Register("WRAPPER_LAYOUT_FEEDBACK_ID")]
        public const int WrapperLayoutFeedbackId = 0x20013;

        /// <summary>
        /// Cached JNI reference to the Java class, filled by class_ref on first use and shared by
        /// all instances.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Method id of the single Java constructor, which takes a Context. It stays IntPtr.Zero
        /// until an instance of exactly FeedbackView is first built.
        /// </summary>
        private static IntPtr id_ctor_Landroid_content_Context_;

        /// <summary>
        /// FindClass with the ref field does the lookup only while the cached handle is unset.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("net/hockeyapp/android/views/FeedbackView", ref java_class_handle); }
        }

        /// <summary>
        /// Reports the Java class and managed type this wrapper represents. The binding runtime
        /// uses them to tell the exact type from managed subclasses.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(FeedbackView); }
        }

        /// <summary>
        /// Wraps a Java object that already exists instead of creating a new one. transfer decides
        /// whether this object takes over javaReference.
        /// </summary>
        protected FeedbackView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.FeedbackView"/> class.
        /// </summary>
        /// <param name = "context">
        /// Context for this View.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe FeedbackView(Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means Java created the object and is activating this managed peer,
            // so constructing another Java view would create a duplicate.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;)V";
            JValue* args = stackalloc JValue[1];
            args[0] = new JValue(context);

            // A subclass must be built from its own generated Java class, found from GetType(), so
            // that Java calls into overridden members reach C#. The method id for that class is
            // not cached here.
            if (GetType() != typeof(FeedbackView))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            // Looking up "<init>" with "(Landroid/content/Context;)V" selects the constructor that
            // takes one Context and returns void. The result is cached for later instances.
            if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            // StartCreateInstance allocates the Java object, and SetHandle takes over its local
            // reference. FinishCreateInstance then runs the constructor with the Context in
            // args[0].
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_, args);
        }
    }
}
