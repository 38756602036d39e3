/*
 * Runs the in-game store screen as an immediate-mode GUI with a hub for three sections (currency
 * offers, weapons, skins). It spends and credits a balance kept in PlayerPrefs under "Diamonds"
 * and records unlocks and one-time rewards as 0/1 PlayerPrefs flags. Update turns mouse drags into
 * the shared offset y, which OnGUI adds to every row of the currency and skin lists, and
 * recomputes how far the list may scroll from which reward rows are still shown. Purchases go
 * through OpenIAB: billing support triggers an inventory query, and purchase callbacks credit
 * currency or set AdsRemoved. The Chartboost callbacks only log, except that a completed rewarded
 * video pays out.
 */
using UnityEngine;
using ChartboostSDK;
using OnePF;

public class Store : MonoBehaviour {

	#region SKUs

	/// <summary>
	/// Product IDs passed to OpenIAB. The three currency SKUs are consumed after purchase so they
	/// can be bought again, while the ads SKU is kept and is found again by the inventory query on
	/// later runs.
	/// </summary>
	private const string SKU_ADS = "com.evvino.scisurfer.ads";
	private const string SKU_100_DIAMONDS = "com.evvino.scisurfer.100diamonds";
	private const string SKU_1000_DIAMONDS = "com.evvino.scisurfer.1000diamonds";
	private const string SKU_10000_DIAMONDS = "com.evvino.scisurfer.10000diamonds";
	
	#endregion

	/// <summary>
	/// Button looks assigned in the Inspector. Every button here is drawn with empty text, so each
	/// style's images carry all the visible content. Each skin has three styles, chosen by whether
	/// that skin is locked, unlocked or equipped.
	/// </summary>
	public GUIStyle removeAds;
	public GUIStyle adsRemoved;
	public GUIStyle diamonds100;
	public GUIStyle diamonds1000;
	public GUIStyle diamonds10000;
	public GUIStyle watchAVideo;
	public GUIStyle askForEmail;
	public GUIStyle facebookLike;
	public GUIStyle twitterFollow;
	public GUIStyle googlePlusFollow;
	public GUIStyle tryApp;
	public GUIStyle diamonds;
	public GUIStyle weapons;
	public GUIStyle bow;
	public GUIStyle skins;
	public GUIStyle back;
	public GUIStyle diamond;
	public GUIStyle font;
	public GUIStyle batman;
	public GUIStyle batmanUnlocked;
	public GUIStyle batmanEquiped;
	public GUIStyle greenEnder;
	public GUIStyle greenEnderUnlocked;
	public GUIStyle greenEnderEquiped;
	public GUIStyle ninja;
	public GUIStyle ninjaUnlocked;
	public GUIStyle ninjaEquiped;
	public GUIStyle streetFighter;
	public GUIStyle streetFighterUnlocked;
	public GUIStyle streetFighterEquiped;
	public GUIStyle superman;
	public GUIStyle supermanUnlocked;
	public GUIStyle supermanEquiped;
	public GUIStyle waldo;
	public GUIStyle waldoUnlocked;
	public GUIStyle waldoEquiped;
	
	/// <summary>
	/// Gates all drawing in OnGUI: while false, OnGUI only resets the GUI matrix. Start clears it,
	/// and so do the back button and Escape when pressed at the hub.
	/// </summary>
	public static bool store;
	
	public Material skinMaterial;
	
	/// <summary>
	/// Prefixes of the "&lt;name&gt;Equiped" keys that EquipSkin clears. The skin rows in OnGUI use
	/// the same prefixes with "Unlocked" and "Equiped" appended.
	/// </summary>
	string[] skinsList = new string[6]{"CamoBot", "GreenEnder", "Ninja", "StreetFighter", "Superman", "Waldo"};
	/// <summary>
	/// Only the hub sets these, and the hub is drawn only while all three are false, so the buttons
	/// set at most one of them at a time.
	/// </summary>
	bool diamondsMenu;
	bool weaponsMenu;
	bool skinsMenu;
	
	/// <summary>
	/// Vertical scroll offset in virtual pixels, added to the top of each row in the diamonds and
	/// skins lists. A negative value moves the rows up. Update eases it back into the range from
	/// bottom to 100.
	/// </summary>
	float y = 100;
	/// <summary>
	/// Drag anchor in screen pixels. Zero is treated as "no drag yet", and after a release it holds
	/// the offset the next press resumes from.
	/// </summary>
	float startY;
	/// <summary>
	/// Lowest offset allowed before the list springs back. Update rewrites it every frame from the
	/// open menu.
	/// </summary>
	float bottom = -440;
	
	/// <summary>
	/// Pages for the try-app reward row. Random.Range with int bounds excludes the upper bound, so
	/// the index is 0 to 4.
	/// </summary>
	string[] games = new string[5] {
		"https://play.google.com/store/apps/details?id=com.evvino.galaX",
		"https://play.google.com/store/apps/details?id=com.evvino.skyRising",
		"https://play.google.com/store/apps/details?id=com.evvino.splatzy",
		"https://play.google.com/store/apps/details?id=com.evvino.retroCraft",
		"https://play.google.com/store/apps/details?id=com.evvino.animalRunFF"
	};
	
	/// <summary>
	/// Request started in Start. Update copies its text into ad once the download finishes.
	/// </summary>
	WWW www;
	string ad;
	void Start () {
	
		www = new WWW("http://pastebin.com/raw.php?i=W0ExDU02");

		
		// Caches a rewarded video at the store location ahead of time, so the watch-video button
		// can show one right away. The button caches the next one after each show.
		Chartboost.cacheRewardedVideo(CBLocation.IAPStore);
	
		// The store starts closed. Nothing is drawn until store is set true.
		store = false;
		
		// Routes OpenIAB results (billing availability, inventory, purchases, consumption) to the
		// handlers in the Callbacks region.
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start and again on every re-enable. Along with the billing
	/// handlers, it registers every Chartboost delegate, and OnDisable removes the Chartboost ones.
	/// </summary>
	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	
		
		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		// Listen to all impression-related events
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		// Listen to all impression-related events
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		// Listen to all impression-related events
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		// Listen to all impression-related events
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
	}
	
	/// <summary>
	/// Unhooks the Chartboost delegates added in OnEnable, so a disabled store no longer receives
	/// ad callbacks.
	/// </summary>
	void OnDisable()
	{

		// Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		// Remove event handlers
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		
		// Remove event handlers
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		
	}
	
	void Update () {
	
	
	
		// Once the request is done, its text is copied on every frame that follows.
		if(www.isDone) {
			ad = www.text;
		
		}
	
	
		// Only the two list menus scroll. The hub and weapons rows use fixed positions.
		if(diamondsMenu || skinsMenu) {
			// Mouse y grows upward, so dragging up lowers y and moves rows up. For example, after
			// a drag leaves y at -200, a new press at mouse y 400 sets startY to 600. Holding at
			// 400 then gives y = 600 - 400 = 200.
			if(Input.GetMouseButtonDown(0)) {
				if(startY == 0) {
					startY = Input.mousePosition.y;	
				} else {
					startY = Input.mousePosition.y + y;
				}	
			}
			if(Input.GetMouseButton(0)) {
				y = startY - Input.mousePosition.y;	
			}
			// On release, startY keeps startY minus the release height.
			if(Input.GetMouseButtonUp(0)) {
				startY = startY - Input.mousePosition.y;	
			}
			// Overscroll eases back a little past each limit (90 at the top, bottom - 10 at the
			// bottom). That keeps the clamp from re-triggering forever. With 10 * deltaTime at 60
			// fps, each frame closes about a sixth of the gap.
			if(y > 100) {
				y = Mathf.Lerp(y, 90, 10 * Time.deltaTime);	
			}
			if(y < bottom) {
				y = Mathf.Lerp(y, bottom - 10, 10 * Time.deltaTime);
			}
			
			// Each reward row disappears once its flag is set, and the nesting follows the rows
			// from the lowest (app download, at 0.95) upward. The limit therefore rises 120 per
			// hidden row only while every row below it is gone: -440, -320, -200, -80, 40, then
			// 100 with all five rewards collected.
			if(diamondsMenu) {
				bottom = -440;
				if(PlayerPrefs.GetInt("GotAppDownload") == 1) {
					bottom = -320;	
					Debug.Log(bottom);
					if(PlayerPrefs.GetInt("GotGooglePlusFollow") == 1) {
						bottom = -200;	
						if(PlayerPrefs.GetInt("GotTwitterFollow") == 1) {
							bottom = -80;	
							if(PlayerPrefs.GetInt("GotFacebookLike") == 1) {
								bottom = 40;
								if(PlayerPrefs.GetInt("GotEmail") == 1) {
									bottom = 100;	
								}
							}
						}
					}
				}
			} else if(skinsMenu) {
				// The skin list has a fixed limit because its rows never disappear, only change
				// style.
				bottom = -140;
			}
		}
	}
	
	/// <summary>
	/// Maps the Google Play store to its public key and initialises OpenIAB. The outcome arrives
	/// through billingSupportedEvent or billingNotSupportedEvent. Inventory queries and purchases
	/// depend on this having run.
	/// </summary>
	public static void SetupBilling() {
		var map = new System.Collections.Generic.Dictionary<string, string>();
		// Put OpenIAB studio key here
		map.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		OpenIAB.init(map);
	}
	
	void OnGUI () {
		// Everything is laid out in a virtual 1024x768 canvas that the GUI matrix stretches to the
		// real screen.
		float rWidth = 1024;
		float rHeight = 768;
		
		// On a 2048x1536 screen the ratio is (2, 2), so a button at virtual x 256 appears at x
		// 512. Differing aspect ratios stretch the two axes unequally.
		Vector2 resizeRatio = new Vector2(Screen.width / rWidth,Screen.height / rHeight);
		
		Matrix4x4 mat = Matrix4x4.identity;
		mat.SetTRS(new Vector3(1,1,1), Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1) );
		// set the GUI matrix to the new matrix
		GUI.matrix = mat;
		if(store) {
		// The hub: three stacked buttons, each opening one section.
		if(!diamondsMenu && !weaponsMenu && !skinsMenu) {
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.35f, rWidth * 0.5f, rHeight * 0.125f), "", diamonds)) {
				diamondsMenu = true;	
			}
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.5f, rWidth * 0.5f, rHeight * 0.125f), "", weapons)) {
				weaponsMenu = true;
			}
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.65f, rWidth * 0.5f, rHeight * 0.125f), "", skins)) {
				skinsMenu = true;
			}
		}
		// List rows sit 0.15 * 768 = 115.2 virtual pixels apart, all shifted by y. A collected
		// reward leaves a gap rather than closing up the rows.
		if(diamondsMenu) {
			
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0f + y, rWidth * 0.5f, rHeight * 0.125f), "", back)) {
				diamondsMenu = false;
			}
			// The reward comes from didCompleteRewardedVideo, not from this click. Caching right
			// after showing prepares the next video.
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.2f + y, rWidth * 0.5f, rHeight * 0.125f), "", watchAVideo)) {
				Chartboost.showRewardedVideo(CBLocation.IAPStore);
				Chartboost.cacheRewardedVideo(CBLocation.IAPStore);
			}
			// Each reward row opens its target and then credits the reward through Invoke after 2
			// seconds. The grant depends only on that timer, not on the user finishing the action.
			// The flag set by the callback hides the row from then on.
			if(PlayerPrefs.GetInt("GotEmail") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.35f + y, rWidth * 0.5f, rHeight * 0.125f), "", askForEmail)) {
				EtceteraAndroid.showEmailComposer("support@studio.example", "Sci-Surfer", "My best is " + PlayerPrefs.GetInt("HighScore") + "!", false);
					Invoke("OnEmailSent", 2);
				}
			}
			if(PlayerPrefs.GetInt("GotFacebookLike") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.5f + y, rWidth * 0.5f, rHeight * 0.125f), "", facebookLike)) {
				Application.OpenURL("https://www.facebook.com/profile.php?id=000000000000000");
				Invoke("OnFacebookLike", 2);		
				}
			}
			if(PlayerPrefs.GetInt("GotTwitterFollow") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.65f + y, rWidth * 0.5f, rHeight * 0.125f), "", twitterFollow)) {
				Application.OpenURL("https://twitter.com/EvviNo");
				Invoke("OnTwitterFollow", 2);		
				}
			}
			if(PlayerPrefs.GetInt("GotGooglePlusFollow") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.8f + y, rWidth * 0.5f, rHeight * 0.125f), "", googlePlusFollow)) {
				Application.OpenURL("https://plus.google.com/EvviNo");
				Invoke("OnGooglePlusFollow", 2);		
				}
			}
			if(PlayerPrefs.GetInt("GotAppDownload") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.95f + y, rWidth * 0.5f, rHeight * 0.125f), "", tryApp)) {
				// Picks one of the five pages at random on each press.
				Application.OpenURL(games[Random.Range(0, games.Length)]);
				Invoke("OnAppDownload", 2);		
				}
			}
			
		}
		// The weapons section has a single fixed, unscrolled row. It has no back button of its own
		// and relies on the shared back button and Escape below.
		if(weaponsMenu) {
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.2f, rWidth * 0.5f, rHeight * 0.125f), "", bow)) {
				if(PlayerPrefs.GetInt("Bow") != 1) {
				// "> 999" means at least 1000, so the deduction never leaves a negative balance.
				// For example, 1200 leaves 200.
				if(PlayerPrefs.GetInt("Diamonds") > 999) {
					PlayerPrefs.SetInt("Bow", 1);
					PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 1000);
					EtceteraAndroid.showAlert("Pulse Laser Unlocked", "Congrats, you have unlocked the Pulse Laser, fire it at cans or signs to destroy them and clear a path for yourself", "Ok");
				} else {
					EtceteraAndroid.showToast("Not Enought Plutonium", true);
				}
				} else {
					EtceteraAndroid.showToast("Pulse Laser Already Unlocked", true);
				}
			}
		}
		// Skin rows follow one pattern: locked shows a buy button costing 100, unlocked shows an
		// equip button, equipped shows an unequip button. Each state is read from PlayerPrefs on
		// every frame.
		if(skinsMenu) {
			if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.05f + y, rWidth * 0.5f, rHeight * 0.125f), "", back)) {
				skinsMenu = false;
			}
			if(PlayerPrefs.GetInt("CamoBotUnlocked") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.2f + y, rWidth * 0.5f, rHeight * 0.125f), "", batman)) {
					// "> 99" means at least 100. For example, 150 leaves 50 after the unlock.
					if(PlayerPrefs.GetInt("Diamonds") > 99) {
						PlayerPrefs.SetInt("CamoBotUnlocked", 1);
						PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 100);
						EtceteraAndroid.showAlert("CamoBot Unlocked", "Congrats, you have unlocked the CamoBot skin, equip it to activate it", "Ok");
					} else {
						EtceteraAndroid.showToast("Not Enought Plutonium", true);
					}
				}
			} else {
				if(PlayerPrefs.GetInt("CamoBotEquiped") != 1) {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.2f + y, rWidth * 0.5f, rHeight * 0.125f), "", batmanUnlocked)) {
						// EquipSkin clears all six equipped flags first, so equipping here
						// replaces whichever skin was equipped. The static flag set next on
						// robotSwitch is a separate signal, not read in this file.
						EquipSkin("CamoBotEquiped");
						EtceteraAndroid.showToast("Skin Equipped", true);
						robotSwitch.camo = true;
					}
				} else {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.2f + y, rWidth * 0.5f, rHeight * 0.125f), "", batmanEquiped)) {
						// Unequipping clears only this skin's key and leaves the robotSwitch flag
						// as it is.
						PlayerPrefs.SetInt("CamoBotEquiped", 0);
						EtceteraAndroid.showToast("Skin Unequipped", true);
					}
				}
			}
			if(PlayerPrefs.GetInt("GreenEnderUnlocked") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.35f + y, rWidth * 0.5f, rHeight * 0.125f), "", greenEnder)) {
					if(PlayerPrefs.GetInt("Diamonds") > 99) {
						PlayerPrefs.SetInt("GreenEnderUnlocked", 1);
						PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 100);
						EtceteraAndroid.showAlert("LemonBot Unlocked", "Congrats, you have unlocked the LemonBot skin, equip it to activate it", "Ok");
					} else {
						EtceteraAndroid.showToast("Not Enought Plutonium", true);
					}
				}
			} else {
				if(PlayerPrefs.GetInt("GreenEnderEquiped") != 1) {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.35f + y, rWidth * 0.5f, rHeight * 0.125f), "", greenEnderUnlocked)) {
						EquipSkin("GreenEnderEquiped");
						EtceteraAndroid.showToast("Skin Equipped", true);
						robotSwitch.green = true;
					}
				} else {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.35f + y, rWidth * 0.5f, rHeight * 0.125f), "", greenEnderEquiped)) {
						PlayerPrefs.SetInt("GreenEnderEquiped", 0);
						EtceteraAndroid.showToast("Skin Unequipped", true);
					}
				}
			}
			if(PlayerPrefs.GetInt("NinjaUnlocked") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.5f + y, rWidth * 0.5f, rHeight * 0.125f), "", ninja)) {
					if(PlayerPrefs.GetInt("Diamonds") > 99) {
						PlayerPrefs.SetInt("NinjaUnlocked", 1);
						PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 100);
						EtceteraAndroid.showAlert("NinjaBot Unlocked", "Congrats, you have unlocked the NinjaBot skin, equip it to activate it", "Ok");
					} else {
						EtceteraAndroid.showToast("Not Enought Plutonium", true);
					}
				}
			} else {
				if(PlayerPrefs.GetInt("NinjaEquiped") != 1) {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.5f + y, rWidth * 0.5f, rHeight * 0.125f), "", ninjaUnlocked)) {
						EquipSkin("NinjaEquiped");
						EtceteraAndroid.showToast("Skin Equipped", true);
						robotSwitch.ninja = true;
					}
				} else {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.5f + y, rWidth * 0.5f, rHeight * 0.125f), "", ninjaEquiped)) {
						PlayerPrefs.SetInt("NinjaEquiped", 0);
						EtceteraAndroid.showToast("Skin Unequipped", true);
					}
				}
			}
			if(PlayerPrefs.GetInt("StreetFighterUnlocked") != 1) {
				if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.65f + y, rWidth * 0.5f, rHeight * 0.125f), "", streetFighter)) {
					if(PlayerPrefs.GetInt("Diamonds") > 99) {
						PlayerPrefs.SetInt("StreetFighterUnlocked", 1);
						PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 100);
						EtceteraAndroid.showAlert("FrostBot Unlocked", "Congrats, you have unlocked the FrostBot skin, equip it to activate it", "Ok");
					} else {
						EtceteraAndroid.showToast("Not Enought Plutonium", true);
					}
				}
			} else {
				if(PlayerPrefs.GetInt("StreetFighterEquiped") != 1) {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.65f + y, rWidth * 0.5f, rHeight * 0.125f), "", streetFighterUnlocked)) {
						EquipSkin("StreetFighterEquiped");
						EtceteraAndroid.showToast("Skin Equipped", true);
						robotSwitch.frost = true;
					}
				} else {
					if(GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.65f + y, rWidth * 0.5f, rHeight * 0.125f), "", streetFighterEquiped)) {
						PlayerPrefs.SetInt("StreetFighterEquiped", 0);
						EtceteraAndroid.showToast("Skin Unequipped", true);
					}
				}
			}
		}
		// This button is drawn at the hub and in the weapons section. At the hub it closes the
		// store and unbinds the billing service. In weapons it returns to the hub.
		if(!diamondsMenu && !skinsMenu && GUI.Button(new Rect(rWidth * 0.25f, rHeight * 0.8f, rWidth * 0.5f, rHeight * 0.125f), "", back)) {
			if(!diamondsMenu && !weaponsMenu && !skinsMenu) {
				OpenIAB.unbindService();
				store = false;	
			} else {
				diamondsMenu = false;
				weaponsMenu = false;	
				skinsMenu = false;
			}
		}
		// Escape behaves like that button but also works inside the diamonds and skins lists,
		// which have their own back rows.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(!diamondsMenu && !weaponsMenu && !skinsMenu) {
				OpenIAB.unbindService();
				store = false;	
			} else {
				diamondsMenu = false;
				weaponsMenu = false;	
				skinsMenu = false;
			}
		}
		// Icon and balance in the top-left corner, read from PlayerPrefs each frame so every spend
		// or credit shows at once.
		GUI.Label(new Rect(rWidth * 0.01f, rHeight * 0.0025f, rWidth * 0.1f, rHeight * 0.07f), "", diamond);
		GUI.Label(new Rect(rWidth * 0.125f, rHeight * 0.07f - 50, 200, 100), "" + PlayerPrefs.GetInt("Diamonds"), font);
		}
		// GUI.matrix is global, so it is reset here so that any later OnGUI drawing is not scaled.
		GUI.matrix = Matrix4x4.identity;
	}
	
	#region Callbacks
	/// <summary>
	/// Once billing is available, this asks which of the four SKUs are owned. The result arrives in
	/// queryInventorySucceededEvent.
	/// </summary>
	void billingSupportedEvent() {
		OpenIAB.queryInventory(new string[] {SKU_ADS,SKU_100_DIAMONDS,SKU_1000_DIAMONDS,SKU_10000_DIAMONDS});
		Debug.Log("billingSupportedEvent");
	}
	
	void billingNotSupportedEvent(string error) {
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	
	/// <summary>
	/// Restores ad removal from a past purchase, for example after a reinstall that lost
	/// PlayerPrefs. Consumed currency SKUs are not expected among the owned ones.
	/// </summary>
	void queryInventorySucceededEvent(Inventory inventory) {
	
		if(inventory.HasPurchase(SKU_ADS)) {
			PlayerPrefs.SetInt("AdsRemoved", 1);
			InMobiAndroid.destroyBanner();
			AmazonAds.current.DestroyBanner();
		}
		
		
		Debug.Log("queryInventorySucceededEvent: " + inventory);
	}
	
	void queryInventoryFailedEvent(string error) {
		Debug.Log("queryInventoryFailedEvent: " + error);
	}
	
	/// <summary>
	/// Each SKU is checked in its own if block. A purchase credits the amounts written here and
	/// also sets AdsRemoved, which the ads SKU sets by itself. The banners are destroyed at once so
	/// the change shows without a restart.
	/// </summary>
	void purchaseSucceededEvent(Purchase purchase) {
		
		
		if(purchase.Sku == SKU_ADS) {
			PlayerPrefs.SetInt("AdsRemoved", 1);
			
			EtceteraAndroid.showAlert("Ads Removed", "Ads have been removed from the game. If you are still seeing banner ads please close and open the app.", "Ok");
			
			InMobiAndroid.destroyBanner();
			AmazonAds.current.DestroyBanner();
			
		}
		if(purchase.Sku == SKU_100_DIAMONDS) {
			// Consuming the purchase lets the same currency pack be bought again. The consume
			// result only reaches the logging handlers below.
			OpenIAB.consumeProduct(purchase);
			PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 50);
		
		PlayerPrefs.SetInt("AdsRemoved", 1);
			
			EtceteraAndroid.showAlert("100 Plutonium Bought", "Congrats, who have gained 100 diamonds!", "Ok");
			
			InMobiAndroid.destroyBanner();
			AmazonAds.current.DestroyBanner();
		}
		if(purchase.Sku == SKU_1000_DIAMONDS) {
			OpenIAB.consumeProduct(purchase);
			PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 500);
			
			PlayerPrefs.SetInt("AdsRemoved", 1);
			
			EtceteraAndroid.showAlert("1000 Plutonium Bought", "Congrats, who have gained 1000 Plutonium!", "Ok");
			
			InMobiAndroid.destroyBanner();
			AmazonAds.current.DestroyBanner();
		}
		if(purchase.Sku == SKU_10000_DIAMONDS) {
			OpenIAB.consumeProduct(purchase);
			PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 5000);
			
			PlayerPrefs.SetInt("AdsRemoved", 1);
			
			EtceteraAndroid.showAlert("10000 Plutonium Bought", "Congrats, who have gained 10000 Plutonium!", "Ok");
			
			InMobiAndroid.destroyBanner();
			AmazonAds.current.DestroyBanner();
		}
		Debug.Log("purchaseSucceededEvent: " + purchase);
	}
	
	void purchaseFailedEvent(string error) {
		Debug.Log("purchaseFailedEvent: " + error);
	}
	
	void consumePurchaseSucceededEvent(Purchase purchase) {
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}
	
	void consumePurchaseFailedEvent(string error) {
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
	
	/// <summary>
	/// The five reward handlers below run by Invoke name, 2 seconds after their button is pressed.
	/// Each sets the flag that hides its row and raises the scroll limit in Update, then adds its
	/// credit to the balance.
	/// </summary>
	void OnEmailSent() {
		
		PlayerPrefs.SetInt("GotEmail", 1);
			PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 500);
	}
	
	void OnFacebookLike() {
		PlayerPrefs.SetInt("GotFacebookLike", 1);
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 50);
		
	}
	
	void OnTwitterFollow() {
		PlayerPrefs.SetInt("GotTwitterFollow", 1);
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 50);
	}
	
	void OnGooglePlusFollow() {
		PlayerPrefs.SetInt("GotGooglePlusFollow", 1);
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 50);
	}
	
	void OnAppDownload() {
		PlayerPrefs.SetInt("GotAppDownload", 1);	
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 75);
	}
	
	/// <summary>
	/// The Chartboost handlers from here on only log, except the rewarded-video completion.
	/// </summary>
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
	}
	
	void didDismissInterstitial(CBLocation location) {
		Debug.Log("didDismissInterstitial: " + location);
	}
	
	void didCloseInterstitial(CBLocation location) {
		Debug.Log("didCloseInterstitial: " + location);
	}
	
	void didClickInterstitial(CBLocation location) {
		Debug.Log("didClickInterstitial: " + location);
	}
	
	void didCacheInterstitial(CBLocation location) {
		Debug.Log("didCacheInterstitial: " + location);
	}
	
	/// <summary>
	/// Returning true lets Chartboost go ahead and show the impression. The same holds for the
	/// more-apps and rewarded-video versions.
	/// </summary>
	bool shouldDisplayInterstitial(CBLocation location) {
		Debug.Log("shouldDisplayInterstitial: " + location);
		return true;
	}
	
	void didDisplayInterstitial(CBLocation location) {
		Debug.Log("didDisplayInterstitial: " + location);
	}
	
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	void didDismissMoreApps(CBLocation location) {
		Debug.Log(string.Format("didDismissMoreApps at location: {0}", location));
	}
	
	void didCloseMoreApps(CBLocation location) {
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}
	
	void didClickMoreApps(CBLocation location) {
		Debug.Log(string.Format("didClickMoreApps at location: {0}", location));
	}
	
	void didCacheMoreApps(CBLocation location) {
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}
	
	bool shouldDisplayMoreApps(CBLocation location) {
		Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location));
		return true;
	}
	
	void didDisplayMoreApps(CBLocation location) {
		Debug.Log("didDisplayMoreApps: " + location);
	}
	
	void didFailToRecordClick(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(CBLocation location) {
		Debug.Log("didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(CBLocation location) {
		Debug.Log("didCloseRewardedVideo: " + location);
	}

	void didClickRewardedVideo(CBLocation location) {
		Debug.Log("didClickRewardedVideo: " + location);
	}
	
	void didCacheRewardedVideo(CBLocation location) {
		Debug.Log("didCacheRewardedVideo: " + location);
	}
	
	bool shouldDisplayRewardedVideo(CBLocation location) {
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		return true;
	}
	
	/// <summary>
	/// Credits a fixed 25 whatever reward value Chartboost reports. The reported value only appears
	/// in the log.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 25);
		Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}
	
	void didDisplayRewardedVideo(CBLocation location) {
		Debug.Log("didDisplayRewardedVideo: " + location);
	}
	
	void didCacheInPlay(CBLocation location) {
		Debug.Log("didCacheInPlay called: " + location);
	}
	
	void didFailToLoadInPlay(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
	void didPauseClickForConfirmation() {
		Debug.Log("didPauseClickForConfirmation called");
	}
	
	
	
	#endregion
	
	/// <summary>
	/// Clears the "Equiped" key of all six listed skins and then sets the given key, so at most one
	/// of the six is marked equipped afterward. The argument must be a full key such as
	/// "NinjaEquiped", not a bare skin name.
	/// </summary>
	void EquipSkin(string skin) {
		
		for(int i = 0; i < skinsList.Length; i++) {
			PlayerPrefs.SetInt(skinsList[i] + "Equiped", 0);
		}
		PlayerPrefs.SetInt(skin, 1);
	}
}
