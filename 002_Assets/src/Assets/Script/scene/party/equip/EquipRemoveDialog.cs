/*
 * Lists the characters who wear a given accessory, or a costume of a given master id, size and
 * colour, and lets the user remove it from one of them. The static Open methods store the item and
 * the object to call back, show a first dialog read from a text data file, and then
 * openRemoveDialog creates or reactivates the dialog under the stored parent. init lays the dialog
 * out from that same file, running only when the instance is first created. setIcons rebuilds the
 * icon grid on every opening. Tapping an icon asks for confirmation; removeConnect then posts the
 * removal, refreshes the matching control, hides the dialog and calls back the stored icon or
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class EquipRemoveDialog : MonoBehaviour
{
	/// <summary>
	/// Each value's integer is the line index in EquipRemoveDialogData.txt, so reordering members
	/// changes which line every setting is read from.
	/// </summary>
	public enum REMOVE_PARAM_TYPE
	{
		OPEN_ACCESSORY_PARAM,
		OPEN_COSTUME_PARAM,
		NOT_HAVE_COSTUME,
		INFO_ACCESSORY_PARAM,
		INFO_COSTUME_PARAM,
		DIALOG_PARAM,
		SCROLL_BAR_PARAMS,
		ITEM_PARAM,
		CONFIRM_ACCESSORY_PARAM,
		CONFIRM_COSTUME_PARAM
	}
	
	/// <summary>
	/// Icons created by the last setIcons call, destroyed and cleared at the start of the next one.
	/// </summary>
	private List<GameObject> _iconList = new List<GameObject>();
	/// <summary>
	/// The statics hold the state that the static Open methods pass to the instance that
	/// openRemoveDialog finds or creates. Only one removal flow's parameters are held at a time,
	/// and each Open call overwrites them.
	/// </summary>
	static int _mstAccessoryId = 0;
	static EquipAccessoryIcon _callBackIcon = null;
	static int _mstCostumeId = 0;
	static int _costumeSize = 0;
	static int _costumeColor = 0;
	static EquipCostumePanel _callBackPanel = null;
	/// <summary>
	/// User character id as text, taken from the tapped icon's GameObject name and sent as
	/// character_id.
	/// </summary>
	private string _removeCharacterId;
	
	[SerializeField]
	UI2DSprite _baseSp = null;
	[SerializeField]
	GameObject _scrollView = null;
	[SerializeField]
	GameObject _closeButton = null;
	[SerializeField]
	UI2DSprite _infoSp = null;
	[SerializeField]
	BoxCollider _scrollContainer = null;
	[SerializeField]
	GameObject _scrollBarBase = null;
	[SerializeField]
	CommonScrollBar _scrollBar = null;
	[SerializeField]
	GameObject _characterIcon = null;
	
	// アイテムの配置に必要なパラメーター
	int _itemPosX = 0;
	int _itemPosY = 0;
	int _itemSpaceX = 0;
	int _itemSpaceY = 0;
	int _itemHorizontalNum = 0;
	int _scrollViewHeight = 0;
	
	string _confirmText;
	string _confirmDoneText;
	string _confirmCancelText;

	/// <summary>
	/// Shared across instances and loaded on first use in setIcons, so the background sprite is
	/// loaded once per run.
	/// </summary>
	static Sprite _iconBaseSprite = null;

	public static void OpenRemoveAccessory( GameObject dialogParent , int mstAccessoryId , EquipAccessoryIcon callBackIcon )
	{
		_dialogParent = dialogParent;
		_mstAccessoryId = mstAccessoryId;
		_callBackIcon = callBackIcon;

		//解除確認用ダイアログ表示
		string text = ResourceManager.loadSenarioScript( "party/equip/EquipRemoveDialogData.txt" );
		// The line is split on spaces, so the message may not contain a real space. A literal
		// backslash-n in the file becomes a newline, and the second token is the button text.
		// openRemoveDialog is the callback.
		string[] textLines = text.Split( '\n' );

		int index = (int)REMOVE_PARAM_TYPE.OPEN_ACCESSORY_PARAM;

		string[] dialogParam = textLines[ index ].Split (' ');
		CommonDialog.OpenFromText( dialogParam[0].Replace( @"\n" , "\n" ) ,
		                          dialogParam[1] , openRemoveDialog );
	}

	public static void OpenRemoveCostume( GameObject dialogParent , int mstCostumeId , int size , int color , EquipCostumePanel callBackPanel )
	{
		
		_dialogParent = dialogParent;
		_mstCostumeId = mstCostumeId;
		_costumeSize = size;
		_costumeColor = color;
		_callBackPanel = callBackPanel;
		
		//解除確認用ダイアログ表示
		string text = ResourceManager.loadSenarioScript( "party/equip/EquipRemoveDialogData.txt" );
		string[] textLines = text.Split( '\n' );
		
		int index = (int)REMOVE_PARAM_TYPE.OPEN_ACCESSORY_PARAM;

		string[] dialogParam = textLines[ index + 1 ].Split (' ');
		CommonDialog.OpenFromText( dialogParam[0].Replace( @"\n" , "\n" ) ,
		                          dialogParam[1] , openRemoveDialog );
	}
	static GameObject _dialogParent = null;


	private static void openRemoveDialog ()
	{
		
		// The dialog is looked up by name under the parent. Naming the new instance below is what
		// lets later openings reuse it instead of creating a second one.
		Transform equipRemoveDialog = _dialogParent.transform.FindChild( "equipRemoveDialog" );
		
		if( null == equipRemoveDialog )
		{
			GameObject original = Resources.Load<GameObject>( "EquipScene/EquipRemoveDialog" );
			equipRemoveDialog = NGUITools.AddChild( _dialogParent , original).transform;

			equipRemoveDialog.name = "equipRemoveDialog";
			
			// Control内で設定を行う
			equipRemoveDialog.GetComponent<EquipRemoveDialog>().init();
		}
		else{
			// setIcons runs on both paths, so the icon list is rebuilt from current user data on
			// every opening.
			equipRemoveDialog.gameObject.SetActive( true );
		}
		// アイコン画像の設定を行う
		equipRemoveDialog.GetComponent<EquipRemoveDialog>().setIcons();
	}
	
	/// <summary>
	/// Scriptから文字列を取得し、装備PopUpダイアログの各オブジェクトのパラメーターを設定する
	/// </summary>
	public void init()
	{
		// Reads the same data file as the Open methods, selecting each line by a REMOVE_PARAM_TYPE
		// index.
		string text = ResourceManager.loadSenarioScript( "party/equip/EquipRemoveDialogData.txt" );
		string[] textLines = text.Split( '\n' );
		
		// タイトル画像の設定
		if( PartyData.SelectEquip == EquipButton.equipType.Accessory)
		{
			int index = (int)REMOVE_PARAM_TYPE.INFO_ACCESSORY_PARAM;
			LayoutUtil.setupSprite( _infoSp , textLines[index] );
		}
		else if( PartyData.SelectEquip == EquipButton.equipType.Costume)
		{
			int index = (int)REMOVE_PARAM_TYPE.INFO_COSTUME_PARAM;
			LayoutUtil.setupSprite( _infoSp , textLines[index] );
		}
		
		// ベース画像の設定
		int paramIndex = (int)REMOVE_PARAM_TYPE.DIALOG_PARAM;
		// The DIALOG_PARAM line holds space-separated groups: a "type,path" sprite source, four
		// margins (left, top, right, bottom) and the close button's x,y.
		string[] baseImageParams = textLines[paramIndex].Split (' ');
		
		string[] spriteData = baseImageParams[0].Split (',');
		string type = spriteData[0];
		string imagePath = spriteData[1];
		
		// IN loads from Resources and DL from ResourceManager. Any other type leaves the current
		// sprite, and MakePixelPerfect still runs on it.
		if( "IN" == type )
		{
			_baseSp.sprite2D = Resources.Load<Sprite>( imagePath );
		}
		else if( "DL" == type )
		{
			_baseSp.sprite2D = ResourceManager.loadSprite( imagePath );
		}
		_baseSp.MakePixelPerfect();
		
		//表示位置の設定
		string[] scrollBarPosParams = baseImageParams[1].Split (',');
		int fromLeft = int.Parse( scrollBarPosParams[0] );
		int scrollBarTop = int.Parse( scrollBarPosParams[1] );
		int fromRight = int.Parse( scrollBarPosParams[2] );
		int scrollBarBottom = int.Parse( scrollBarPosParams[3] );

		// 表示する幅と高さ
		int viewSizeX = 960 - fromLeft - fromRight;
		_scrollViewHeight = 640 - scrollBarTop - scrollBarBottom;

		int x = (fromLeft - fromRight) / 2;
		int y = (scrollBarBottom - scrollBarTop) / 2;

		//スクロール可能範囲の設定
		_scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4( 0 , 0 , viewSizeX , _scrollViewHeight );
		_scrollView.transform.localPosition = new Vector3( x , y , 0 );
		
		//ITなし項目をドラッグしても移動しない要素の設定
		_scrollContainer.size = new Vector3( viewSizeX , _scrollViewHeight , 1 );
		_scrollContainer.transform.localPosition = new Vector3( x , y , _scrollContainer.transform.localPosition.z );

		// 閉じるボタンの設定
		string[] closeButtonParam = baseImageParams[2].Split (',');
		_closeButton.transform.localPosition = new Vector3( int.Parse( closeButtonParam[0] ) , int.Parse( closeButtonParam[1] ) , 0 );


		// スクロールバーの設定
		paramIndex = (int)REMOVE_PARAM_TYPE.SCROLL_BAR_PARAMS;
		// The SCROLL_BAR_PARAMS line is "side,x,y". Both numbers are parsed before the switch, so
		// they must be valid integers even when the side is neither L nor R.
		string[] scrollBarParams = textLines[paramIndex].Split (',');
		int barPosX = int.Parse( scrollBarParams[1] );
		int barPosY = int.Parse( scrollBarParams[2] );
		switch( scrollBarParams[0] )
		{
		case "L":
			_scrollBarBase.SetActive( true );
			// Measured from the left margin: with left 100 and barPosX 10 the bar sits at x = -480
			// + 100 + 10 = -370. R mirrors this from the right margin.
			_scrollBarBase.transform.localPosition = new Vector3((-480 + fromLeft + barPosX) , y + barPosY , 0 );
			break;
		case "R":
			_scrollBarBase.SetActive( true );
			_scrollBarBase.transform.localPosition = new Vector3((480 - fromRight + barPosX) , y + barPosY , 0 );
			break;
		default:
			_scrollBarBase.SetActive( false );
			break;
		}
		// The bar pieces follow the view height. For a height of 440, Top sits at y 216 and Bottom
		// at -216, and Center stretches to 426.
		_scrollBarBase.transform.FindChild("Base/Top" ).localPosition = new Vector3( 0 , _scrollViewHeight / 2 - 4 , 0 );
		_scrollBarBase.transform.FindChild("Base/Center" ).localPosition = new Vector3( 0 , 0 , 0 );
		_scrollBarBase.transform.FindChild("Base/Bottom" ).localPosition = new Vector3( 0 , -_scrollViewHeight / 2 + 4 , 0 );
		_scrollBarBase.transform.FindChild("Base/Center" ).GetComponent<UI2DSprite>().height = _scrollViewHeight - 14 ;



		// アイテムの設定
		paramIndex = (int)REMOVE_PARAM_TYPE.ITEM_PARAM;
		// ITEM_PARAM groups, space-separated: "x,y" of the first icon, "dx,dy" spacing, and the
		// column count used to wrap rows in setIcons.
		string[] itemParam = textLines[paramIndex].Split (' ');
		
		string[] ItemNumIcon = itemParam[0].Split (',');
		_itemPosX = int.Parse( ItemNumIcon[0] );
		_itemPosY = int.Parse( ItemNumIcon[1] );
		
		string[] iconInterval = itemParam[1].Split (',');
		_itemSpaceX = int.Parse( iconInterval[0] );
		_itemSpaceY = int.Parse( iconInterval[1] );
		
		_itemHorizontalNum = int.Parse( itemParam[2] );
		
		paramIndex = (int)REMOVE_PARAM_TYPE.CONFIRM_ACCESSORY_PARAM;
		string confirmPram = "";
		// The CONFIRM line is split into message, cancel text and confirm text. Its message may
		// contain [target], which selectIcon replaces with the character's name.
		if( PartyData.SelectEquip == EquipButton.equipType.Accessory)
		{
			confirmPram = textLines[ paramIndex ];
		}
		else if( PartyData.SelectEquip == EquipButton.equipType.Costume)
		{
			confirmPram = textLines[ paramIndex + 1 ];
		}
		else{
			_confirmText = "";
			_confirmCancelText = "";
			_confirmDoneText = "";
			return;
		}
		string[] itemSelectDilalogParams = confirmPram.Split( ' ' );
		_confirmText = itemSelectDilalogParams[0];
		_confirmCancelText = itemSelectDilalogParams[1];
		_confirmDoneText = itemSelectDilalogParams[2];
	}
	
	/// <summary>
	/// Accessoryを持っているキャラクターのアイコンを設定
	/// </summary>
	public void setIcons()
	{
		// 初期化
		foreach( GameObject go in _iconList)
		{
			// Destroy takes effect at the end of the frame, so the old icons may still exist while
			// the new ones are added below.
			Destroy( go );
		}
		_iconList.Clear();
		
		int horizontalNum = 0;
		int verticalNum = 0;
		
		float raduisY = 0f;
		float raduisMinusY = 0f;
		
		// 同じフレームと背景は読みこみを分ける
		Dictionary< string , Sprite > frameSpriteDictionary = new Dictionary< string , Sprite >();
		Dictionary< string , Sprite > backSpriteDictionary = new Dictionary< string , Sprite >();

		// レアのみ同じかどうか
		Dictionary< string , Sprite > rareSpriteDictionary = new Dictionary< string , Sprite >();

		// 装備しているキャラクターのみ、スキルを持っているキャラクターのみ
		foreach( TrnUserCharacter userCharacterData in UserData.trnUserCharacter.Values )
		{
			// 装備しているか
			if( PartyData.SelectEquip == EquipButton.equipType.Accessory )
			{
				int id = userCharacterData.equipAccessoryId;
				// Characters with no equipped item fail this lookup, so an id missing from
				// UserData.trnUserAccessory is skipped.
				if( ! UserData.trnUserAccessory.ContainsKey( id ) )
				{
					continue;
				}
				if( _mstAccessoryId != UserData.trnUserAccessory[id].mstId )
				{
					continue;
				}
			}
			else if( PartyData.SelectEquip == EquipButton.equipType.Costume )
			{
				int id = userCharacterData.equipCostumeId;
				if( ! UserData.trnUserCostume.ContainsKey( id ) )
				{
					continue;
				}
				int mstId = UserData.trnUserCostume[id].mstId;
				int size = UserData.trnUserCostume[id].size;
				int color = UserData.trnUserCostume[id].color;
				if( _mstCostumeId != mstId || _costumeSize != size || _costumeColor != color )
				{
					continue;
				}
			}
			else{
				// Returns without touching the scroll bar or collider, leaving the cleared list
				// and the earlier bar state.
				return;
			}

			// アイコンを配置する位置
			Vector3 pos = new Vector3( ( _itemPosX + _itemSpaceX * horizontalNum ) ,
			                          ( _itemPosY - _itemSpaceY * verticalNum ) , 0 );
			
			GameObject icon = NGUITools.AddChild( _scrollView, _characterIcon );
			icon.transform.localPosition = pos;
			
			int mstCharacterId = userCharacterData.mstId;

			// アイコンの座布団
			if( null == _iconBaseSprite )
			{
				_iconBaseSprite = Resources.Load<Sprite>("AccessoryCatalogScene/info_base_list_1");
			}
			icon.GetComponent<UI2DSprite>().sprite2D = _iconBaseSprite;

			// タップ時のボタンアニメーションをつける
			icon.AddComponent< BoxCollider >();
			// The collider is sized to the widget so the whole icon base is tappable. The scale
			// component enlarges the icon to 1.1 while pressed.
			icon.GetComponent<BoxCollider>().size = icon.GetComponent<UIWidget>().localSize;
			UIButton button = icon.AddComponent<UIButton>();
			icon.AddComponent<UIButtonScale>();
			icon.GetComponent<UIButtonScale>().hover = new Vector3( 1 , 1 , 1 );
			icon.GetComponent<UIButtonScale>().pressed = new Vector3( 1.1f , 1.1f , 1.1f );
			
			// タップ時の処理を加える
			EventDelegate ed = new EventDelegate( this , "selectIcon");
			// NGUI fills selectIcon's obj parameter from this delegate, so the tap handler
			// receives the icon itself.
			EventDelegate.Parameter parameter = ed.parameters[0];
			parameter.obj = icon;
			button.onClick.Add (ed);
			
			// アイコンのスプライトを設定する
			icon.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON , mstCharacterId, true);
			// The name carries the user character id; selectIcon parses it back to find the
			// character, so it must stay an integer string.
			icon.name = userCharacterData.id.ToString();
			
			int mstAttribute = MasterData.mstCharacter[mstCharacterId].Attribute;
			int mstRarity = MasterData.mstCharacter[mstCharacterId].Rarity;
			int mstLimitBreakFlag = MasterData.mstCharacter[mstCharacterId].EventLimitBreakFlag;
			
			// The caches exist only for this call. Characters sharing an attribute and rarity
			// reuse one loaded frame and base, and the rare sprite is shared per limit-break flag
			// and rarity.
			string key = string.Format( "{0}_{1}" , mstAttribute , mstRarity );
			if( ! frameSpriteDictionary.ContainsKey( key ) )
			{
				frameSpriteDictionary[ key ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME , mstAttribute , mstRarity, true);
			}
			if( ! backSpriteDictionary.ContainsKey( key ) )
			{
				backSpriteDictionary[ key ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE , mstAttribute , mstRarity, true);
			}
			icon.transform.FindChild("Surcle").GetComponent<UI2DSprite>().sprite2D = frameSpriteDictionary[ key ];
			icon.transform.FindChild("Attribute").GetComponent<UI2DSprite>().sprite2D = backSpriteDictionary[ key ];
			
			key = string.Format ( "{0}_{1}" , mstLimitBreakFlag , mstRarity );
			if( ! rareSpriteDictionary.ContainsKey( key ) )
			{
				rareSpriteDictionary[ key ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE , mstLimitBreakFlag , mstRarity, true);
			}
			icon.transform.FindChild("Rare").GetComponent<UI2DSprite>().sprite2D = rareSpriteDictionary[ key ];
			
			_iconList.Add( icon );
			
			horizontalNum ++;
			if( horizontalNum == _itemHorizontalNum )
			{
				horizontalNum = 0;
				verticalNum ++;
			}
			
			// スクロールバーの識別用　座標の最小・最大を調べる
			raduisY = Mathf.Max( raduisY , pos.y + ( _iconBaseSprite.rect.height / 2 ) );
			raduisMinusY = Mathf.Min( raduisMinusY , pos.y - ( _iconBaseSprite.rect.height / 2 ) );

		}
		
		// バーの設定
		if( _iconList.Count > _itemHorizontalNum && _scrollViewHeight < raduisY - raduisMinusY )
		{
			// スクロールチェック用のコライダー有効化
			_scrollContainer.enabled = true;
			
			// 存在するアイコンにスクロール可能にする 親が子のコライダーを検知した時スクロールする
			foreach( GameObject icon in _iconList )
			{
				// UIDragScrollView lets dragging an icon scroll its parent view. These components
				// go away with the icons on the next rebuild.
				icon.AddComponent<UIDragScrollView>();
			}
			
			// スクロールバーの有効化
			_scrollBarBase.SetActive( true );
			_scrollBar.setScrollViewPath( "Base/ScrollView" );
			// The content span is passed as an int, truncating any fraction, with the view height
			// as the visible length.
			_scrollBar.settingScrollBar( (int)(raduisY - raduisMinusY) , (float)_scrollViewHeight );
		}
		else{
			// スクロールバーの無効化
			_scrollContainer.enabled = false;
			_scrollBarBase.SetActive( false );
		}
		
	}
	
	/// <summary>
	/// 閉じるボタンの処理
	/// </summary>
	public void closeOnClick()
	{
		SoundSwitchManager.playSE( SoundManager.SE.CLOSE );
		// Only deactivates the dialog, so openRemoveDialog can find it by name and reactivate it
		// later.
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// アイコンボタンの処理
	/// </summary>
	/// <param name="obj">Icon.</param>
	public void selectIcon( GameObject obj )
	{
		SoundSwitchManager.playSE( SoundManager.SE.DONE );
		
		// 今はIDが判定になっている
		_removeCharacterId = obj.name;
		// The icon name is parsed back into the user character id that setIcons stored, and the
		// name shown in the confirmation comes from that character's master row.
		int mstCharacterId = UserData.trnUserCharacter[ int.Parse( _removeCharacterId ) ].mstId;
		string mstCharacterName = MasterData.mstCharacter[ mstCharacterId ].Name;
		
		CommonDialog.OpenFromText( _confirmText.Replace("[target]" , mstCharacterName ) , _confirmCancelText , _confirmDoneText , null , removeConnect );
	}
	
	/// <summary>
	/// 外すボタンの処理
	/// </summary>
	private void removeConnect()
	{
		// WWW処理
		if( PartyData.SelectEquip == EquipButton.equipType.Accessory)
		{
			
			WWWClient client = new WWWClient( this );
			
			client.OnSuccess += delegate()
			{
				EquipAccessoryControl accessory = GameObject.FindObjectOfType< EquipAccessoryControl >();
				accessory.updateStatus();
				
				// このパネルのみ閉じる
				gameObject.SetActive( false );
				_callBackIcon.callDialog();
			};
			
			client.AddData( "character_id", _removeCharacterId );
			client.AddData( "accessory_id" , "0" );
			client.postConnect( GameSettings.ApiType.EquipAccessory, true );
		}
		else if( PartyData.SelectEquip == EquipButton.equipType.Costume)
		{
			WWWClient client = new WWWClient( this );
			
			client.OnSuccess += delegate()
			{
				EquipCostumeControl costume = GameObject.FindObjectOfType< EquipCostumeControl >();
				costume.updateStatus();
				
				// このパネルのみ閉じる
				closeOnClick();
				_callBackPanel.callDialog();
			};
			
			client.AddData( "character_id", _removeCharacterId );
			client.AddData( "costume_id" , "0" );
			client.postConnect( GameSettings.ApiType.EquipCostume, true );
		}
		
	}
}
