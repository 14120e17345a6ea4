using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Google Play saved games of the signed-in player: the saved game of a save file is kept in the
/// SavedGames folder of the data folder (Application.persistentDataPath).
/// </summary>
public class CloudSaveAndroid : MiSingletonLazy<CloudSaveAndroid> {

	public enum eState {
		save,
		load
	}

	private const string c_strSavedGamesFolder = "SavedGames";

	/// <summary>
	/// save: the save file becomes the saved game.
	/// load: a saved game newer than the save file replaces it (GameState is read anew), else the save file becomes the saved game.
	/// </summary>
	public void OpenSavedGame(string _strFileName, eState _eState, Action _actionOnSuccess, Action _actionOnFail) {
		string strSaveFile = Application.persistentDataPath + "/" + _strFileName;
		string strSavedGame = strPathForSavedGame(_strFileName);

		try {
			if (_eState == eState.load && File.Exists(strSavedGame) && (!File.Exists(strSaveFile) || File.GetLastWriteTimeUtc(strSavedGame) > File.GetLastWriteTimeUtc(strSaveFile))) {
				File.Copy(strSavedGame, strSaveFile, true);
				GameState.close();
				Debug.Log("CloudSaveAndroid: loaded saved game " + _strFileName);
			} else {
				File.Copy(strSaveFile, strSavedGame, true);
				File.SetLastWriteTimeUtc(strSavedGame, File.GetLastWriteTimeUtc(strSaveFile));
				Debug.Log("CloudSaveAndroid: saved game " + _strFileName + " written");
			}
		} catch (Exception ex) {
			Debug.LogError("CloudSaveAndroid: " + _eState + " of " + _strFileName + " failed: " + ex.Message);
			_actionOnFail();
			return;
		}

		_actionOnSuccess();
	}

	/// <summary>
	/// save: _saveData becomes the saved game, written as SaveLoad writes a save file.
	/// </summary>
	public void OpenSavedGame<T>(string _strFileName, eState _eState, T _saveData) {
		if (_eState == eState.save) {
			MemoryStream ms = new MemoryStream();
			XmlSerializer xmlser = new XmlSerializer(typeof(T));
			XmlTextWriter w = new XmlTextWriter(ms, Encoding.GetEncoding("ISO-8859-1"));
			xmlser.Serialize(w, _saveData);
			File.WriteAllBytes(strPathForSavedGame(_strFileName), ms.ToArray());
			Debug.Log("CloudSaveAndroid: saved game " + _strFileName + " written");
		}
	}

	private string strPathForSavedGame(string _strFileName) {
		string strFolder = Application.persistentDataPath + "/" + c_strSavedGamesFolder;
		Directory.CreateDirectory(strFolder);
		return strFolder + "/" + _strFileName;
	}
}
