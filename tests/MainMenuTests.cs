/*
 * Builds showroom, unlock popup and ad scripts as the inspector would, drives them with
 * SendMessage, and checks the UI objects, PlayerPrefs and ad log they leave. Open names each
 * showroom's prefs prefix after the calling test, so saved times and ownership keys stay apart.
 * The singletons are made once and shared, so tests reset the unlock menu and carIndex themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-ins keep static state (PlayerPrefs, the scene's objects, the AdMob events and the
// console), so the tests run one at a time, each under its own prefs prefix.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MainMenuTests {

	/// <summary>
	/// Log lines as Asked returns them, cut before the first " (" so unit ids drop out.
	/// </summary>
	const string Shown = "AdMob: banner SmartBanner shown at BottomCenter";
	const string Removed = "AdMob: banner removed";
	const string Requested = "AdMob: interstitial requested";
	const string Displayed = "AdMob: interstitial displayed";

	/// <summary>
	/// Made once so every Instance lookup finds one of each; the popup test reads this unlock menu.
	/// </summary>
	static MainMenuTests () {
		new GameObject ().AddComponent<VehicleList> ();
		new GameObject ().AddComponent<Showroom> ();
		new GameObject ().AddComponent<MenuHandlerMainMenu> ().unlockMenu = new GameObject ();
	}

	[Fact]
	public void OpeningTheShowroomReadsOwnershipAndTheBestTime () {
		// Best 125 s, targets 0, 100, 150: car 1 stays locked though 125 passes 100, so opening
		// does not unlock by time alone.
		ShowroomHandler sh = Open (125, 0, 100, 150);
		Save ("OwnedCarIndex2");
		sh.gameObject.SendMessage ("Start");
		// 125 seconds shows as 02:05.
		Assert.Equal ("Current best Time Trial time: 02:05", sh.infoLabel.text);
		Assert.Equal (new[] { true, false, true }, sh.isUnlocked);
	}

	[Fact]
	public void ShowingACarShowsSelectOrBuyAndItsStats () {
		ShowroomHandler sh = Open (125, 0, 100, 150);
		sh.gameObject.SendMessage ("Start");
		Show (sh, 0);
		Assert.True (sh.selectButton.activeSelf);
		Assert.False (sh.buyThisVehicle.activeSelf || sh.priceLabel.gameObject.activeSelf);
		Show (sh, 1);
		// The sliders take car 1's speeds and accels entries, 20 and 2, unchanged.
		Assert.Equal (new[] { 20f, 2f }, new[] { sh.topSpeed.value, sh.accel.value });
		Assert.False (sh.selectButton.activeSelf);
		Assert.True (sh.buyThisVehicle.activeSelf);
		// Car 1's target 100 is within 125, so buyOn; car 2's 150 is not, so buyOff and its target
		// as 02:30.
		Assert.Same (sh.buyOn, sh.buyThisVehicle.GetComponentInChildren<Image> ().sprite);
		Show (sh, 2);
		Assert.Same (sh.buyOff, sh.buyThisVehicle.GetComponentInChildren<Image> ().sprite);
		Assert.True (sh.priceLabel.gameObject.activeSelf);
		Assert.Equal ("Beat 02:30 in Time Trial mode to unlock this car.", sh.priceLabel.text);
	}

	[Fact]
	public void BuyingUnlocksACarOnlyWhenItsTargetIsReached () {
		ShowroomHandler sh = Open (125, 0, 100, 150);
		sh.gameObject.SendMessage ("Start");
		Show (sh, 2);
		// Car 2 needs 150 against a best of 125, so no ownership key is saved.
		sh.BuyVehicle ();
		Assert.True (sh.notEnoughCoins.activeSelf);
		Assert.Equal ("Reach 02:30 in Time Trial to unlock.", sh.notEnoughCoins.GetComponentInChildren<Text> ().text);
		Assert.False (PlayerPrefs.HasKey (nameof (BuyingUnlocksACarOnlyWhenItsTargetIsReached) + "OwnedCarIndex2"));
		Show (sh, 1);
		sh.BuyVehicle ();
		Assert.False (sh.notEnoughCoins.activeSelf);
		Assert.True (sh.isUnlocked [1]);
		// Reopening under the same prefix shows the purchase was saved.
		ShowroomHandler reopened = Open (125, 0, 100, 150);
		reopened.gameObject.SendMessage ("Start");
		Assert.True (reopened.isUnlocked [1]);
	}

	[Fact]
	public void ThePopupOpensOnlyForANewlyReachedLockedCar () {
		GameObject unlockMenu = MenuHandlerMainMenu.Instance.unlockMenu;
		unlockMenu.SetActive (false);
		Showroom.Instance.carIndex = 0;
		ShowroomHandler sh = Open (300, 0, 100, 250);
		Save ("OwnedCarIndex1");
		sh.gameObject.SendMessage ("Start");
		// Best 300 reaches car 2's target 250 with car 1 owned, so the popup moves the showroom to
		// car 2, stores it as _newUnlock and deactivates itself.
		CheckUnlocks popup = Popup (sh);
		Assert.True (unlockMenu.activeSelf);
		Assert.Equal (2, Showroom.Instance.carIndex);
		Assert.Equal (2, PlayerPrefs.GetInt (nameof (ThePopupOpensOnlyForANewlyReachedLockedCar) + "_newUnlock"));
		Assert.False (popup.gameObject.activeSelf);

		unlockMenu.SetActive (false);
		sh = Open (50, 0, 100, 250);
		sh.gameObject.SendMessage ("Start");
		Popup (sh);
		Assert.False (unlockMenu.activeSelf);

		// The showroom has not started yet, so only the key tells that car 2 is owned.
		sh = Open (300, 0, 100, 250);
		Save ("OwnedCarIndex2");
		Popup (sh);
		Assert.False (unlockMenu.activeSelf);
	}

	[Fact]
	public void TheBannerIsAskedForOncePerShowAndHideAndNothingWhenOff () {
		// A repeated ShowBanner or HideBanner adds no call, so the log holds show, removal, show.
		AdManager ads = Ads (true, false, "unit");
		Assert.Equal (new[] { Shown, Removed, Shown }, Asked (() => {
			ads.gameObject.SendMessage ("Start");
			ads.ShowBanner ();
			ads.HideBanner ();
			ads.HideBanner ();
			ads.ShowBanner ();
		}));
		AdManager off = Ads (false, false, "unit");
		Assert.Empty (Asked (() => {
			off.gameObject.SendMessage ("Start");
			off.ShowBanner ();
			off.HideBanner ();
			off.DisplayInterstitial ();
		}));
	}

	[Fact]
	public void AnInterstitialIsRequestedAgainAfterEachDisplayOrFailedLoad () {
		AdManager ads = Ads (false, true, "unit");
		// Each display is followed by a new request, so two displays give three requests.
		Assert.Equal (new[] { Requested, Displayed, Requested, Displayed, Requested }, Asked (() => {
			ads.gameObject.SendMessage ("Start");
			ads.DisplayInterstitial ();
			ads.DisplayInterstitial ();
		}));
		// The empty unit id fails each load, so the display requests again rather than shows.
		AdManager failing = Ads (false, true, "");
		Assert.Equal (new[] { Requested, Requested }, Asked (() => {
			failing.gameObject.SendMessage ("Start");
			failing.DisplayInterstitial ();
		}));
		// Disabled, it no longer hears of the failed load, so that request blocks the next.
		failing.gameObject.SetActive (false);
		Assert.Equal (new[] { Requested }, Asked (() => {
			failing.DisplayInterstitial ();
			failing.DisplayInterstitial ();
		}));
	}

	// A showroom of three cars under the calling test's prefs prefix, as the inspector holds it.
	static ShowroomHandler Open (int bestTime, int target0, int target1, int target2, [CallerMemberName] string prefix = "") {
		// Keys such as _currentBestTime and OwnedCarIndexN go under the calling test's name.
		VehicleList.Instance.prefsPrefix = prefix;
		PlayerPrefs.SetInt (prefix + "_currentBestTime", bestTime);
		ShowroomHandler sh = new GameObject ().AddComponent<ShowroomHandler> ();
		sh.vehiclePrices = new[] { target0, target1, target2 };
		sh.isUnlocked = new bool[3];
		sh.speeds = new[] { 10f, 20f, 30f };
		sh.accels = new[] { 1f, 2f, 3f };
		sh.selectButton = new GameObject ();
		sh.buyThisVehicle = new GameObject ();
		sh.buyThisVehicle.AddComponent<Image> ();
		sh.notEnoughCoins = new GameObject ();
		sh.notEnoughCoins.AddComponent<Text> ();
		sh.priceLabel = new GameObject ().AddComponent<Text> ();
		sh.infoLabel = new GameObject ().AddComponent<Text> ();
		sh.infoLabelBg = new GameObject ();
		sh.topSpeed = new GameObject ().AddComponent<Slider> ();
		sh.accel = new GameObject ().AddComponent<Slider> ();
		sh.buyOn = new Sprite ();
		sh.buyOff = new Sprite ();
		return sh;
	}

	static void Save (string key) {
		// No separator follows the prefix; a value of 1 marks the car owned.
		PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix () + key, 1);
	}

	static void Show (ShowroomHandler sh, int carIndex) {
		// Update reads the shown car from the Showroom singleton.
		Showroom.Instance.carIndex = carIndex;
		sh.gameObject.SendMessage ("Update");
	}

	static CheckUnlocks Popup (ShowroomHandler sh) {
		CheckUnlocks popup = new GameObject ().AddComponent<CheckUnlocks> ();
		popup.sh = sh;
		popup.gameObject.SendMessage ("Start");
		return popup;
	}

	static AdManager Ads (bool bannerEnabled, bool interstitialEnabled, string unitId) {
		GameObject go = new GameObject ();
		// Inactive while fields are set, since enabling it reads them; only Android ids are given.
		go.SetActive (false);
		AdManager ads = go.AddComponent<AdManager> ();
		ads.bannerEnabled = bannerEnabled;
		ads.interstitialEnabled = interstitialEnabled;
		ads.androidBannerUnitId = ads.androidInterstitialUnitId = unitId;
		go.SetActive (true);
		return ads;
	}

	// What the AdMob stand-in was asked while the action ran, without the unit ids.
	static string[] Asked (Action action) {
		// Restored in finally, so a failing action leaves the console unredirected.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ().Split ('\n').Where (line => line.StartsWith ("AdMob")).Select (line => line.Split (" (") [0]).ToArray ();
	}
}
