/*
 * Runs a vehicle showroom's unlock screen, where each car is unlocked by a Time Trial best time
 * saved in PlayerPrefs. Awake makes sure car 0 is owned. Start reads the saved best time and fills
 * isUnlocked from per-car ownership keys. Update reads the selected index from Showroom every
 * frame and refreshes the stat sliders and the buy or select controls. BuyVehicle writes an
 * ownership key and flips isUnlocked, so the next Update shows the select button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowroomHandler : MonoBehaviour {

	public const string format = "{0:00}:{1:00}";

	static ShowroomHandler _Instance;

	/// <summary>
	/// The first access searches the scene for a ShowroomHandler and caches it; it returns null if
	/// none exists.
	/// </summary>
	public static ShowroomHandler Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<ShowroomHandler> ();
			}

			return _Instance;
		}
	}

	public int[] arenaForbiddenCarIDs;
	public int[] highwayForbiddenCarIDs;

	public GameObject selectButton;
	public GameObject cantSelectThisVehicle;

	public GameObject buyThisVehicle;
	public GameObject notEnoughCoins;
	public Text priceLabel;
	public Text infoLabel;

	int playerCoins;
	public int carIndex;

	public int[] vehiclePrices;

	bool forbidden;

	public Camera showroomCamera;

	int timesPlayed;

	int currentBestTime;
	float bestTimeSec;
	float bestTimeMin;

	public Sprite buyOn;
	public Sprite buyOff;

	public GameObject infoLabelBg;

	/// <summary>
	/// Start indexes this by every vehiclePrices index, so it must be at least as long as that
	/// array.
	/// </summary>
	public bool[] isUnlocked;

	public GameObject vehicleStats;
	public Slider topSpeed;
	public Slider accel;
	public float[] speeds;
	public float[] accels;

	void Awake () {
		
		// This runs in Awake, so Start's scan already sees car 0 as owned.
		if(!PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix() + "OwnedCarIndex0")) {
			PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix() + "OwnedCarIndex0", 1);
		}
		
	}

	// Use this for initialization
	void Start () {

		playerCoins = PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");

		timesPlayed = PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "_timesPlayedEndless");

		currentBestTime = PlayerPrefs.GetInt (VehicleList.Instance.getPrefsPrefix () + "_currentBestTime");
		Debug.Log (currentBestTime);
		// For example, a best time of 125 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		bestTimeMin = Mathf.FloorToInt(currentBestTime / 60f);
		bestTimeSec = Mathf.FloorToInt(currentBestTime - (bestTimeMin * 60));
		infoLabel.text = "Current best Time Trial time: " + string.Format (format, bestTimeMin, bestTimeSec);

		int i = 0;
		foreach (int p in vehiclePrices) {
			// Ownership depends only on whether the key exists, not on its stored value.
			if(PlayerPrefs.HasKey (VehicleList.Instance.getPrefsPrefix() + "OwnedCarIndex" + i.ToString())) {
				isUnlocked [i] = true;
			} else {
				isUnlocked [i] = false;
			}
			i++;
		}

	}

	void Update () {

		// This index must be valid for speeds, accels, isUnlocked and vehiclePrices.
		carIndex = Showroom.Instance.carIndex;

		topSpeed.value = speeds [carIndex];
		accel.value = accels [carIndex];

		if (isUnlocked [carIndex]) {
			buyThisVehicle.SetActive (false);
			priceLabel.gameObject.SetActive (false);
			selectButton.SetActive (true);

			infoLabelBg.SetActive (false);
		} else {
			buyThisVehicle.SetActive (true);

			infoLabelBg.SetActive (true);

			// The price, in seconds, is compared with the saved best time to choose the button
			// sprite.
			if (currentBestTime >= vehiclePrices [carIndex]) {
				buyThisVehicle.GetComponentInChildren<Image> ().sprite = buyOn;
			} else {
				buyThisVehicle.GetComponentInChildren<Image> ().sprite = buyOff;
			}
			selectButton.SetActive (false);
			priceLabel.gameObject.SetActive (true);
			int priceMin = Mathf.FloorToInt (vehiclePrices [carIndex] / 60f);
			int priceSec = Mathf.FloorToInt (vehiclePrices [carIndex] - (priceMin * 60));
			priceLabel.text = "Beat " + string.Format (format, priceMin, priceSec) + " in Time Trial mode to unlock this car.";
		}

	}

	public void BuyVehicle () {

		if(currentBestTime >= vehiclePrices [carIndex]) {
			notEnoughCoins.SetActive (false);

			// The saved key marks the car unlocked in later Start scans, and isUnlocked changes
			// the display in the next frame.
			PlayerPrefs.SetInt (VehicleList.Instance.getPrefsPrefix() + "OwnedCarIndex" + carIndex.ToString(), 1);

			isUnlocked [carIndex] = true;
		} else {
			notEnoughCoins.SetActive (true);

			int priceMin = Mathf.FloorToInt (vehiclePrices [carIndex] / 60f);
			int priceSec = Mathf.FloorToInt (vehiclePrices [carIndex] - (priceMin * 60));

			notEnoughCoins.GetComponentInChildren<Text> ().text = "Reach " + string.Format (format, priceMin, priceSec) + " in Time Trial to unlock.";
		}
	}

}
