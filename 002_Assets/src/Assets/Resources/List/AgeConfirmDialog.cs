/*
 * Builds the age-confirmation dialog from the AgeConfirm prefab and fills its title, text and
 * button sprites. It then hands the two callbacks to the AgeConfirmButton components on its
 * buttons, which destroy the dialog when pressed. The parent object and the panel depth depend on
 * the loaded scene's name.
 */
using UnityEngine;

public class AgeConfirmDialog  {

	public static void OpenDialog(string titleText, string infoText, 
					 Sprite noBtnSprite, Sprite yesBtnSprite, 
					 string noBtnText, string yesBtnText, 
					 System.Action noCallBack, System.Action yesCallBack)
	{
		// 表示中のWindow Rootを取得する。

		Debug.Log("ダイアログ生成");

		//プレハブから生成
		GameObject dialogObject;

		//どの画面で呼び出したかを元に、生成場所を変更
		if(Application.loadedLevelName == "BattleScene")
		{
			// BattleScene puts the dialog under Window Root with panel depth 1001. AreaMapScene
			// uses ChargingRoot with depth 20, and any other scene uses ChargingRoot with the
			// prefab's own depth.
			dialogObject = NGUITools.AddChild(GameObject.Find("Window Root"), Resources.Load<GameObject>("ShopScene/Prefabs/AgeConfirm"));
			dialogObject.GetComponent<UIPanel>().depth = 1001;
		}
		else if(Application.loadedLevelName == "AreaMapScene")
		{
			dialogObject = NGUITools.AddChild(GameObject.Find("ChargingRoot"), Resources.Load<GameObject>("ShopScene/Prefabs/AgeConfirm"));
			dialogObject.GetComponent<UIPanel>().depth = 20; //エリアはここが最適っぽ
		}
		else
		{	
			dialogObject = NGUITools.AddChild(GameObject.Find("ChargingRoot"), Resources.Load<GameObject>("ShopScene/Prefabs/AgeConfirm"));
		}

		dialogObject.SetActive(true);

		//Windowに渡された値をセット
		UILabel Subject = dialogObject.transform.FindChild("Subject/Label").GetComponent<UILabel>();
		UILabel Information = dialogObject.transform.FindChild("Information/Label").GetComponent<UILabel>();
		UI2DSprite NoBtn = dialogObject.transform.FindChild("NoBtn").GetComponent<UI2DSprite>();
		UI2DSprite YesBtn = dialogObject.transform.FindChild("YesBtn").GetComponent<UI2DSprite>();
		UIButton NoBtnButton = dialogObject.transform.FindChild("NoBtn").GetComponent<UIButton>();
		UIButton YesBtnButton = dialogObject.transform.FindChild("YesBtn").GetComponent<UIButton>();

		Subject.text = titleText;
		Information.text = infoText;
		NoBtn.sprite2D = noBtnSprite;
		YesBtn.sprite2D = yesBtnSprite;
		// UIButton keeps its own normal sprite, so it is set to the same image here; otherwise a
		// state change would show the prefab's sprite.
		NoBtnButton.normalSprite2D = noBtnSprite;
		YesBtnButton.normalSprite2D = yesBtnSprite; // と思いきや、このままやとボタン押したときに押下ボタンが変わらんので、追い打ち

		//はいいいえのテキストがデフォルト以外の値だったら表示を消す
		if (noBtnText != "いいえ") {
			// The button text arguments are never written to the labels. Any value other than the
			// defaults only hides the label and leaves the sprite showing.
			dialogObject.transform.FindChild("NoBtn/Label").gameObject.SetActive(false);
		}

		if (yesBtnText != "はい") {
			dialogObject.transform.FindChild("YesBtn/Label").gameObject.SetActive(false);
		}

		//ボタンの挙動を決めるコンポーネントに、コールバック関数を持たせる
		AgeConfirmButton NoButtonCompo = NoBtn.gameObject.GetComponent<AgeConfirmButton>();
		AgeConfirmButton YesButtonCompo = YesBtn.gameObject.GetComponent<AgeConfirmButton>();

		// Passing null for a callback makes that button play the cancel sound and just close the
		// dialog.
		NoButtonCompo.setCallBack(noCallBack);
		YesButtonCompo.setCallBack(yesCallBack);

		//ダイアログ表示は、未成年者購入確認の時だけはレイアウト調整する
		if(titleText.Equals("未成年者購入確認"))
		{
			//パネルとテキストバックラベルを真ん中に持ってきたいです
			dialogObject.transform.FindChild("Subject/Label").localPosition = new Vector2(35f, dialogObject.transform.FindChild("Subject/Label").localPosition.y);
			// Assigning a Vector2 to localPosition sets z to 0. The label's x becomes 35 and the
			// Subject block moves 70 to the left, each keeping its y.
			dialogObject.transform.FindChild("Subject").localPosition       = new Vector2(dialogObject.transform.FindChild("Subject").localPosition.x - 70f, dialogObject.transform.FindChild("Subject").localPosition.y);
		}
	}

}
