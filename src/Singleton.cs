using UnityEngine;

/// <summary>
/// Base of the game's managers. Instance returns the live instance, or creates a GameObject holding
/// T that survives scene loads; the subclasses' protected constructors leave instances to it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T) FindObjectOfType (typeof(T));
				if (instance == null) {
					GameObject singleton = new GameObject (typeof(T).Name);
					DontDestroyOnLoad (singleton);
					instance = singleton.AddComponent<T> ();
				}
			}
			return instance;
		}
	}
}
