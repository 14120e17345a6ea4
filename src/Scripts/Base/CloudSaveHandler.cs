using UnityEngine;

public class CloudSaveHandler : MiSingleton<CloudSaveHandler> {

	protected override void Awake() {
		base.Awake();
	}

	public static Type LoadPreferCloud<Type>(string _strFileName) {
		#if UNITY_EDITOR || UNITY_STANDALONE_WIN
		return SaveLoad.Load<Type>(_strFileName);
		#else
		return SaveLoad.Load<Type>(_strFileName);
		#endif
	}

	public static void SavePreferCloud<Type>(Type _saveData, string _strFileName) {
		#if UNITY_EDITOR || UNITY_STANDALONE_WIN
		#else
            CloudSaveAndroid.instance.OpenSavedGame<Type>(_strFileName + ".noah", CloudSaveAndroid.eState.save, _saveData);
		#endif
	}
}
