/// <summary>
/// Scene singleton giving the prefix put before the saved PlayerPrefs keys.
/// </summary>
public class VehicleList : ALRORIOSingleton<VehicleList> {

	public string prefsPrefix;

	public string getPrefsPrefix () {
		return prefsPrefix;
	}

}
