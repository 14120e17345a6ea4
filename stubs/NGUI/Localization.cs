// Stand-in for NGUI's Localization (Tasharen) with this game's own additions (iLangIndex, setNextLanguage): the
// language files are TextAssets of `key = text` lines, one a language, named after the language; Get(key) gives the
// text of the current language (the key itself when the language has none). The languages are the scene's list, or
// else the game's language files loaded from Resources as "Localization/english" and "Localization/german" (the
// game ships them as src/Resources/Localization/*.txt; the host registers each as a TextAsset of that name).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;

	public string startingLanguage = "english";
	public TextAsset[] languages;

	private Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	private string mLanguage;

	// the scene's Localization, else one made on first use
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Localization");
				DontDestroyOnLoad(go);
				go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	// the name of the loaded language; setting it loads that language file
	public string currentLanguage
	{
		get
		{
			return mLanguage;
		}
		set
		{
			if (mLanguage == value)
				return;
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i] != null && languages[i].name == value)
				{
					load(languages[i]);
					return;
				}
			}
			TextAsset asset = Resources.Load("Localization/" + value, typeof(TextAsset)) as TextAsset;
			if (asset != null)
				load(asset);
		}
	}

	// the place of the current language in the list (0 when it is not in it)
	public int iLangIndex
	{
		get
		{
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i] != null && languages[i].name == mLanguage)
					return i;
			}
			return 0;
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		mInstance = this;
		if (languages == null || languages.Length == 0)
		{
			languages = new TextAsset[]
			{
				Resources.Load("Localization/english", typeof(TextAsset)) as TextAsset,
				Resources.Load("Localization/german", typeof(TextAsset)) as TextAsset
			};
		}
		currentLanguage = startingLanguage;
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	// the next language of the list (after the last one the first)
	public void setNextLanguage()
	{
		if (languages.Length == 0)
			return;
		currentLanguage = languages[(iLangIndex + 1) % languages.Length].name;
	}

	public string Get(string key)
	{
		string val;
		if (key != null && mDictionary.TryGetValue(key, out val))
			return val;
		return key;
	}

	// `key = text` lines; empty lines and lines starting with // are skipped; \n in a text is a line break
	private void load(TextAsset asset)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string[] arLines = asset.text.Split('\n');
		for (int i = 0; i < arLines.Length; i++)
		{
			string line = arLines[i].Trim();
			if (line.Length == 0 || line.StartsWith("//", StringComparison.Ordinal))
				continue;
			int iEquals = line.IndexOf('=');
			if (iEquals <= 0)
				continue;
			string key = line.Substring(0, iEquals).Trim();
			string val = line.Substring(iEquals + 1).Trim().Replace("\\n", "\n");
			dict[key] = val;
		}
		mDictionary = dict;
		mLanguage = asset.name;
	}
}
