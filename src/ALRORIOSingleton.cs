/*
 * Gives each subclass a static Instance, looked up in the scene while none is held.
 */
using UnityEngine;

public class ALRORIOSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T _Instance;

	public static T Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<T> ();
			}

			return _Instance;
		}
	}

}
