/*
 * Declares C# interfaces mapped to Java interfaces in net.hockeyapp.android. Each exposes one
 * read-only property whose getter is registered against a Java method. Warning 1591 about missing
 * XML docs is turned off for the file.
 */
#pragma warning disable 1591

namespace Net.Hockeyapp.Android {
	/// <summary>
	/// The Register attribute gives the Java interface path and names the invoker class that wraps
	/// Java objects implementing it.
	/// </summary>
	[global::Android.Runtime.Register ("net/hockeyapp/android/FeedbackActivityInterface", "", "Net.Hockeyapp.Android.IFeedbackActivityInterfaceInvoker")]
	public interface IFeedbackActivityInterface : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		global::Android.Views.View LayoutView {
			// The JNI signature ()Landroid/view/View; is a no-argument Java method that returns an
			// android.view.View.
			[global::Android.Runtime.Register ("getLayoutView", "()Landroid/view/View;", "GetGetLayoutViewHandler:Net.Hockeyapp.Android.IFeedbackActivityInterfaceInvoker, AndroidHockeyApp")] get;
		}
	}

	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateActivityInterface", "", "Net.Hockeyapp.Android.IUpdateActivityInterfaceInvoker")]
	public interface IUpdateActivityInterface : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		global::Android.Views.View LayoutView {
			[global::Android.Runtime.Register ("getLayoutView", "()Landroid/view/View;", "GetGetLayoutViewHandler:Net.Hockeyapp.Android.IUpdateActivityInterfaceInvoker, AndroidHockeyApp")] get;
		}
	}

	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateInfoListener", "", "Net.Hockeyapp.Android.IUpdateInfoListenerInvoker")]
	public interface IUpdateInfoListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		int CurrentVersionCode {
			[global::Android.Runtime.Register ("getCurrentVersionCode", "()I", "GetGetCurrentVersionCodeHandler:Net.Hockeyapp.Android.IUpdateInfoListenerInvoker, AndroidHockeyApp")] get;
		}
	}

}
