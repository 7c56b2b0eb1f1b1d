// The engine's part for the main menu scene, played on the Unity stand-in: builds the scene's
// objects as the inspector holds them, then sends them Start and Update.
// Usage: dotnet run --project example -- <bestTimeSeconds> <carIndex>
using System;
using UnityEngine;
using UnityEngine.UI;

VehicleList vehicleList = Add<VehicleList> ();
vehicleList.prefsPrefix = "example";
Showroom showroom = Add<Showroom> ();
MenuHandlerMainMenu menu = Add<MenuHandlerMainMenu> ();
menu.unlockMenu = new GameObject ();
menu.unlockMenu.SetActive (false);

// The Time Trial mode saves the best time in whole seconds.
PlayerPrefs.SetInt (vehicleList.getPrefsPrefix () + "_currentBestTime", int.Parse (args [0]));

ShowroomHandler sh = Add<ShowroomHandler> ();
sh.vehiclePrices = new int[] { 0, 60, 150, 300 };
sh.speeds = new float[] { 120, 150, 180, 220 };
sh.accels = new float[] { 5, 6, 7.5f, 9 };
sh.isUnlocked = new bool[4];
sh.selectButton = new GameObject ();
sh.buyThisVehicle = new GameObject ();
Image buyImage = sh.buyThisVehicle.AddComponent<Image> ();
sh.notEnoughCoins = new GameObject ();
sh.notEnoughCoins.AddComponent<Text> ();
sh.notEnoughCoins.SetActive (false);
sh.priceLabel = Add<Text> ();
sh.infoLabel = Add<Text> ();
sh.infoLabelBg = new GameObject ();
sh.topSpeed = Add<Slider> ();
sh.accel = Add<Slider> ();
sh.buyOn = new Sprite ();
sh.buyOff = new Sprite ();

CheckUnlocks checkUnlocks = Add<CheckUnlocks> ();
checkUnlocks.sh = sh;

// Inactive until its inspector fields are set, as OnEnable reads them.
GameObject adObject = new GameObject ();
adObject.SetActive (false);
AdManager ads = adObject.AddComponent<AdManager> ();
ads.bannerEnabled = true;
ads.iosBannerUnitId = "ios-banner";
ads.androidBannerUnitId = "android-banner";
ads.iosInterstitialUnitId = "ios-interstitial";
ads.androidInterstitialUnitId = "android-interstitial";
adObject.SetActive (true);

foreach (MonoBehaviour script in new MonoBehaviour[] { sh, checkUnlocks, ads }) {
	script.gameObject.SendMessage ("Start");
}
Console.WriteLine (sh.infoLabel.text);
Console.WriteLine (menu.unlockMenu.activeSelf ? "Unlock popup opened for car " + showroom.carIndex : "No unlock popup");

showroom.carIndex = int.Parse (args [1]);
ShowCar ();
sh.BuyVehicle ();
ShowCar ();
if (sh.notEnoughCoins.activeSelf) {
	Console.WriteLine (sh.notEnoughCoins.GetComponentInChildren<Text> ().text);
}

ads.DisplayInterstitial ();
ads.DisplayInterstitial ();
ads.HideBanner ();

void ShowCar () {
	sh.gameObject.SendMessage ("Update");
	Console.WriteLine ("Car " + sh.carIndex + ": top speed " + sh.topSpeed.value + ", accel " + sh.accel.value);
	Console.WriteLine (sh.selectButton.activeSelf ? "Shows Select" : "Shows Buy (" + (buyImage.sprite == sh.buyOn ? "buyOn" : "buyOff") + "): " + sh.priceLabel.text);
}

T Add<T> () where T : Component, new() {
	return new GameObject ().AddComponent<T> ();
}
