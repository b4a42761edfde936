/*
 * Turns the device back key into a quit prompt that survives scene loads. While the key is held,
 * Update does nothing if a dialog, costume fit popup, web view, battle scene, transition mask or
 * scout result is present. Otherwise it opens a two-button dialog whose last callback quits the
 * app.
 */
using UnityEngine;


/// <summary>
/// 端末の戻るボタンを扱うためのクラス
/// CommonPopupが使われている場合は、そちらの制御に任せる。
/// </summary>
public class BackKeyManager : MonoBehaviour {

    private System.Action _quitCallBack;

    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(gameObject);

        _quitCallBack = delegate()
        {
            Application.Quit();

        };

    }
	
	// Update is called once per frame
	void Update () {

        if(Input.GetKey(KeyCode.Escape))
        {
            //ポップアップに任せるときの処理。
            if(GameObject.Find("CommonDialog(Clone)")){
                // GetKey stays true while the key is held, so this check stops a new dialog
                // opening every frame once the first one exists.
                return;
            }

			//CostumeRootが華アバドされている時は例外
			if(GameObject.Find("CostumeRoot/CostumeParent/FitPopup") != null){
				return;
			}


			//WebViewManager
			if(GameObject.Find ("WebViewManager") != null){
				return;
			}

            //イベントによりBattleSceneが2重で生成されるため、ここで縛り追加。
            if( Application.loadedLevelName.Equals("BattleScene") ||
                Application.loadedLevelName.Equals("BattleResultScene") )
            {
                return;
            }

            if (GameObject.Find("TransitionWindow/Transition UI Root/Mask"))
            {
                return;
            }
            if (GameObject.Find("ScoutGet"))
            {
                return;
            }


            CommonDialog.OpenFromText("アプリを終了しますか？", "いいえ", "はい", null, _quitCallBack);

        }

	}




}
