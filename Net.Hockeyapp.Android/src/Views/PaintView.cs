/*
 * Binds the Java ImageView subclass used to draw on screenshots. Its constructor passes a Context,
 * a screenshot Uri and a maximum width and height to Java. C# can ask whether the canvas is clear,
 * clear it, undo a change, or get a screenshot's orientation through a static call. The instance
 * members cache their method ids and switch to a non-virtual call for managed subclasses, while
 * the n_ callbacks let Java reach overrides of IsClear, ClearImage and Undo. DetermineOrientation
 * needs no instance and never uses Handle.
 */
namespace Net.Hockeyapp.Android.Views
{
    using System;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Widget;
    using Uri = global::Android.Net.Uri;

    /// <summary>
    /// Used to edit screenshots before attaching them to feedback messages.
    /// </summary>
    [Register("net/hockeyapp/android/views/PaintView", DoNotGenerateAcw = true)]
    public class PaintView : ImageView
    {
        /// <summary>
        /// Cached JNI reference to the Java class, shared by every instance and by the static
        /// DetermineOrientation call.
        /// </summary>
        internal static IntPtr java_class_handle;

        private static IntPtr id_ctor_Landroid_content_Context_Landroid_net_Uri_II;

        /// <summary>
        /// Each cb_ delegate is created once by its Get...Handler and kept in a static field. Each
        /// id_ field caches a method id after its first lookup.
        /// </summary>
        private static Delegate cb_isClear;
        private static IntPtr id_isClear;

        private static Delegate cb_clearImage;
        private static IntPtr id_clearImage;

        /// <summary>
        /// This has only an id and no cb_ delegate, because a static Java method can't be
        /// overridden and its Register connector is empty.
        /// </summary>
        private static IntPtr id_determineOrientation_Landroid_content_ContentResolver_Landroid_net_Uri_;

        private static Delegate cb_undo;
        private static IntPtr id_undo;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("net/hockeyapp/android/views/PaintView", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(PaintView); }
        }

        /// <summary>
        /// Wraps a Java PaintView that already exists. transfer says whether this object takes over
        /// javaReference.
        /// </summary>
        protected PaintView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Net.Hockeyapp.Android.Views.PaintView"/> class.
        /// </summary>
        /// <param name='context'>
        /// Context for this View.
        /// </param>
        /// <param name='screenshotUri'>
        /// Uri of the screemshot.
        /// </param>
        /// <param name='maxWidth'>
        /// Max width of the screenshot.
        /// </param>
        /// <param name='maxHeight'>
        /// Max height of the screenshot.
        /// </param>
        [Register(".ctor", "(Landroid/content/Context;Landroid/net/Uri;II)V", "")]
        public unsafe PaintView(Context context, Uri screenshotUri, int maxWidth, int maxHeight) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returning when Handle is already set keeps a second Java view from being created
            // while Java activates this managed peer.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            const string signature = "(Landroid/content/Context;Landroid/net/Uri;II)V";
            // The signature "(Landroid/content/Context;Landroid/net/Uri;II)V" lists four
            // arguments, so the four slots hold the Context, the Uri, maxWidth and maxHeight in
            // that order.
            JValue* args = stackalloc JValue[4];
            args[0] = new JValue(context);
            args[1] = new JValue(screenshotUri);
            args[2] = new JValue(maxWidth);
            args[3] = new JValue(maxHeight);

            // A managed subclass is instantiated from its own generated Java class, so that Java
            // calls to its overrides come back to C#.
            if (GetType() != typeof(PaintView))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, signature, args);
                return;
            }

            if (id_ctor_Landroid_content_Context_Landroid_net_Uri_II == IntPtr.Zero)
            {
                id_ctor_Landroid_content_Context_Landroid_net_Uri_II = JNIEnv.GetMethodID(class_ref, "<init>", signature);
            }

            // This is reached only for exactly PaintView, using the constructor id cached above.
            // SetHandle takes over the local reference before FinishCreateInstance runs the Java
            // constructor.
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_Landroid_net_Uri_II, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_net_Uri_II, args);
        }

        /// <summary>
        /// The Register attribute on the IsClear getter names this method as its connector. It
        /// returns the same Func delegate every time after the first call.
        /// </summary>
        private static Delegate GetIsClearHandler()
        {
            if (cb_isClear == null)
            {
                cb_isClear = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, bool>(n_IsClear));
            }

            return cb_isClear;
        }

        /// <summary>
        /// Unlike the void callbacks, this one returns a value: the bool from the managed getter
        /// goes back to Java as the result of isClear.
        /// </summary>
        private static bool n_IsClear(IntPtr jnienv, IntPtr native__this)
        {
            var view = Java.Lang.Object.GetObject<PaintView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return view.IsClear;
        }

        /// <summary>
        /// Determines if the canvas is clear.
        /// </summary>
        /// <returns><c>true</c>, if is clear, <c>false</c> otherwise.</returns>
        public virtual bool IsClear
        {
            // The attribute is placed on the getter, because the Java method behind it is isClear
            // with signature "()Z", which takes no arguments and returns a boolean.
            [Register("isClear", "()Z", "GetIsClearHandler")]
            get
            {
                if (id_isClear == IntPtr.Zero)
                {
                    id_isClear = JNIEnv.GetMethodID(class_ref, "isClear", "()Z");
                }

                // Exact type: a virtual call through the cached id. For a managed subclass, the
                // non-virtual call below runs PaintView's Java implementation, so that an override
                // calling base doesn't loop back into itself.
                if (GetType() == ThresholdType)
                {
                    return JNIEnv.CallBooleanMethod(Handle, id_isClear);
                }

                // The id for this non-virtual path is looked up again on every call instead of
                // being cached.
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "isClear", "()Z"));
            }
        }

        private static Delegate GetClearImageHandler()
        {
            if (cb_clearImage == null)
            {
                cb_clearImage = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr>(n_ClearImage));
            }

            return cb_clearImage;
        }

        /// <summary>
        /// Called from Java when clearImage runs on an instance with a managed peer. It forwards
        /// the call to the virtual ClearImage.
        /// </summary>
        private static void n_ClearImage(IntPtr jnienv, IntPtr native__this)
        {
            var view = Java.Lang.Object.GetObject<PaintView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.ClearImage();
        }

        /// <summary>
        /// Clears the paint.
        /// </summary>
        [Register("clearImage", "()V", "GetClearImageHandler")]
        public virtual void ClearImage()
        {
            // "()V" means the method takes no arguments and returns nothing, so no args array is
            // built.
            if (id_clearImage == IntPtr.Zero)
            {
                id_clearImage = JNIEnv.GetMethodID(class_ref, "clearImage", "()V");
            }

            if (GetType() == ThresholdType)
            {
                JNIEnv.CallVoidMethod(Handle, id_clearImage);
            }
            else
            {
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "clearImage", "()V"));
            }
        }

        /// <summary>
        /// Determines the screenshot's orientation.
        /// </summary>
        /// <returns>The orientation.</returns>
        /// <param name='resolver'>
        /// Content resolver.
        /// </param>
        /// <param name='screenshotUri'>
        /// Screenshot uri.
        /// </param>
        [Register("determineOrientation", "(Landroid/content/ContentResolver;Landroid/net/Uri;)I", "")]
        public static unsafe int DetermineOrientation(ContentResolver resolver, Uri screenshotUri)
        {
            // The lookup uses GetStaticMethodID, because determineOrientation belongs to the class
            // and not to an instance. The id is cached after the first call.
            if (id_determineOrientation_Landroid_content_ContentResolver_Landroid_net_Uri_ == IntPtr.Zero)
            {
                id_determineOrientation_Landroid_content_ContentResolver_Landroid_net_Uri_ = JNIEnv.GetStaticMethodID(class_ref, "determineOrientation", "(Landroid/content/ContentResolver;Landroid/net/Uri;)I");
            }

            // Two slots, in the order the signature lists them: the ContentResolver and then the
            // Uri.
            JValue* args = stackalloc JValue[2];
            args[0] = new JValue(resolver);
            args[1] = new JValue(screenshotUri);

            // The call is made on class_ref with no virtual or non-virtual choice, because static
            // methods have no override to avoid. The Java int is returned unchanged.
            return JNIEnv.CallStaticIntMethod(class_ref, id_determineOrientation_Landroid_content_ContentResolver_Landroid_net_Uri_, args);
        }

        private static Delegate GetUndoHandler()
        {
            if (cb_undo == null)
            {
                cb_undo = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr>(n_Undo));
            }

            return cb_undo;
        }

        /// <summary>
        /// Entry point for Java calls to undo. It finds the managed peer without taking ownership
        /// of native__this and runs the virtual Undo.
        /// </summary>
        private static void n_Undo(IntPtr jnienv, IntPtr native__this)
        {
            var view = Java.Lang.Object.GetObject<PaintView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            view.Undo();
        }

        /// <summary>
        /// undoes a change.
        /// </summary>
        [Register("undo", "()V", "GetUndoHandler")]
        public virtual void Undo()
        {
            if (id_undo == IntPtr.Zero)
            {
                id_undo = JNIEnv.GetMethodID(class_ref, "undo", "()V");
            }

            // Uses the same dispatch rule as ClearImage: a virtual call for the exact type, and a
            // non-virtual call on ThresholdClass with a fresh id lookup for subclasses.
            if (GetType() == ThresholdType)
            {
                JNIEnv.CallVoidMethod(Handle, id_undo);
            }
            else
            {
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "undo", "()V"));
            }
        }
    }
}
