using UnityEngine;
using LitJson;

/// <summary>
/// マイページマーキー情報取得
/// </summary>
public class TrnMypageMarquee
{
	/// <summary>
	/// テキスト
	/// </summary>
	public string text;
	
	
	public TrnMypageMarquee (JsonData jsonData)
	{
		// text is required, and a missing key throws.
		text = jsonData["text"].ToString ();
		
	}
}
