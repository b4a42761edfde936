/**==================================================================================================================**/
// フレンドポップアップ開くボタン処理
/**==================================================================================================================**/

using UnityEngine;
using System.Collections.Generic;

/**
 * @class	FriendPopupOpenButton
 * @brief	フレンドポップアップ開くボタンクラス
 */
public class FriendPopupOpenButton : MonoBehaviour
{
	//UserID
	private int _userId;

	//ボタンドラッグ判定
	private bool _isDragOut;

	//ボタンカウンター
	private int _onPressCounter;


	/**
	 * @brief	開始時初期化
	 * @retval	void
	 */
	private void Start()
	{
		// The name "unknown" maps the id to -1. Any other name must parse as an int, or Start
		// throws.
		if( "unknown" == this.gameObject.name ) {
			this._userId = -1;
		} else {
			this._userId = int.Parse(this.gameObject.name);
		}

	}

	/**
	 * @brief	更新処理
	 * @retval	void
	 */
	private void Update()
	{
		if( 0 < this._onPressCounter ) {
			this._onPressCounter--;
		}
	}

	/**
	 * @brief	ボタン長押し処理
	 * @param	bool isDown
	 * @retval	void
	 */
	private void OnPress(bool isDown)
	{
		//連打防止
		if( 0 < this._onPressCounter ) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		//未登録の場合
		if( "unknown" == this.gameObject.name ) {
			// An "unknown" entry still consumes the counter but never opens the popup.
			return;
		}
		
		// 押下で反応 //
		if (isDown)  
		{  
			this._isDragOut = false;
		} else {
			if( !this._isDragOut ) {
				this._isDragOut = true;

				//自分の場合
				if( UserData.trnUserBasic.userId == this._userId ) {
					// Tapping your own entry returns silently: no sound, no popup.
					return;
				}

				//SE再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				// ポップアップ本体のオブジェクトを表示
				this.transform.parent.transform.parent.FindChild("FriendWindow").gameObject.SetActive(true);
				// The window is found under this object's grandparent, and setParam repeats the
				// same lookup.
				GameObject windowEl	= this.transform.parent.transform.parent.FindChild("FriendWindow/Window").gameObject;
				
				//フレンドの分岐
				FriendSceneManager.FriendSceneStatus sceneStatus = GameObject.Find("FriendManager").GetComponent<FriendSceneManager>()._sceneStatus;
				
				//アニメーション
				CommonDialogAnimation anim = windowEl.GetComponent<CommonDialogAnimation>();
				// The animation component is added the first time it is needed, and init runs on
				// every open.
				if( null == anim ) {
					anim = windowEl.gameObject.AddComponent<CommonDialogAnimation>();
				}
				anim.init();
				
				//フレンド解除ボタン
				if( sceneStatus == FriendSceneManager.FriendSceneStatus.LIST ) {
					// Only the friend list shows the remove button, and it is given this user's id
					// for its request.
					windowEl.transform.FindChild("RemoveButton").gameObject.SetActive(true);
					windowEl.transform.FindChild("RemoveButton").GetComponent<FriendRemoveButton>()._userId = this._userId;
					
					//絆ステータス
					TrnFriendList friendData;
					friendData = UserData.trnFriendList[this._userId];
					
					windowEl.transform.FindChild("FriendKizuna").gameObject.SetActive( true );
					windowEl.transform.FindChild("FriendKizuna/Num/Label").GetComponent<UILabel>().text = friendData.friendshipPoint.ToString();
					// Totals are passed with the correction already added. For example, hpAll 1000
					// and hpAllCorrection 200 show as 1200 and "+200".
					windowEl.transform.FindChild("FriendKizuna").GetComponent<FriendKizunaControl>().setParam( friendData.hpAll + friendData.hpAllCorrection, friendData.attackAll + friendData.attackAllCorrection, friendData.hpAllCorrection, friendData.attackAllCorrection  );

				} else {
					// On other screens the kizuna panel is hidden, so its Update stops, and the
					// correction texts are cleared.
					windowEl.transform.FindChild("RemoveButton").gameObject.SetActive(false);
					windowEl.transform.FindChild("FriendKizuna").gameObject.SetActive( false );

					windowEl.transform.FindChild("FriendStatus/Hp/CorrectionLabel").GetComponent<UILabel>().text = string.Empty;
					windowEl.transform.FindChild("FriendStatus/Atk/CorrectionLabel").GetComponent<UILabel>().text = string.Empty;

				}
				
				// Each screen reads its own UserData collection by user id. Only LIST adds the
				// corrections to the totals. For any other status the window opens without its
				// contents being rewritten.
				switch( sceneStatus ) {
				case FriendSceneManager.FriendSceneStatus.LIST:
					TrnFriendList friendData;
					friendData = UserData.trnFriendList[this._userId];
					
					//汎用ポップアップ
					this.setParam( friendData.characterMstId, friendData.name, friendData.level, friendData.hpAll + friendData.hpAllCorrection, friendData.attackAll + friendData.attackAllCorrection, friendData.comment );
					break;
					
				case FriendSceneManager.FriendSceneStatus.REQUEST_LIST:
					TrnFriendRequest reqData;
					reqData = UserData.trnFriendRequest[this._userId];
					
					//汎用ポップアップ
					this.setParam( reqData.characterMstId, reqData.name, reqData.level, reqData.hpAll, reqData.attackAll, reqData.comment );
					break;
					
				case FriendSceneManager.FriendSceneStatus.NOTICE_LIST:
					TrnFriendNotice notData;
					notData = UserData.trnFriendNotice[this._userId];
					
					//汎用ポップアップ
					this.setParam( notData.characterMstId, notData.name, notData.level, notData.hpAll, notData.attackAll, notData.comment );
					break;
					
				case FriendSceneManager.FriendSceneStatus.SEARCH_LIST:
					TrnSearchFriendList schData;
					schData = UserData.trnSearchFriendList[this._userId];
					
					//汎用ポップアップ
					this.setParam( schData.characterMstId, schData.name, schData.level, schData.hpAll, schData.attackAll, schData.comment );
					break;
				}

			}
		}
	}

	/**
	 * @brief	ドラック時動作
	 * @retval	void
	 */
	private void OnDragOut()
	{
		this._isDragOut = true;
	}
	
	/**
	 * @brief	ポップアップにデータをセットする
	 * @param	string characterMstIds
	 * @param	string name
	 * @param	int level
	 * @param	int hpAll
	 * @param	int attackAll
	 * @param	string comment
	 * @retv	void
	 */
	private void setParam( string characterMstIds, string name, int level, int hpAll, int attackAll, string comment ) {
	
		// setParam fills the window's name, level, leader, totals, comment and party icons from
		// the values passed in.
		GameObject windowEl	= this.transform.parent.transform.parent.FindChild("FriendWindow/Window").gameObject;
		
		// The ids are parsed up to the first empty entry, so "12,34,,56" gives [12, 34]. At least
		// one id is needed because charaSLots[0] is read below.
		string[] characterMstId = characterMstIds.Split( new char[]{','} );
		List<int> charaSLots = new List<int>();
		for( int i=0; i<characterMstId.Length; i++ ) {
			if( string.Empty == characterMstId[i] ) {
				break;
			}
			charaSLots.Add( int.Parse( characterMstId[i] ) );
		}
		
		
		//名前を書き換え
		windowEl.transform.FindChild("FriendTitle/Label").GetComponent<UILabel>().text = name;
		
		//レベルを書き換え
		windowEl.transform.FindChild("FriendLevel/Num/Label").GetComponent<UILabel>().text = level.ToString();
		
		
		//リーダーの名前
		windowEl.transform.FindChild("LeaderCharacter/Label").GetComponent<UILabel>().text	= MasterData.mstCharacter[charaSLots[0]].Name;
		
		//ステータスの書き換え
		windowEl.transform.FindChild("FriendStatus/Hp/Label").GetComponent<UILabel>().text = hpAll.ToString();
		windowEl.transform.FindChild("FriendStatus/Atk/Label").GetComponent<UILabel>().text = attackAll.ToString();
		// Opaque black undoes any alpha FriendKizunaControl left on these labels while the kizuna
		// panel was active.
		windowEl.transform.FindChild("FriendStatus/Hp/Label").GetComponent<UILabel>().color = new Color( 0, 0, 0, 1 );
		windowEl.transform.FindChild("FriendStatus/Atk/Label").GetComponent<UILabel>().color = new Color( 0, 0, 0, 1 );
		
		//一言
		windowEl.transform.FindChild("FriendText/Text").GetComponent<UILabel>().text = comment;
		
		//リーダーのキャラクター
		UI2DSprite leaderChara = windowEl.transform.Find("LeaderCharacter").GetComponent<UI2DSprite>();
		// The leader portrait and the leader name both use the first id.
		leaderChara.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_PRF, charaSLots[0], true );
		
		//パーティー情報埋込
		for( int slot = 1; slot <= 5; slot++ ) {
			string objName = "Icon" + slot;

			//スロット番号によって下地が変わる
			Sprite sprite;
			GameObject sEL = windowEl.transform.Find("FriendParty/" + objName).gameObject;
			if( 1 == slot ) {
				sprite = LoadImage( "FriendScene/friend_obj", "cha_base1" );
			}else if( 1 < slot && 5 > slot ){
				sprite = LoadImage( "FriendScene/friend_obj", "cha_base2" );
			}else{
				sprite = LoadImage( "FriendScene/friend_obj", "cha_base3" );
			}

			sEL.GetComponent<UI2DSprite>().sprite2D = sprite;
			sEL.GetComponent<UI2DSprite>().MakePixelPerfect();
			sEL.transform.Find("Bg").gameObject.SetActive(false);
			sEL.transform.Find("Circle").gameObject.SetActive(false);
			sEL.transform.Find("Rare").gameObject.SetActive(false);
		}
		
		//キャラクターアイコンを指定
		for( int i=0; i<charaSLots.Count; i++ ) {
			// Id i fills slot Icon(i+1) and re-enables its overlays, so slots without an id keep
			// the bare base from the reset loop.
			UI2DSprite iconSprite	= windowEl.transform.Find( "FriendParty/Icon" + (i+1).ToString() ).GetComponent<UI2DSprite>();
			UI2DSprite bgSprite	= windowEl.transform.Find( "FriendParty/Icon" + (i+1).ToString() + "/Bg" ).GetComponent<UI2DSprite>();
			UI2DSprite circleSprite	= windowEl.transform.Find( "FriendParty/Icon" + (i+1).ToString() + "/Circle" ).GetComponent<UI2DSprite>();
			UI2DSprite rareSprite	= windowEl.transform.Find( "FriendParty/Icon" + (i+1).ToString() + "/Rare" ).GetComponent<UI2DSprite>();
			
			//有効化
			bgSprite.gameObject.SetActive(true);
			circleSprite.gameObject.SetActive(true);
			rareSprite.gameObject.SetActive(true);
			
			//下地・サークルの指定
			int attribute = MasterData.mstCharacter[charaSLots[i]].Attribute;
			int rarity = MasterData.mstCharacter[charaSLots[i]].Rarity;
			int phase = MasterData.mstCharacter[charaSLots[i]].EventLimitBreakFlag;
			// The background and frame depend on attribute and rarity. The rarity badge uses
			// EventLimitBreakFlag with rarity.
			bgSprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true );
			circleSprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true );
			rareSprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_RARE, phase, rarity, true );
			
			iconSprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_ICON, charaSLots[i], true );
			iconSprite.MakePixelPerfect();
		}
		
	}
	
	//Spriteを読み込んで返す
	public static Sprite LoadImage(string fileName, string spriteName)
	{
		// The sheet is loaded on every call. Array.Find returns null if no sprite has the
		// requested name.
		Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find<Sprite>(sprites, sprite => sprite.name.Equals(spriteName));
	}
	
	
}
