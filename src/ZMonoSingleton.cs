using UnityEngine;

/// <summary>
/// One component of type T for the whole program. instance finds the one already in the scene or
/// makes a game object carrying it, kept across scene loads; a destroyed one is made again.
/// </summary>
public class ZMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					GameObject obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					_instance = obj.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
