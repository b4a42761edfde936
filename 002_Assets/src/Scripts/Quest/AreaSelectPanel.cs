/*
 * One panel in the quest map's area list. init fills its sprites and labels for one area, draws
 * any active campaign markers and its clear or complete badge. It greys the panel out when the
 * area is locked or already selected. setPostion places the panel and can slide it in from the
 * right over a time that Update counts down. A clean tap on an unlocked panel either clears the
 * quest details, if the area is already selected, or makes the area the selection, rebuilds the
 * map and may show a one-time tutorial.
 */
using UnityEngine;

public class AreaSelectPanel : MonoBehaviour {

	private bool _isDragOut;
	[SerializeField]
	private UI2DSprite _completeSprite;
	private Vector2 _postion;
	/// <summary>
	/// Seconds left in the slide-in. Update subtracts the frame time and repositions the panel
	/// while this is positive.
	/// </summary>
	private float _moveTime;
	private QuestSelectControl _control;
	private QuestPanelControl _panelControl;
	private int _mapID;
	private int _areaID;
	private int _questId;
	private int _onPressCounter;
	/// <summary>
	/// A non-null value marks the panel as locked: init greys it out, and OnPress ignores its
	/// release.
	/// </summary>
	private string _lockMessage;
	void Update()
	{
		if(0.0f < _moveTime) {
			_moveTime -= Time.deltaTime;
			updatePositon();
		}
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	public void init(int mapId , int areaID , int questId , string areaName , bool newFlag , int charaQuestNum , int campaignId , string lockMessage = null)
	{
		_control = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
		_panelControl = GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>();
		_mapID = mapId;
		_areaID = areaID;
		_questId = questId;
		_lockMessage = lockMessage;

		var typeIconObj = gameObject.transform.Find("AreaSelectPanelIcon").gameObject;
		var areaIconObj = gameObject.transform.Find("TerrainIcon").gameObject;
		var nameObj = gameObject.transform.Find("AreaSelectPanelWindow/Name").gameObject;
		var newIconObj = gameObject.transform.Find("AreaSelectPanelNew").gameObject;
		var charaQuestIconObj = gameObject.transform.Find("AreaSelectPanelCharaQuestIcon").gameObject;

		// The same areaID selects the panel, type-icon and terrain-icon sprites; child objects are
		// found by fixed names.
		gameObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.MAP_SELECT_PANEL , areaID );
		typeIconObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.MAP_SELECT_ICON , areaID );
		areaIconObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.AREA_PANEL_ICON , areaID );
		nameObj.GetComponent<UILabel>().text = areaName;
		if(!newFlag) {
			newIconObj.SetActive(false);
		}
		if(0 < charaQuestNum) {
			var text = charaQuestIconObj.transform.Find("num").gameObject;
			text.GetComponent<UILabel>().text = charaQuestNum.ToString();
		}else{
			charaQuestIconObj.SetActive(false);
		}

		//キャンペーン確認、正直ここじゃなくていい間
		drawCampaign( campaignId );

		// Status is looked up only when the map control allows a badge for this area. Complete and
		// Clear pick different layouts for _completeSprite; any other status leaves it unchanged.
		var status = QuestSelectControl.SymbleCompleteStatus.None;
		if ( _control.isCompleteDrawAreaPanel( areaID ) ) {
			status = QuestSelectControl.getCompleteStatus( mapId , areaID , -1 );
		}
		if(status == QuestSelectControl.SymbleCompleteStatus.Complete) {
			//コンプリート
			LayoutUtil.setupSprite( _completeSprite , _control._areaCompleteParams );
		}else if(status == QuestSelectControl.SymbleCompleteStatus.Clear) {
			//クリア
			LayoutUtil.setupSprite( _completeSprite , _control._areaClearParams );
		}

		if(null != lockMessage) {
			// A locked panel loses its UIButton. Every child sprite and label is tinted grey, the
			// new and chara-quest icons are hidden, and the label named LockMessage shows the lock
			// text instead.
			Destroy(gameObject.GetComponent<UIButton>());
			//グレーアウト
			gameObject.GetComponent<UI2DSprite>().color = Color.gray;
			var sprites = gameObject.GetComponentsInChildren<UI2DSprite>();
			for(int i = 0 ; i < sprites.Length ; i++) {
				if(("AreaSelectPanelNew" == sprites[i].name)
				|| ("AreaSelectPanelCharaQuestIcon" == sprites[i].name)) {
					sprites[i].gameObject.SetActive(false);
				}
				sprites[i].color = Color.gray;
			}
			var labels = gameObject.GetComponentsInChildren<UILabel>();
			for(int i = 0 ; i < labels.Length ; i++) {
				if(("LockMessage" == labels[i].name)) {
					labels[i].text = lockMessage;
				}else {
					labels[i].color = Color.gray;
				}
			}
		}else {
			//このパネルが選択肢なんじゃないの？
			if( ( QuestSelectControl.selectMapId == _mapID)
			&&	( QuestSelectControl.selectAreaId == _areaID) ){
				//グレーアウト
				gameObject.GetComponent<UIButton>().defaultColor = Color.gray;
				// The currently selected area is greyed out as well, including the button's
				// default colour. It keeps its button, so a second tap clears the details.
				gameObject.GetComponent<UI2DSprite>().color = Color.gray;
				var sprites = gameObject.GetComponentsInChildren<UI2DSprite>();
				for(int i = 0 ; i < sprites.Length ; i++) {
					sprites[i].color = Color.gray;
				}
				var labels = gameObject.GetComponentsInChildren<UILabel>();
				for(int i = 0 ; i < labels.Length ; i++) {
					labels[i].color = Color.gray;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		var typeIconObj = gameObject.transform.Find("AreaSelectPanelIcon").gameObject;
		if(null != typeIconObj.GetComponent<UI2DSprite>().mainTexture) {
		}
		// The panel's main sprite texture is destroyed together with the panel.
		if(null != gameObject.GetComponent<UI2DSprite>().mainTexture) {
			Destroy(gameObject.GetComponent<UI2DSprite>().mainTexture);
		}
	}
	
	/// <summary>
	/// A moveTime of 0 places the panel directly at the target position.
	/// </summary>
	public void setPostion(Vector2 postion , float moveTime = 0)
	{
		_postion = postion;
		_moveTime = moveTime;
		updatePositon();
	}
	private void updatePositon()
	{
		_moveTime = System.Math.Max( 0f, _moveTime );
		// The x offset is 7000·t² clamped to 0..640, so the panel eases in as _moveTime falls. For
		// example, t=0.2 gives 280, t=0.3 gives 630, t=0.31 or more is capped at 640, and t=0 puts
		// the panel on target.
		float moveValue = System.Math.Max( 0f, System.Math.Min( 640f, (_moveTime*_moveTime*7000f)));
		gameObject.transform.localPosition = new Vector3(_postion.x + moveValue , _postion.y , 0.0f);
	}
	
	private void OnPress(bool isDown)
	{
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown){
			_isDragOut = false;
		}else if (!_isDragOut){
			_isDragOut = true;
			// A locked panel still uses up the tap and the cooldown but does nothing else.
			if(null != _lockMessage) {
				return;
			}
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			//	ここで画面を切り替え
			if( ( QuestSelectControl.selectMapId == _mapID)
			&&	( QuestSelectControl.selectAreaId == _areaID) ){
				//自分の以前選んでたやつなら削除

				//どの装備状態からでも詳細に戻る
				_panelControl.destroyQuest();
			}else{
				//	SE
				GameObject.Find("UI Root").GetComponent<UiControl>().uiIn(false);
				//	データ入れて
				QuestSelectControl.selectMapId = _mapID;
				// The selection is stored before _control.init(true) and destroyQuest run.
				QuestSelectControl.selectAreaId = _areaID;

				//	Panel移す
				_control.init(true);
				//	詳細データ消す
				_panelControl.destroyQuest();

				//チュートリアルの半移動エリアだったらチュートリアル表示
				if((1000 <= _areaID)&&(2000 > _areaID)) {
					// Area ids 1000 to 1999 show the group-area tutorial while the stored value
					// under the key is below tutorialVer. Pressing OK stores tutorialVer, so the
					// tutorial appears once per version.
					var tutorialKey = "first_group_area";
					var tutorialVer = 1;
					if(tutorialVer > PlayerPrefs.GetInt(tutorialKey , 0)) {
						System.Action yesAction = () =>
						{
							PlayerPrefs.SetInt(tutorialKey , tutorialVer);
						};
						var mainText = ResourceManager.loadSenarioScript("Tutorial/first_transition/group_area.txt");
						CommonDialog.OpenFromTextLargeAlignment( mainText , "OK" , NGUIText.Alignment.Left , yesAction );
					}

				}
			}
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}

	public void drawCampaign ( int campaignId )
	{
		Debug.Log("campaignId:" + campaignId);
		// Nothing is drawn unless the campaign id is in the notice master and the current
		// timestamp lies between its start and end, both ends inclusive.
		if( !MasterData.mstCampaignQuestNotice.ContainsKey(campaignId) ){
			return;
		}
		var mstCampaignQuestNotice = MasterData.mstCampaignQuestNotice[ campaignId ];
		var nowTimeStmp = UtilData.getNowTimeStmp();
		if( ( mstCampaignQuestNotice.StartDatetime > nowTimeStmp )
		|| 	( mstCampaignQuestNotice.EndDatetime < nowTimeStmp )	){
			return;
		}

		// Marker positions come from up to three "x,y" lines of this text, and missing lines stay
		// at zero. An empty text uses (-100,0), (100,0) and (-100,40).
		var text = ResourceManager.loadSenarioScript( "map/area_map_ui/area_list_marker.txt" );
		var postions = new Vector3[3];
		if(0 < text.Length) {
			Debug.Log(text);
			var splits = text.Split(new[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			for(var i = 0 ; i < splits.Length && i < postions.Length ; i++) {
				var postion = splits[i].Split(',');
				postions[i].x = int.Parse(postion[0]);
				postions[i].y = int.Parse(postion[1]);
			}
		}else {
			postions[0].x = -100.0f;
			postions[0].y = 0.0f;
			postions[1].x = 100.0f;
			postions[1].y = 0.0f;
			postions[2].x = -100.0f;
			postions[2].y = 40.0f;
		}

		// Markers fill the slots in the order APService, RaidUp, Guerrilla, and index counts how
		// many are placed. The first placed marker uses the notice's DisplayImageName, and later
		// ones use fixed files. Example: with only RaidUp and Guerrilla set, RaidUp takes slot 0
		// with DisplayImageName and Guerrilla takes slot 1 with gueerrilla_marker.png.
		var index = 0;

		if( mstCampaignQuestNotice._APService ){
			var spriteObj = UtilUI2DSprite.getUI2DSpriteObject( transform , ResourceManager.loadSprite( "map/area_map_ui/" + mstCampaignQuestNotice.DisplayImageName ) , postions[index] );
			UtilUI2DSprite.setUI2DSpriteDepth( spriteObj , 2);
			spriteObj.name = "APService";
			index++;
		}

		if( mstCampaignQuestNotice._RaidUp ){
			var imageName = "raid_up_marker.png";
			if(index == 0) {
				imageName = mstCampaignQuestNotice.DisplayImageName;
			}
			var spriteObj = UtilUI2DSprite.getUI2DSpriteObject( transform , ResourceManager.loadSprite( "map/area_map_ui/" + imageName ) , postions[index] );
			UtilUI2DSprite.setUI2DSpriteDepth( spriteObj , 2);
			spriteObj.name = "RaidUp";
			index++;
		}

		if( mstCampaignQuestNotice._Guerrilla ){
			var imageName = "gueerrilla_marker.png";
			if(index == 0) {
				imageName = mstCampaignQuestNotice.DisplayImageName;
			}
			var spriteObj = UtilUI2DSprite.getUI2DSpriteObject( transform , ResourceManager.loadSprite( "map/area_map_ui/" + imageName ) , postions[index] );
			UtilUI2DSprite.setUI2DSpriteDepth( spriteObj , 2);
			spriteObj.name = "Guerrilla";
			index++;
		}
	}

}
