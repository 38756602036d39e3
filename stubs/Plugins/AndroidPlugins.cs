// Stand-ins for Android plug-ins: Prime31's Etcetera (EtceteraAndroid), the InMobi and the Amazon
// ads SDKs. Nothing is shown: each prints what the device would show and keeps the last of it.
using System;

public static class EtceteraAndroid {
	public static string lastAlert, lastToast, lastEmail;

	public static void showAlert(string title, string message, string positiveButton) {
		lastAlert = title;
		Console.WriteLine("alert: " + title + ": " + message + " [" + positiveButton + "]");
	}

	public static void showToast(string text, bool useShortDuration) {
		lastToast = text;
		Console.WriteLine("toast: " + text);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
		lastEmail = toAddress + ": " + subject + ": " + text;
		Console.WriteLine("e-mail composer: " + lastEmail);
	}
}

public static class InMobiAndroid {
	public static bool bannerDestroyed;

	public static void destroyBanner() {
		bannerDestroyed = true;
		Console.WriteLine("InMobi banner destroyed");
	}
}

public class AmazonAds {
	public static AmazonAds current = new AmazonAds();
	public bool bannerDestroyed;

	public void DestroyBanner() {
		bannerDestroyed = true;
		Console.WriteLine("Amazon banner destroyed");
	}
}
