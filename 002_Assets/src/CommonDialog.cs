/*
 * Builds NGUI popup dialogs. Most Open methods instantiate a new copy of a dialog prefab and
 * activate one window variant under "UI Popup Root" (Window, WindowL, WindowLL or WindowScroll).
 * They then fill it through setText, setButton and setAnimation, in that order. The enum and
 * plain-string overloads only pick default sound effects (DONE for single and right buttons,
 * CANCEL for left) and forward to the SE variants. setButton gives the callback and sound to the
 * button's CommonDialogUIButton, which destroys the dialog after a tap. The web-view variants skip
 * the text and animation and close the web view before the caller's callback runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダイアログ作成クラス
/// </summary>

public class CommonDialog
{
	// ダイアログ作成！
	// ボタンは「はい」「いいえ」なら "YES_NO" では無い "YES", "NO" になる。
	public static void OpenFromText(string text, CommonButtonText buttonText, Action callBack = null)
	{
		// labelIDtoString turns the enum into a display string, which setButton may then swap for
		// an image.
		OpenFromText(text, labelIDtoString(buttonText), callBack);
	}

	// ダイアログ作成！
	// ボタンは「はい」「いいえ」なら "YES_NO" では無い "YES", "NO" になる。
	public static void OpenFromText(string text, CommonButtonText leftButtonText, CommonButtonText rightButtonText, Action leftCallBack = null, Action rightCallBack = null)
	{
		OpenFromText(text, labelIDtoString(leftButtonText), labelIDtoString(rightButtonText), leftCallBack, rightCallBack);
	}


	//深度指定
	public static void OpenFromTextSetDepth(string text, string buttonText, int depth, Action callBack = null)
	{
		OpenFromTextSetDepthSE(text, buttonText, depth, SoundManager.SE.DONE, callBack);
	}

	public static void OpenFromTextSetDepthSE(string text, string buttonText, int depth, SoundManager.SE se, Action callBack = null)
	{
		//深度指定
		GameObject dialog = getDialog();

		GameObject window;
		// Text with two or more '\n' goes into the larger WindowL; e.g. "a\nb" splits into 2
		// pieces and stays in Window, "a\nb\nc" splits into 3 and uses WindowL.
		string[] splitedText = text.Split('\n');
		if (3 <= splitedText.Length)
		{
			dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
			window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;
		}
		else
		{
			dialog.transform.Find("UI Popup Root/Window").gameObject.SetActive(true);
			window = dialog.transform.Find("UI Popup Root/Window").gameObject;
		}
		setText(window, text);
		setButton(window, "SingleButton", buttonText, se, callBack);
		setAnimation(window);

		//深度指定
		UIPanel panel = dialog.transform.FindChild("UI Popup Root").gameObject.GetComponent<UIPanel>();
		// The depth is set on the UIPanel at "UI Popup Root", the parent of every window variant,
		// so it orders the whole popup against other NGUI panels.
		panel.depth = depth;
	}




	// ボタンが1つタイプのダイアログ
	public static void OpenFromText(string text, string buttonText, Action callBack = null)
	{
		OpenFromTextSE(text, buttonText, SoundManager.SE.DONE, callBack);
	}

	// ボタンが1つタイプのダイアログ
	public static void OpenFromTextSE(string text, string buttonText, SoundManager.SE se, Action callBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/Window").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/Window").gameObject;
		setText(window, text);
		setButton(window, "SingleButton", buttonText, se, callBack);
		setAnimation(window);
	}


	// ボタンが2つタイプのダイアログ
	public static void OpenFromText(string text, string leftButtonText, string rightButtonText, Action leftCallBack = null, Action rightCallBack = null)
	{
		// Two-button dialogs default to CANCEL on the left button and DONE on the right.
		OpenFromTextSE(text, leftButtonText, rightButtonText, SoundManager.SE.CANCEL, SoundManager.SE.DONE, leftCallBack, rightCallBack);
	}

	// ボタンが2つタイプのダイアログ
	public static void OpenFromTextSE(string text, string leftButtonText, string rightButtonText, SoundManager.SE leftSe, SoundManager.SE rightSe, Action leftCallBack = null, Action rightCallBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/Window").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/Window").gameObject;
		setText(window, text);
		setButton(window, "LeftButton", leftButtonText, leftSe, leftCallBack);
		setButton(window, "RightButton", rightButtonText, rightSe, rightCallBack);
		setAnimation(window);
	}


	// LARGEダイアログ作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromTextLarge(string text, string buttonText, Action callBack = null)
	{
		OpenFromTextLargeSE(text, buttonText, SoundManager.SE.DONE, NGUIText.Alignment.Automatic, callBack);
	}

	public static void OpenFromTextLargeAlignment(string text, string buttonText, NGUIText.Alignment alignment, Action callBack = null)
	{
		OpenFromTextLargeSE(text, buttonText, SoundManager.SE.DONE, alignment, callBack);
	}


	// ボタンが1つタイプのダイアログ
	public static void OpenFromTextLargeSE(string text, string buttonText, SoundManager.SE se, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic, Action callBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;
		setText(window, text);
		// Only this path overrides the label alignment; it writes to the same Text child that
		// setText just filled.
		window.transform.FindChild("Text").GetComponent<UILabel>().alignment = alignment;
		setButton(window, "SingleButton", buttonText, se, callBack);
		setAnimation(window);
	}


	// LARGEダイアログ作成
	// ボタンが2つタイプのダイアログ
	public static void OpenFromTextLarge(string text, string leftButtonText, string rightButtonText, Action leftCallBack = null, Action rightCallBack = null)
	{
		OpenFromTextLargeSE(text, leftButtonText, rightButtonText, SoundManager.SE.CANCEL, SoundManager.SE.DONE, leftCallBack, rightCallBack);
	}

	// LARGEダイアログ作成
	// ボタンが2つタイプのダイアログ
	public static void OpenFromTextLargeSE(string text, string leftButtonText, string rightButtonText, SoundManager.SE leftSe, SoundManager.SE rightSe, Action leftCallBack = null, Action rightCallBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;
		setText(window, text);
		setButton(window, "LeftButton", leftButtonText, leftSe, leftCallBack);
		setButton(window, "RightButton", rightButtonText, rightSe, rightCallBack);
		setAnimation(window);
	}


	/// <summary>
	/// Unlike the other openers, the very-large single-button variants return the activated
	/// WindowLL object to the caller.
	/// </summary>
	public static GameObject OpenFromTextVeryLarge(string text, string buttonText, Action callBack = null)
	{
		return OpenFromTextVeryLargeSE(text, buttonText, SoundManager.SE.DONE, callBack);
	}

	public static GameObject OpenFromTextVeryLargeSE(string text, string buttonText, SoundManager.SE se, Action callBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowLL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowLL").gameObject;
		setText(window, text);
		setButton(window, "SingleButton", buttonText, se, callBack);
		setAnimation(window);

		return window;
	}

	// LARGEダイアログ作成
	// ボタンが2つタイプのダイアログ
	public static void OpenFromTextVeryLarge(string text, string leftButtonText, string rightButtonText, Action leftCallBack = null, Action rightCallBack = null)
	{
		OpenFromTextVeryLargeSE(text, leftButtonText, rightButtonText, SoundManager.SE.CANCEL, SoundManager.SE.DONE, leftCallBack, rightCallBack);
	}

	// LARGEダイアログ作成
	// ボタンが2つタイプのダイアログ
	public static void OpenFromTextVeryLargeSE(string text, string leftButtonText, string rightButtonText, SoundManager.SE leftSe, SoundManager.SE rightSe, Action leftCallBack = null, Action rightCallBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowLL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowLL").gameObject;
		setText(window, text);
		setButton(window, "LeftButton", leftButtonText, leftSe, leftCallBack);
		setButton(window, "RightButton", rightButtonText, rightSe, rightCallBack);
		setAnimation(window);
	}


	// CommercialWebView作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromWebView(string url, string buttonText, Action callBack = null)
	{
		OpenFromWebViewSE(url, buttonText, SoundManager.SE.DONE, callBack);
	}

	// CommercialWebView作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromWebViewSE(string url, string buttonText, SoundManager.SE se, Action callBack = null)
	{
		// If any object named WebViewManager already exists, nothing is opened and no dialog is
		// instantiated.
		if (GameObject.Find("WebViewManager")) { return; }
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;
		// The web view opens with fixed numeric arguments. This path calls neither setText nor
		// setAnimation, so the window gets no text and no scale-in.
		WebVieData.webViewManager.openWebView(url, 180, 220, 192, 192, false);

		// The wrapper hides the web view first, then runs the caller's callback if there is one;
		// setButton receives the wrapper, so a tap always closes the web view.
		Action _callBack = () =>
		{
			WebVieData.webViewManager.hideWebView();
			if (callBack != null) callBack();
		};
		setButton(window, "SingleButton", buttonText, se, _callBack);
	}

	// CommercialWebView作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromWebViewL(string url, string buttonText, Action callBack = null)
	{
		OpenFromWebViewSEL(url, buttonText, SoundManager.SE.DONE, callBack);
	}

	// CommercialWebView作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromWebViewSEL(string url, string buttonText, SoundManager.SE se, Action callBack = null)
	{
		if (GameObject.Find("WebViewManager")) { return; }
		// Uses the ShopScene CommercialDialog prefab instead of the common one, and opens the web
		// view with different fixed arguments.
		GameObject dialog = getDialogWebviewL();
		dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;
		WebVieData.webViewManager.openWebView(url, 130, 100, 100, 100, false);

		Action _callBack = () =>
		{
			WebVieData.webViewManager.hideWebView();
			if (callBack != null) callBack();
		};
		setButton(window, "SingleButton", buttonText, se, _callBack);
	}
	// LARGE2ダイアログ作成
	// ボタンが1つタイプのダイアログ
	public static void OpenFromTextScroll(string text, string buttonText, Action callBack = null)
	{
		OpenFromTextScrollSE(text, buttonText, SoundManager.SE.DONE, callBack);
	}


	// LARGEダイアログ作成
	public static void OpenFromTextScrollSE(string text, string buttonText, SoundManager.SE se, Action callBack = null)
	{
		GameObject dialog = getDialog();
		dialog.transform.Find("UI Popup Root/WindowScroll").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowScroll").gameObject;

		//文字数取得（改行含む）
		int count = 0;
		string trimmed = string.Empty;
		string[] textLine = text.Split('\n');
		// An empty source line never enters the inner loop, so blank lines add no row and
		// disappear from the trimmed text.
		for (int i = 0; i < textLine.Length; i++)
		{
			int trimLength = 22;
			// Each line is cut into rows of 22 visible characters. trimLength is widened by the
			// colour markup inside the row, and trimNum advances by that widened length. Example:
			// a plain 50-character line gives rows 0–21, 22–43 and 44–49 (Math.Min caps the last
			// at 6), and count grows by 3.
			for (int trimNum = 0; trimNum < textLine[i].Length; trimNum = trimNum + trimLength)
			{
				trimLength = 22;
				trimLength = trimLength + getColorsetInLength(textLine[i].Substring(trimNum), trimLength);
				trimmed = trimmed + textLine[i].Substring(trimNum, Math.Min(trimLength, textLine[i].Length - trimNum)) + "\n";
				count++;
			}
		}
		// Removes the final '\n' appended after the last row.
		if (string.Empty != trimmed) { trimmed = trimmed.Substring(0, trimmed.Length - 1); }
		// The text goes into the ScrollView's Text child, not directly under the window.
		setText(window.transform.FindChild("ScrollView").gameObject, trimmed);
		setButton(window, "SingleButton", buttonText, se, callBack);


		//scrollを掛けるかを設定
		window.transform.FindChild("ScrollView/Text").GetComponent<UILabel>().height = count * 38;
		window.transform.FindChild("ScrollView/Text").GetComponent<UILabel>().MakePixelPerfect();
		// With more than 9 rows the BoxCollider is resized to 480 by the label height (10 rows →
		// 380). With 9 or fewer it is destroyed.
		if (9 < count)
		{
			window.transform.FindChild("ScrollView/Text").GetComponent<BoxCollider>().size = new Vector3(480, (count * 38));
		}
		else
		{
			UnityEngine.Object.Destroy(window.transform.FindChild("ScrollView/Text").GetComponent<BoxCollider>());
		}
		setAnimation(window);
	}


	//===============================================================
	//Private function

	//Prefab 取得
	private static GameObject getDialog()
	{
		// Every call instantiates a new copy at z = -200; no earlier dialog is reused or tracked,
		// and each copy is destroyed by its CommonDialogUIButton after a tap.
		GameObject prefab = (GameObject)Resources.Load("Common/Prefabs/CommonDialog");
		return UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, -200f), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
	}

	//Prefab 取得
	private static GameObject getDialogWebviewL()
	{
		GameObject prefab = (GameObject)Resources.Load("ShopScene/Prefabs/CommercialDialog");
		return UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, -200f), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
	}
	//テキスト設定
	private static void setText(GameObject dialog, string text)
	{
		// The child must be named "Text"; it is activated before its UILabel is written.
		GameObject label = dialog.transform.Find("Text").gameObject;
		label.SetActive(true);
		UILabel commentLabel = label.GetComponent<UILabel>();
		commentLabel.text = text;
	}

	//ボタン設定
	private static void setButton(GameObject dialog, string buttonName, string buttonText, SoundManager.SE se, Action callBack)
	{
		GameObject button = dialog.transform.Find(buttonName).gameObject;
		button.SetActive(true);

		CommonDialogUIButton commonDialogUIButtonScript = button.GetComponent<CommonDialogUIButton>();
		commonDialogUIButtonScript.setCallBack(callBack);
		commonDialogUIButtonScript.setSE(se);

		//画像に読み替える。
		bool isImage = false;
		string imagePath = string.Empty;
		// Seven fixed strings are replaced by sprites from Common/Button/Text. Any other text,
		// including "BACK", "同意する", "同意しない" and "更新する" from labelIDtoString, is written to the
		// label as it is.
		switch (buttonText)
		{
			case "OK":
				imagePath = "Common/Button/Text/btn2_txt16";
				isImage = true;
				break;
			case "NG":
				imagePath = "Common/Button/Text/btn2_txt17";
				isImage = true;
				break;
			case "はい":
				imagePath = "Common/Button/Text/btn2_txt4";
				isImage = true;
				break;
			case "いいえ":
				imagePath = "Common/Button/Text/btn2_txt5";
				isImage = true;
				break;
			case "閉じる":
				imagePath = "Common/Button/Text/btn2_txt20";
				isImage = true;
				break;
			case "決定":
				imagePath = "Common/Button/Text/btn2_txt23";
				isImage = true;
				break;
			case "戻る":
				imagePath = "Common/Button/Text/btn2_txt28";
				isImage = true;
				break;
			default:
				break;
		}

		if (isImage)
		{
			Debug.Log("setButton imagePath:" + imagePath);

			GameObject label = button.transform.Find("Label").gameObject;

			UILabel commentLabel = label.GetComponent<UILabel>();
			// The Label child's UILabel is removed and a UI2DSprite is added to the same object.
			// Its depth is 202 and it copies the width and height of the button's own UI2DSprite,
			// so the image covers the button.
			UnityEngine.Object.Destroy(commentLabel);

			UI2DSprite commentSprite = label.AddComponent<UI2DSprite>();
			commentSprite.sprite2D = (Sprite)Resources.Load(imagePath, typeof(Sprite));
			commentSprite.depth = 202;
			commentSprite.width = button.GetComponent<UI2DSprite>().width;
			commentSprite.height = button.GetComponent<UI2DSprite>().height;
		}
		else
		{
			UILabel label = button.transform.Find("Label").GetComponent<UILabel>();
			label.text = buttonText;
		}
	}

	/// <summary>
	/// Unknown values fall back to "OK".
	/// </summary>
	private static string labelIDtoString(CommonButtonText buttonText)
	{
		switch (buttonText)
		{
			case CommonButtonText.OK:
				return "OK";
			case CommonButtonText.NG:
				return "NG";
			case CommonButtonText.YES:
				return "はい";
			case CommonButtonText.NO:
				return "いいえ";
			case CommonButtonText.AGREEMENT:
				return "同意する";
			case CommonButtonText.NO_AGREEMENT:
				return "同意しない";
			case CommonButtonText.CLOSE:
				return "閉じる";
			case CommonButtonText.UPDATE:
				return "更新する";
			case CommonButtonText.BACK:
				return "BACK";
			default:
				return "OK";
		}
	}

	//表示アニメーション設定
	private static void setAnimation(GameObject dialog)
	{
		// The animation starts at scale 0 and grows in CommonDialogAnimation.Update.
		CommonDialogAnimation commonDialogAnimation = dialog.AddComponent<CommonDialogAnimation>();
		commonDialogAnimation.init();

		// The tutorial check comes first. While user data exists and progress is not TutorialEnd,
		// the dialog takes the TutorialCollider's layer if that collider is found and active. The
		// scene checks below are skipped either way.
		if (UserData.trnUserBasic != null && TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
		{
			GameObject col = GameObject.Find("TutorialPanel/TutorialCollider");
			if (null != col && col.activeSelf)
			{
				// dialog.transform.parent is "UI Popup Root", so the layer goes to that panel and
				// everything under it, not to the instantiated root.
				CommonDialog.setLayer(dialog.transform.parent.gameObject, col.layer);
			}
		}
		else if ("BattleScene".Equals(Application.loadedLevelName))
		{
			CommonDialog.setLayer(dialog.transform.parent.gameObject, 14);
		}
		else if ("BattleResultScene".Equals(Application.loadedLevelName))
		{
			// Here the grandparent is the instantiated dialog root, so the whole prefab, root
			// included, moves to layer 14.
			CommonDialog.setLayer(dialog.transform.parent.parent.gameObject, 14);
		}
		else if ("AreaMapScene".Equals(Application.loadedLevelName))
		{
			CommonDialog.setLayer(dialog.transform.parent.parent.gameObject, 14);
		}
	}


	/// <summary>
	/// Sets the layer on baseObj and recursively on every descendant.
	/// </summary>
	private static void setLayer(GameObject baseObj, int layer)
	{
		baseObj.layer = layer;
		foreach (Transform obj in baseObj.transform)
		{
			setLayer(obj.gameObject, layer);
		}
	}


	//colorsetの文字数を取得
	private static int getColorsetInLength(string text, int length)
	{
		// Characters accepted as hex digits in a colour tag, in either case.
		List<char> sinHex = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f', 'A', 'B', 'C', 'D', 'E', 'F' };

		// Returns how many characters of colour markup lie within the first `length` visible
		// characters. Example: "[ff0000]abc[-]def" with length 22 splits on '[' into "",
		// "ff0000]abc" and "-]def". The colour tag adds 8 hidden and 3 visible characters, and
		// "[-]" adds 3 hidden and 3 visible, so it returns 11 and the caller's row becomes 33
		// wide.
		int Count = 0, Count2 = 0;
		string[] splitedText = text.Split('[');
		// Count tracks visible characters; text before the first '[' is all visible.
		Count = splitedText[0].Length;
		for (int i = 1; i < splitedText.Length; i++)
		{
			// Markup past the first `length` visible characters is not counted.
			if (length <= Count) { break; }
			string[] resplitedText = splitedText[i].Split(']');
			// A '[' with no later ']' is plain text: the piece and its '[' count as visible.
			if (1 >= resplitedText.Length)
			{
				Count = Count + splitedText[i].Length + 1;
				continue;
			}
			// "[-]" adds 3 hidden characters; any ']' after the first in this piece counts as
			// visible.
			if ("-" == resplitedText[0])
			{
				Count2 = Count2 + 3;
				for (int h = 1; h < resplitedText.Length; h++)
				{
					Count = Count + resplitedText[h].Length;
					if (resplitedText.Length - 1 != h) { Count++; }
				}
			}
			else if (resplitedText[0].Length == 2 || resplitedText[0].Length == 6 || resplitedText[0].Length == 8)
			{
				// A bracket body of 2, 6 or 8 characters is a colour tag only if all are hex
				// digits. Then it adds its length plus 2 hidden characters (e.g. "[ff0000]" → 8);
				// otherwise the whole piece and its '[' are visible.
				bool isSetColor = true;
				//hex確認
				foreach (char target in resplitedText[0])
				{
					if (!sinHex.Contains(target)) { isSetColor = false; break; }
				}
				if (isSetColor)
				{
					Count2 = Count2 + resplitedText[0].Length + 2;
					for (int h = 1; h < resplitedText.Length; h++)
					{
						Count = Count + resplitedText[h].Length;
						if (resplitedText.Length - 1 != h) { Count++; }
					}
				}
				else
				{
					Count = Count + splitedText[i].Length + 1;
				}
			}
		}

		// Only the hidden markup count is returned; Count is used just to stop the scan.
		return Count2;
	}


	//ボタン種別
	public enum CommonButtonText
	{
		OK,
		NG,
		YES,
		NO,
		AGREEMENT,
		NO_AGREEMENT,
		CLOSE,
		UPDATE,
		BACK,
	}


	private const SoundManager.SE DEFAULT_OK_SE = SoundManager.SE.DONE;
	private const SoundManager.SE DEFAULT_NG_SE = SoundManager.SE.CANCEL;

	private static Dictionary<string, int> mm;
}
