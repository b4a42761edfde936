/*
 * Builds a horizontally scrolling strip of party panels, one per deck in UserData.trnUserDeck,
 * plus a row of slider dots, and keeps both in step with the UIPanel clip offset. Start lays the
 * panels 704 units apart and jumps to the active deck. Update wraps the offset around both ends,
 * derives the selected index from it, and eases toward that panel while
 * QuestPartyScrolButton.isPress is false. slideNext and slideBack step the index cyclically and
 * jump straight to it.
 */
using UnityEngine;

public class QuestPartyScrollControl : MonoBehaviour {

    private const int PANEL_SIZE = 704;

	// PartyPanelの位置変数
	private const int POSITION_Y = -64;

	/// <summary>
	/// Static, so it is shared by every instance and readable from other classes; the initializer
	/// runs when the class loads, and Start sets it again to the same zero-based deck index.
	/// </summary>
	public static int setectPartyId = UserData.trnUserBasic.activeDeckNo - 1;

	private const int SLIDER_SPACE = 24;

	// スライダーの位置
	private const int SLIDER_POS_Y = -172;
	
	// パーティパネルのプレハブ
	[SerializeField]
	private GameObject _partyPanel;

	// パーティパネルを格納する親オブジェクト
	[SerializeField]
	private GameObject _partyParent;

	// スライダーポイントのプレハブ
	[SerializeField]
	private GameObject _sliderPoint;

	// スライダーベースの位置を取得
	[SerializeField]
	private Transform _sliderBase;

	// スライダートップの位置を取得
	[SerializeField]
	private Transform _sliderTop;
	
	// パーティ数
	private int _partyNum;

    // Use this for initialization
    private void Start() {

		// パーティ数を取得
		_partyNum = UserData.trnUserDeck.Count;


		// パーティパネルを生成
		for( int i = 1; i <= _partyNum; ++i){
			
			// Panel i (1-based) sits at x = 704*(i-1), so with three decks the panels land at 0,
			// 704 and 1408.
			GameObject party = NGUITools.AddChild(_partyParent, _partyPanel);
			
			// パーティパネルの位置設定
			party.transform.localPosition = new Vector3(
				(PANEL_SIZE * (i - 1)),
				0,
				0
			);

			// ボタンにパーティ番号を渡す
			party.GetComponent <QuestPartyScrolButton>().init(i);


			// 名前を変更
			party.name = (i).ToString();

			// No slider point is added for the first party, so the added dots run from 24 up to
			// 24*(n-1).
			if(i == 1)	continue;

			// スライダーポイントを生成
			GameObject sliderPoint = NGUITools.AddChild(_sliderBase.gameObject, _sliderPoint);
			
			// スライダーポイントの位置設定
			sliderPoint.transform.localPosition = new Vector3(
				(SLIDER_SPACE * (i - 1)),
				0,
				0
			);

		}
		
		// アクティブパーティ番号を取得
		setectPartyId = UserData.trnUserBasic.activeDeckNo - 1;

		// アクティブパーティ番号に応じてスライダーの位置を変更
		setSlider(setectPartyId);

		// パーティの位置を調整
		float tmpPosX = setectPartyId * 704;
		// The strip's position is kept equal to the negated clip offset, so the visible window and
		// the content move together; Update and slideSet keep this same pairing.
		gameObject.transform.localPosition = new Vector3(-tmpPosX, POSITION_Y, 0);
		UIPanel tmpPanel = gameObject.GetComponent<UIPanel>();
		tmpPanel.clipOffset = new Vector2(tmpPosX, 0);

		// スライダーベースの位置を調整
		_sliderBase.localPosition = new Vector3(-(_partyNum - 1) * SLIDER_SPACE / 2, SLIDER_POS_Y, 0);
		
    }



	// Update is called once per frame
    private void Update() {

		// パネルのクリップを取る
		UIPanel tmpPanel = gameObject.GetComponent<UIPanel>();

		// パーティの切り替わり判定
		setectPartyId = ((int)(tmpPanel.clipOffset.x + 352) / PANEL_SIZE) % _partyNum;


		// 一番左にスライドしたらスライドで一番右へ
		if (-352 > tmpPanel.clipOffset.x) {

			// 変更位置を計算
			int changePos = (PANEL_SIZE * _partyNum);

			// パネルのオフセットを調整する
			tmpPanel.clipOffset = new Vector2(tmpPanel.clipOffset.x + changePos, 0);

		// 一番右にスライドしたら一番左へ
		}else if (PANEL_SIZE * (_partyNum - 0.5f) < tmpPanel.clipOffset.x) {

			// 変更位置を計算
			int changePos = (PANEL_SIZE * _partyNum);

			// パネルのオフセットを調整する
			tmpPanel.clipOffset = new Vector2(tmpPanel.clipOffset.x - changePos, 0);
		
		}

		// 押されていなかったら補正する
		if (false == QuestPartyScrolButton.isPress) {
			// The index computed above rounds to the nearest panel by adding half a width (352)
			// before dividing, so an offset of 1000 gives 1352/704 = 1. The target is that panel's
			// offset, and each frame closes 1/20 of the remaining gap; going from 600 toward 704,
			// the step is 5.2.
			float tmpPos = setectPartyId * PANEL_SIZE;

			// 補正量
			float revPos = (tmpPos - tmpPanel.clipOffset.x) / 20f;

			// パネルのオフセットを調整する
			tmpPanel.clipOffset = new Vector2(tmpPanel.clipOffset.x + revPos, 0);

		}


		// パーティパネルの親オブジェクトの座標修正
		gameObject.transform.localPosition = new Vector3(-tmpPanel.clipOffset.x, POSITION_Y, 0);

		// 選択中のパーティに応じてスライダーの位置を変更
		setSlider(setectPartyId);
    
    }


    /// <summary>
    /// The marker moves 24 units per index, matching the dot spacing. Start shifts _sliderBase left
    /// by half the row width (for three parties, -24) so the row is centred.
    /// </summary>
    private void setSlider(int partyId){

		// スライダーの座標を設定
		_sliderTop.localPosition = new Vector3(
			SLIDER_SPACE * partyId,
			0,
			0
		);

	}

	// スライダーの位置を変更してスワイプする
	public void slideNext() {

		// インクリメント
		setectPartyId++;

		// パーティの最大数を超えたら0に初期化する
		if (_partyNum <= setectPartyId) {
			setectPartyId = 0;
		}

		// パーティスワイプ
		slideSet();

	}
	
	// スライダーの位置を変更してスワイプする
	public void slideBack() {
		
		// デクリメント
		setectPartyId--;
		
		// 0未満になったら最後のパーティにする
		if(0 > setectPartyId) {
			setectPartyId = _partyNum - 1 ;
		}
		
		// パーティスワイプ
		slideSet();
		
	}
	

	
	// パーティ数ごとの座標取得
	private void slideSet(){
		
		// パーティの位置を調整
		float tmpPosX = setectPartyId * 704;
		gameObject.transform.localPosition = new Vector3(-tmpPosX, POSITION_Y, 0);
		UIPanel tmpPanel = gameObject.GetComponent<UIPanel>();
		// Because clipOffset is set to exactly the target, Update's easing has nothing left to
		// correct, so the move is an instant jump.
		tmpPanel.clipOffset = new Vector2(tmpPosX, 0);
		
	}


}
