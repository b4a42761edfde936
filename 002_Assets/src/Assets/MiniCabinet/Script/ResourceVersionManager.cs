/*
 * Keeps, per resource type, a table of file names to integer versions, plus one overall version,
 * all persisted in PlayerPrefs. getInstance builds one static instance on first use by reading and
 * parsing each listed type's stored string. getVersion answers from memory, and setVersion changes
 * one entry and rewrites that type's string. saveVersion stores the overall version, and
 * resetVersion blanks every listed type and zeroes the overall version.
 */
using System.Collections.Generic;

public class ResourceVersionManager
{
	const string RESOURCE_VERSION_KEY = "ResourceVersion";
	const string TYPE_VERSION_KEY = "ResourceType";

	/// <summary>ファイルの区切り</summary>
	const char FILE_PARSE = '\n';

	/// <summary>ファイル名とバージョンの区切り</summary>
	const char VERSION_PARSE = ':';


	/// <summary>
	/// Types read at load and blanked by resetVersion. setVersion accepts any type, but a type
	/// missing here is neither reloaded on the next start nor reset.
	/// </summary>
	static ResourceType[] typeList = new ResourceType[] {
		ResourceType.CHARACTER,
		ResourceType.ITEM,
		ResourceType.ACCESSORY,
		ResourceType.COSTUME,
		ResourceType.COSTUME_ICON,
		ResourceType.BANNER,
		ResourceType.STATUS_BG,
		ResourceType.BGM ,
		ResourceType.SE ,
		ResourceType.GUIDE_VOICE ,
		ResourceType.ADV ,
		ResourceType.MAP,
		ResourceType.ENEMY,
		ResourceType.MISSION,
		ResourceType.BUS,
		ResourceType.BATTLE_BG,
		ResourceType.SKILL_EFFECT,
		ResourceType.GROUP_ICON,
		ResourceType.SCOUT_BANNER,
		ResourceType.SHOP_BANNER,
		ResourceType.BATTLE_SPINE,
		ResourceType.UI_SPINE,
		ResourceType.ETC
	};

	/// <summary>ファイルリスト</summary>
	Dictionary<ResourceType, Dictionary<string, int>> fileList = new Dictionary<ResourceType, Dictionary<string, int>>();

	/// <summary>全体バージョン</summary>
	int _version;

	protected static ResourceVersionManager _instance;

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	/// <returns>インスタンス</returns>
	static ResourceVersionManager getInstance()
	{
		if (_instance != null)
		{
			return _instance;
		}
		createInstance();
		return _instance;
	}

	/// <summary>
	/// インスタンスを生成する
	/// </summary>
	static void createInstance()
	{
		try
		{
			_instance = new ResourceVersionManager();

			_instance.fileList.Clear();
			for (int i = 0; typeList.Length > i; i++)
			{
                //TypeVersionにファイルのデータをつめていく
				string versionString = UnityEngine.PlayerPrefs.GetString(TYPE_VERSION_KEY + typeList[i]);
				// Keys are TYPE_VERSION_KEY plus the enum name, e.g. ResourceTypeCHARACTER, and
				// hold newline-separated name:version pieces. A missing key reads as an empty
				// string, whose one empty piece fails the check below, so that type gets no
				// dictionary.
				string[] fileStrings = versionString.Split(FILE_PARSE);
				for (int j = 0; fileStrings.Length > j; j++)
				{

					string[] versionStrings = fileStrings[j].Split(VERSION_PARSE);

					// Pieces with no colon are skipped, and so are pieces with more than one, such
					// as a:b:3.
					if (2 != versionStrings.Length)
					{
						continue;
					}

					if (!_instance.fileList.ContainsKey(typeList[i]))
					{
						_instance.fileList[typeList[i]] = new Dictionary<string, int>();
					}

                        // A repeated name keeps the last version read. A non-numeric version makes
                        // int.Parse throw, which ends the whole load in the catch below.
                        _instance.fileList[typeList[i]][versionStrings[0]] = int.Parse(versionStrings[1]);

				}
			}
			_instance._version = UnityEngine.PlayerPrefs.GetInt(RESOURCE_VERSION_KEY);
		}
		catch (System.Exception e)
		{

			// The exception is only logged. _instance keeps the types parsed before the failure,
			// and _version stays 0.
			UnityEngine.Debug.Log("createInstance ex:" + e);
		}
	}

	/// <summary>
	/// 指定したリソースのバージョンを返す
	/// </summary>
	/// <param name="type">リソースタイプ</param>
	/// <param name="fileName">データ名</param>
	/// <returns>バージョン</returns>
	public static int getVersion(ResourceType type, string fileName)
	{
		// 0 is also the answer for any type or file never recorded.
		if (getInstance().fileList.ContainsKey(type) && getInstance().fileList[type].ContainsKey(fileName))
		{
			return getInstance().fileList[type][fileName];
		}
		return 0;
	}

	/// <summary>
	/// 全体のバージョンを返す
	/// </summary>
	/// <returns>バージョン</returns>
	public static int getAllVersion()
	{
		return getInstance()._version;
	}

	/// <summary>
	/// 指定した情報を保存する
	/// </summary>
	/// <param name="type">タイプ</param>
	/// <param name="fileName">データ名</param>
	/// <param name="version">バージョン</param>
	public static void setVersion(ResourceType type, string fileName, int version)
	{
		if (!getInstance().fileList.ContainsKey(type))
		{
			getInstance().fileList[type] = new Dictionary<string, int>();
		}

		// The type's whole string is rebuilt after each change, e.g. entries a:3 and b:5 are
		// joined by a newline. A name containing a colon is written but skipped on the next load.
		getInstance().fileList[type][fileName] = version;

		string typeVersion = string.Empty;
		foreach (KeyValuePair<string,int> element in getInstance().fileList[type])
		{
			string name = element.Key.ToString();
			int v = int.Parse(element.Value.ToString());

			if (string.Empty != typeVersion)
			{
				typeVersion += FILE_PARSE;
			}
			typeVersion += name + VERSION_PARSE + v.ToString();
		}

		UnityEngine.PlayerPrefs.SetString(TYPE_VERSION_KEY + type, typeVersion);
	}

	/// <summary>
	/// バージョンを保存する
	/// </summary>
	/// <param name="version">保存するバージョン</param>
	public static void saveVersion(int version)
	{

		//チュートリアルを終了　バージョンを変える
		if (UnityEngine.PlayerPrefs.GetInt("FirstDownload", 0) == 0)
		{
			UnityEngine.Debug.Log("FirstDownload");
			if (UnityEngine.GameObject.Find("Analyzer"))
			{
				UnityEngine.GameObject.Find("Analyzer").GetComponent<Analyzer>().sendEventForPartyTrack("tutorial_1");
			}
			// Setting the flag means the tutorial_1 event goes out only on the first save for this
			// PlayerPrefs store.
			UnityEngine.PlayerPrefs.SetInt("FirstDownload", 1);
		
		}
		getInstance()._version = version;
		UnityEngine.PlayerPrefs.SetInt(RESOURCE_VERSION_KEY, getInstance()._version);
	}

	/// <summary>
	/// バージョンをリセットする
	/// </summary>
	public static void resetVersion()
	{
		// The in-memory table is fully emptied, but only listed types are blanked in PlayerPrefs.
		getInstance().fileList.Clear();

		for (int i = 0; typeList.Length > i; i++)
		{
			UnityEngine.PlayerPrefs.SetString(TYPE_VERSION_KEY + typeList[i], string.Empty);
		}
		UnityEngine.PlayerPrefs.SetInt(RESOURCE_VERSION_KEY, 0);
		getInstance()._version = 0;
	}
}
