using UnityEngine;

/// <summary>
/// The instance is looked up once through InstanceController and cached, so it is resolved again
/// only while the cache is null.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public static T instance {
		get {
			if(_instance == null) {
				_instance = InstanceController.GetInstance(typeof(T)) as T;
			}
			return _instance;
		}
	}
}
