/*
 * Tracks unseen notice tabs by comparing server versions with the last version stored for each tab
 * in PlayerPrefs. The static _noticeVer map stays empty until setNoticeVer runs. While it is
 * empty, isNewNotice returns false and saveNoTabFlg does nothing. Selecting a tab opens its web
 * view and then stores that tab's current version, so the next isNewNotice check treats the tab as
 * seen.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// お知らせウィンドウ（タブ付きWebView）の管理
/// タブは名前の最後がお知らせの種類の番号（1:イベント 2:スカウト 3:ショップ 4:インフォメーション）で、InfoTabControl から選ばれる。
/// お知らせのバージョンはマイページ通信の tabInfo（種類の番号 : バージョン）から受け取り、
/// 見たバージョンを PlayerPrefs に保存して新着を判定する。
/// </summary>
public class WebViewNewDrawManager : MonoBehaviour
{
	private const string PREF_KEY = "noticeVer";

	private static Dictionary<int, int> _noticeVer = new Dictionary<int, int>();

	/// <summary>
	/// タブをタップした時
	/// </summary>
	public void selectTab(GameObject tab)
	{
		// Only the last character of the name is parsed, so "Tab12" selects type 2, and a name
		// ending in a non-digit makes int.Parse throw FormatException.
		selectTab((WebViewManager.WebViewApiType)int.Parse(tab.name.Substring(tab.name.Length - 1)));
	}

	/// <summary>
	/// タブを選択してそのお知らせを表示する
	/// </summary>
	public void selectTab(WebViewManager.WebViewApiType type)
	{
		WebVieData.webViewManager.connectWebView(type);
		saveNoTabFlg(type);
	}

	/// <summary>
	/// お知らせのバージョンを受け取る
	/// </summary>
	public static void setNoticeVer(JsonData jsonData)
	{
		_noticeVer.Clear();
		foreach (DictionaryEntry entry in (IDictionary)jsonData["tabInfo"]) {
			_noticeVer[int.Parse(entry.Key.ToString())] = int.Parse(((JsonData)entry.Value).ToString());
		}
	}

	/// <summary>
	/// まだ見ていないお知らせがあるか
	/// </summary>
	public static bool isNewNotice()
	{
		foreach (KeyValuePair<int, int> pair in _noticeVer) {
			// A tab that was never stored reads as 0, so a server version of 0 never counts as
			// new.
			if (PlayerPrefs.GetInt(PREF_KEY + pair.Key, 0) < pair.Value) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// お知らせを見たことを保存する（再表示防止）
	/// </summary>
	public static void saveNoTabFlg(WebViewManager.WebViewApiType type)
	{
		if (_noticeVer.ContainsKey((int)type)) {
			PlayerPrefs.SetInt(PREF_KEY + (int)type, _noticeVer[(int)type]);
		}
	}
}
