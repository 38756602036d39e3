/*
 * Checks the in-game store: page navigation, free offers that pay plutonium, laser and skin
 * purchases, billing results, Chartboost ad events and the fetched ad text. OpenStore sets up
 * billing and opens the store; Press navigates by button style, and Buttons lists drawn styles in
 * order to tell pages apart. Billing and ad callbacks are raised by calling their static delegates
 * directly, and results are read from PlayerPrefs, the plug-ins' last messages and the captured
 * console log.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ChartboostSDK;
using OnePF;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest {
	/// <summary>
	/// Product id whose purchase or ownership in the inventory removes ads.
	/// </summary>
	const string SKU_ADS = "com.evvino.scisurfer.ads";

	static readonly string[] MainPage = { "diamonds", "weapons", "skins", "back" };
	string[] Buttons { get { return GUI.drawn.Where(d => d.button).Select(d => d.style).ToArray(); } }

	[Fact]
	public void MenuPagesAndBack() {
		PlayerPrefs.SetInt("Diamonds", 7);
		OpenStore();
		Assert.Equal(MainPage, Buttons);
		Assert.Contains(GUI.drawn, d => d.style == "font" && d.text == "7" && d.rect.x < 200 && d.rect.y < 100);
		Press("weapons");
		Assert.Equal(new[] { "bow", "back" }, Buttons);
		Press("back");
		Assert.Equal(MainPage, Buttons);
		Press("back");
		Assert.False(Store.store);
		Assert.False(OpenIAB.bound);
	}

	[Fact]
	public void EscapeLeavesAPageThenTheStore() {
		OpenStore();
		Press("skins");
		Assert.Contains("batman", Buttons);
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(MainPage, Buttons);
		// On the main page Escape closes the store at once, with no frame run.
		Engine.Key(KeyCode.Escape);
		Assert.False(Store.store);
		Assert.False(OpenIAB.bound);
	}

	[Fact]
	public void FreePlutoniumOffersPayOnce() {
		PlayerPrefs.SetInt("HighScore", 42);
		OpenStore();
		Press("diamonds");
		Engine.Tap(1000, 10); // the page's first touch scrolls it
		Press("watchAVideo");
		// A second press adds nothing: the video offer pays 50 once.
		Press("watchAVideo");
		Assert.Equal(50, Plutonium);
		Press("askForEmail");
		Assert.Equal("support@studio.example: Sci-Surfer: My best is 42!", EtceteraAndroid.lastEmail);
		// The e-mail reward lands after a delay: still 50 here, 550 after 2.1 s, so this offer
		// pays 500.
		Assert.Equal(50, Plutonium);
		Engine.Wait(2.1f);
		Assert.Equal(550, Plutonium);
		Press("facebookLike");
		Press("twitterFollow");
		Press("googlePlusFollow");
		Press("tryApp");
		Engine.Wait(2.1f);
		// The like and two follows pay 50 each and the app trial 75, also delayed: 550 + 150 + 75
		// = 775.
		Assert.Equal(550 + 3 * 50 + 75, Plutonium);
		Assert.Equal(new[] { "https://www.facebook.com/profile.php?id=000000000000000", "https://twitter.com/EvviNo", "https://plus.google.com/EvviNo" }, Application.opened.Take(3));
		Assert.StartsWith("https://play.google.com/store/apps/details?id=com.evvino.", Application.opened[3]);
		Assert.Equal(new[] { "back", "watchAVideo" }, Buttons);
	}

	[Fact]
	public void VideoWithNothingCachedPaysNothing() {
		Engine.Frame();
		Chartboost.showRewardedVideo(CBLocation.IAPStore);
		Chartboost.showRewardedVideo(CBLocation.IAPStore);
		Assert.Equal(25, Plutonium);
		// A show with nothing cached raises the failure event, which is logged.
		Assert.Contains("didFailToLoadRewardedVideo: NoAdFound at location IAPStore", log.ToString());
	}

	[Fact]
	public void DiamondsPageScrollLimitFollowsEarnedOffers() {
		OpenStore();
		Press("diamonds");
		// Drags the page up, waits for it to settle and reads the back button's y minus 1 as the
		// scroll bottom.
		Func<float> scrolledToBottom = () => {
			Engine.Swipe(100, 700, 100, 100);
			Engine.Wait(3);
			return GUI.drawn.First(d => d.style == "back").rect.y - 1;
		};
		Assert.Equal(-450, scrolledToBottom(), 2);
		var earned = new[] { "GotAppDownload", "GotGooglePlusFollow", "GotTwitterFollow", "GotFacebookLike", "GotEmail" };
		var bottom = new[] { -320, -200, -80, 40, 100 };
		for(int i = 0; i < earned.Length; i++) {
			PlayerPrefs.SetInt(earned[i], 1);
			// With no offer earned the bottom is -450; each earned offer lifts it, to -330, -210,
			// -90, 30 and 90, so the first four add 120 each and the e-mail 60.
			Assert.Equal(bottom[i] - 10, scrolledToBottom(), 2);
		}
	}

	[Fact]
	public void PulseLaserCostsAThousand() {
		PlayerPrefs.SetInt("Diamonds", 1000);
		OpenStore();
		Press("weapons");
		Press("bow");
		Assert.Equal(1, PlayerPrefs.GetInt("Bow"));
		Assert.Equal(0, Plutonium);
		Assert.Equal("Pulse Laser Unlocked", EtceteraAndroid.lastAlert);
	}

	[Fact]
	public void PulseLaserShortOrOwnedIsNotSold() {
		PlayerPrefs.SetInt("Diamonds", 999);
		OpenStore();
		Press("weapons");
		Press("bow");
		Assert.Equal(0, PlayerPrefs.GetInt("Bow"));
		Assert.Equal("Not Enought Plutonium", EtceteraAndroid.lastToast);
		PlayerPrefs.SetInt("Bow", 1);
		PlayerPrefs.SetInt("Diamonds", 5000);
		// Once owned, even 5000 buys nothing and is not charged.
		Press("bow");
		Assert.Equal(5000, Plutonium);
		Assert.Equal("Pulse Laser Already Unlocked", EtceteraAndroid.lastToast);
	}

	[Fact]
	public void SkinsUnlockAndOnlyOneIsEquipped() {
		PlayerPrefs.SetInt("Diamonds", 200);
		OpenStore();
		Press("skins");
		Engine.Tap(1000, 10); // the page's first touch scrolls it
		Press("batman");
		Assert.Equal("CamoBot Unlocked", EtceteraAndroid.lastAlert);
		Press("ninja");
		Assert.Equal(1, PlayerPrefs.GetInt("NinjaUnlocked"));
		Assert.Equal(0, Plutonium);
		Press("batmanUnlocked");
		Assert.Equal("Skin Equipped", EtceteraAndroid.lastToast);
		Assert.Equal("camoRobotTexture", s.robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture.name);
		Press("ninjaUnlocked");
		Assert.Equal(1, PlayerPrefs.GetInt("NinjaEquiped"));
		// Equipping ninja clears CamoBotEquiped, so one skin is equipped at a time and the
		// material switches at once.
		Assert.Equal(0, PlayerPrefs.GetInt("CamoBotEquiped"));
		Assert.Equal("ninjaRobotTexture", s.robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture.name);
	}

	[Fact]
	public void SkinShortIsNotSoldAndAnOwnedOneEquipsThenUnequips() {
		PlayerPrefs.SetInt("Diamonds", 99);
		PlayerPrefs.SetInt("NinjaUnlocked", 1);
		OpenStore();
		Press("skins");
		Engine.Tap(1000, 10);
		Press("greenEnder");
		Assert.Equal(0, PlayerPrefs.GetInt("GreenEnderUnlocked"));
		Assert.Equal("Not Enought Plutonium", EtceteraAndroid.lastToast);
		// An owned skin equips without charge; pressing its equipped button then unequips it.
		Press("ninjaUnlocked");
		Assert.Equal(1, PlayerPrefs.GetInt("NinjaEquiped"));
		Assert.Equal(99, Plutonium);
		Press("ninjaEquiped");
		Assert.Equal(0, PlayerPrefs.GetInt("NinjaEquiped"));
		Assert.Equal("Skin Unequipped", EtceteraAndroid.lastToast);
	}

	[Fact]
	public void BillingQueriesAndCreditsPurchasesTwice() {
		OpenStore();
		Assert.Equal("YOUR_GOOGLE_PLAY_PUBLIC_KEY", OpenIAB.storeKeys[OpenIAB_Android.STORE_GOOGLE]);
		// Setup registers the Google store key and queries the ads SKU and three plutonium packs.
		Assert.Equal(new[] { SKU_ADS, "com.evvino.scisurfer.100diamonds", "com.evvino.scisurfer.1000diamonds", "com.evvino.scisurfer.10000diamonds" }, OpenIAB.queried);
		Assert.Equal(0, PlayerPrefs.GetInt("AdsRemoved"));
		foreach(var n in new[] { 100, 1000, 10000 }) {
			OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = "com.evvino.scisurfer." + n + "diamonds" });
			Assert.Equal(n + " Plutonium Bought", EtceteraAndroid.lastAlert);
			Assert.Contains("consumePurchaseSucceededEvent: com.evvino.scisurfer." + n + "diamonds", log.ToString());
		}
		// Each pack is consumed and credited: 100 + 1000 + 10000 = 11100; afterwards AdsRemoved
		// reads 1 too.
		Assert.Equal(11100, Plutonium);
		Assert.Equal(1, PlayerPrefs.GetInt("AdsRemoved"));
		// Cleared so the banner messages below can only come from the ads purchase.
		log.GetStringBuilder().Clear();
		OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = SKU_ADS });
		Assert.Equal("Ads Removed", EtceteraAndroid.lastAlert);
		Assert.Contains("InMobi banner destroyed", log.ToString());
		Assert.Contains("Amazon banner destroyed", log.ToString());
		OpenIABEventManager.purchaseFailedEvent("cancelled");
		Assert.Contains("purchaseFailedEvent: cancelled", log.ToString());
	}

	[Fact]
	public void OwnedAdsSkuInTheInventoryRemovesAds() {
		OpenStore();
		// An inventory already owning the ads SKU removes ads with no purchase event.
		OpenIABEventManager.queryInventorySucceededEvent(new Inventory(SKU_ADS));
		Assert.Equal(1, PlayerPrefs.GetInt("AdsRemoved"));
		Assert.Contains("InMobi banner destroyed", log.ToString());
		Assert.Contains("Amazon banner destroyed", log.ToString());
	}

	/// <summary>
	/// Raises each Chartboost delegate that has handlers, building arguments from its Invoke
	/// signature: 0 for ints, IAPStore for locations, NoAdFound for errors. GetFields lists only
	/// public fields, so the private cache is skipped.
	/// </summary>
	void RaiseEveryAdEvent() {
		foreach(var f in typeof(Chartboost).GetFields())
			(f.GetValue(null) as Delegate)?.DynamicInvoke(f.FieldType.GetMethod("Invoke").GetParameters().Select(p =>
				p.ParameterType == typeof(int) ? 0 : p.ParameterType == typeof(CBLocation) ? (object)CBLocation.IAPStore : CBImpressionError.NoAdFound).ToArray());
	}

	[Fact]
	public void AdEventsAreLoggedWhileEnabled() {
		Engine.Frame();
		log.GetStringBuilder().Clear();
		RaiseEveryAdEvent();
		foreach(var f in typeof(Chartboost).GetFields()) Assert.Contains(f.Name, log.ToString());
		// With the store component disabled, no event may log anything.
		s.store.enabled = false;
		log.GetStringBuilder().Clear();
		RaiseEveryAdEvent();
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void AdTextIsKeptOnceFetched() {
		// Port 0 lets the system pick a free loopback port for the listener posing as the HTTP
		// proxy.
		var proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		var saved = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
		var requests = new ConcurrentQueue<string>();
		Task.Run(() => {
			while(true) { // earlier tests' requests may still come in: each gets the same answer
				var stream = proxy.AcceptTcpClient().GetStream();
				requests.Enqueue(new StreamReader(stream).ReadLine());
				// Every request gets the same reply; Content-Length 8 matches the eight bytes of
				// the body.
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 8\r\n\r\nSale 50%"));
			}
		});
		try {
			Func<object> ad = () => typeof(Store).GetField("ad", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.store);
			// Polls up to 1000 frames with 10 ms sleeps, about 10 s, for the fetch to finish.
			for(int i = 0; i < 1000 && ad() == null; i++) {
				Engine.Frame();
				Thread.Sleep(10);
			}
			Assert.Equal("Sale 50%", ad());
			Assert.Contains("GET http://pastebin.com/raw.php?i=W0ExDU02 HTTP/1.1", requests);
		} finally {
			// The proxy setting is process-wide, so it is restored and the listener stopped even
			// when an assertion fails.
			HttpClient.DefaultProxy = saved;
			proxy.Stop();
		}
	}
}
