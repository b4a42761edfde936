/*
 * Opens the party filter popup and fills it with buttons built from master data and loaded
 * sprites. Each generated button carries a FilterPanelBtn whose object name is its bit number in
 * one of the three PartySceneManager filter states, where int.MaxValue, every bit set, means no
 * filter. Each tab (Group, Ground, BadGround, Rarity) is hidden when its text sprite is missing or
 * no button was added, and is tinted white when all of its bits are set and gray otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class FilterBtn : MonoBehaviour {

	//ボタン配置関連
	private const int ADD_BUTTON_POS_X = -221;//追加ボタンの最初のX座標
	private const int ADD_BUTTON_POS_Y = 129;//追加ボタンの最初のY座標 
	private const int ADD_BUTTON_SPACE_X = 221;//追加ボタンのX方向空白サイズ
	private const int ADD_BUTTON_SPACE_Y = -90;//追加ボタンのY方向空白サイズ
	private const int ADD_BUTTON_NUM_X = 3;//1列に表示するボタンの個数
	private const int ADD_BUTTON_NUM_Y = 4;//1行に表示するボタンの個数
	
	/// <summary>
	/// Starts true, so a release counts only after a press-down on this button has cleared it and
	/// no drag-out has set it again.
	/// </summary>
	private bool _isDragOut;
	/// <summary>
	/// Set to GameSettings.TAP_COUNT by every press event and counted down once per frame in
	/// Update; while it is above zero OnPress ignores input, and both the down and the up event
	/// pass through this gate.
	/// </summary>
	private int _onPressCounter;//押下時処理のカウンタ
			
	private void Start () {
		_isDragOut = true;
		
		//フィルターボタンのステータスを表示
		if(	int.MaxValue == PartySceneManager.filterStateMain &&
		   	int.MaxValue == PartySceneManager.filterStateGroup &&
			int.MaxValue == PartySceneManager.filterStateGround){
			transform.parent.FindChild("status").GetComponent<UILabel>().text = "OFF";
		}else{
			transform.parent.FindChild("status").GetComponent<UILabel>().text = "ON";
		}
	}
	
	private void Update () {
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}
		
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter){
			return ;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;

		} else if(!_isDragOut){
			_isDragOut = true;
			
			//ポップアップ表示
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			GameObject popup = Instantiate(Resources.Load("PartyCommon/Prefabs/FilterPopup"),Vector3.zero,transform.localRotation) as GameObject;
			// FilterGroundBackBtn, FilterGroupBackBtn and FilterRarytyBackBtn look the popup up by
			// this exact name.
			popup.name = "FilterPopUp";
			
			//各属性ボタン設置(0:炎,1:光,2:雷,3:水,4:治癒,5:地,6:鋼,7:氷,8:闇,9:嵐,10:Normal)
			//属性に"15"(Normal)を追加
			//属性に"29"(炎or水)を追加
			//属性に"30"(水or風)を追加
			int[] ATTARIBUTE_SELECT_BUTTON_NUM = {0,1,3,6,7,8,9,10,11,15,29,30};
			GameObject basePopup = popup.transform.FindChild("Buttons").gameObject;
			for(int cnt = 0; ATTARIBUTE_SELECT_BUTTON_NUM.Length > cnt; cnt ++){
				// Each number names a child of the popup's Buttons object; a button whose filter
				// text sprite cannot be loaded is hidden rather than shown blank.
				GameObject attrBtn = basePopup.transform.FindChild(ATTARIBUTE_SELECT_BUTTON_NUM[cnt].ToString()).gameObject;
				if(null != attrBtn){
					Sprite sprite = ResourceManager.loadSprite(ResourceManager.FileType.PARTY_FILTER_TEXT, ATTARIBUTE_SELECT_BUTTON_NUM[cnt], true);					
					if (null == sprite) {
						attrBtn.SetActive(false);
					}else{
						attrBtn.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprite;
					}
				}
			}
			
			//グループ
			GameObject originalGroupBtn = (GameObject)Resources.Load("PartyCommon/Prefabs/GroupFilterButton");
			Sprite sprGroupTxt = ResourceManager.loadSprite("party/filter/popup_button_text_Group.png");

			// The Group tab is hidden when there are no master groups or its text sprite is
			// missing.
			if( 0 == MasterData.mstGroup.Count || null == (sprGroupTxt) ){
				//ボタンを削除する
				popup.transform.FindChild("Buttons/Group").gameObject.SetActive(false);
			}else{
				//ボタンを表示する
				GameObject groupBtns = popup.transform.FindChild("GroupButtons").gameObject;
				int index = 0;
				
				//グループのローカライズデータは使わない
				var asset = Resources.Load (string.Empty);
				
				//グループ情報
				foreach(KeyValuePair<int,MstGroup> mst in MasterData.mstGroup) {
					int groupId = mst.Value.Id;
					Sprite sprGroup = ResourceManager.loadSprite(ResourceManager.FileType.PARTY_FILTER_GROUP_TEXT, groupId, true);
					// A group without a label sprite gets no button and does not advance index, so
					// the grid stays packed.
					if (null == (sprGroup)) {
						continue;
					}
				
					//グループボタン
					GameObject add = NGUITools.AddChild(groupBtns, originalGroupBtn);
					// The name is the group id, which FilterPanelBtn parses as the bit to toggle
					// in filterStateGroup. The colors are swapped from FilterPanelBtn's defaults,
					// so an unfiltered group shows gray and a selected one white.
					add.name = groupId.ToString();
					add.GetComponent<FilterPanelBtn>().filterType = FilterPanelBtn.FilterType.GROUP;
					add.GetComponent<FilterPanelBtn>().defaultColor = Color.gray;
					add.GetComponent<FilterPanelBtn>().onColor = Color.white;
					add.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, groupId, true);
					add.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprGroup;
					add.transform.localPosition = new Vector3((int)(ADD_BUTTON_POS_X + ADD_BUTTON_SPACE_X * (index % ADD_BUTTON_NUM_X)),
																(int)(ADD_BUTTON_POS_Y + ADD_BUTTON_SPACE_Y * (index / ADD_BUTTON_NUM_X)),
																0);
					add.SetActive(true);
					index++;
				}
				
				if(0 == index){
					//指定のグループで所持キャラクターが存在しない場合は削除する
					popup.transform.FindChild("Buttons/Group").gameObject.SetActive(false);
				}else{
					//グループ名
					GameObject groupNameBtn = popup.transform.FindChild("Buttons/Group").gameObject;
					groupNameBtn.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprGroupTxt;
		
				    //初期状態を設定
					if(int.MaxValue == PartySceneManager.filterStateGroup){
						setBtnColor(popup.transform.FindChild("Buttons/Group").gameObject, Color.white);
					}else{
						//オフ状態を設定
						setBtnColor(popup.transform.FindChild("Buttons/Group").gameObject, Color.gray);
					}
				}
			}
			
			//地形
			GameObject groundBtns 	= popup.transform.FindChild("GroundButtons").gameObject;
			GameObject badGroundBtns= popup.transform.FindChild("BadGroundButtons").gameObject;
			Sprite sprGroundTxt = ResourceManager.loadSprite("party/filter/popup_button_text_Ground.png");
			Sprite sprBadGroundTxt = ResourceManager.loadSprite("party/filter/popup_button_text_BadGround.png");
			// Counts fields that passed both checks; a field's good and bad buttons share this
			// slot in their own parents, and it advances even when only one of the two was made.
			int groundIndex = 0;//追加した個数
			
			if(null != (sprGroundTxt) || null != (sprBadGroundTxt)){
				//地形情報
				for(int cnt = 0; GameSettings.getFieldNameCount() > cnt; cnt++){
					int fieldId = GameSettings.getFieldIdFromIndex(cnt);
					if(fieldId == -1){
						continue;
					}
					Sprite sprFieldName = ResourceManager.loadSprite(ResourceManager.FileType.PARTY_FILTER_GROUND_TEXT, fieldId + 1, true);
					if (null == (sprFieldName)) {
						continue;
					}
					
					//良好な地形ボタン
					if(null != (sprGroundTxt)){
						GameObject addGround = NGUITools.AddChild(groundBtns, originalGroupBtn);
						addGround.name = fieldId.ToString();
						addGround.GetComponent<FilterPanelBtn>().filterType = FilterPanelBtn.FilterType.GROUND;
						addGround.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, fieldId + 1, true);
						addGround.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprFieldName;
						addGround.transform.localPosition = new Vector3((int)(ADD_BUTTON_POS_X + ADD_BUTTON_SPACE_X * (groundIndex % ADD_BUTTON_NUM_X)),
																					(int)(ADD_BUTTON_POS_Y + ADD_BUTTON_SPACE_Y * (groundIndex / ADD_BUTTON_NUM_X)),
																					0);
						addGround.SetActive(true);
					}
					
					//不良地形ボタン
					if(null != (sprBadGroundTxt)){
						GameObject addBadGround = NGUITools.AddChild(badGroundBtns, originalGroupBtn);
						// Bad-ground names are the field id plus 14, while good-ground names are
						// the plain id; field 2, for example, toggles bit 2 and bit 16 of
						// filterStateGround.
						addBadGround.name = (fieldId + 14).ToString();
						addBadGround.GetComponent<FilterPanelBtn>().filterType = FilterPanelBtn.FilterType.GROUND;
						addBadGround.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, fieldId + 1, true);
						addBadGround.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprFieldName;
						addBadGround.transform.localPosition = new Vector3((int)(ADD_BUTTON_POS_X + ADD_BUTTON_SPACE_X * (groundIndex % ADD_BUTTON_NUM_X)),
																						(int)(ADD_BUTTON_POS_Y + ADD_BUTTON_SPACE_Y * (groundIndex / ADD_BUTTON_NUM_X)),
																						0);
						addBadGround.SetActive(true);
					}				
					groundIndex++;
				}
			}
			
			if(null == (sprGroundTxt) || 0 == groundIndex){
				//良好な地形ボタンを削除
				popup.transform.FindChild("Buttons/Ground").gameObject.SetActive(false);
			}else{
				//良好な地形ボタン名盤
				GameObject GroundNameBtn = popup.transform.FindChild("Buttons/Ground").gameObject;
				GroundNameBtn.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprGroundTxt;
				
			    //良好な地形ボタン初期状態を設定
				if( (PartySceneManager.filterStateGround | (int.MaxValue & (~((1 << 14) - 1))))	== int.MaxValue){
					setBtnColor(GroundNameBtn, Color.white);
				}else{
					//良好な地形ボタンオフ状態を設定
					setBtnColor(GroundNameBtn, Color.gray);
				}
				
			}
			
			if(null == (sprBadGroundTxt) || 0 == groundIndex){
				//不良地形ボタン削除
				popup.transform.FindChild("Buttons/BadGround").gameObject.SetActive(false);
			}else{
				//不良地形ボタン名盤
				GameObject GroundNameBtn = popup.transform.FindChild("Buttons/BadGround").gameObject;
				GroundNameBtn.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprBadGroundTxt;
				
			    //不良地形ボタン初期状態を設定
				if( (PartySceneManager.filterStateGround | (int.MaxValue & (~(((1 << 14) - 1) << 14)))) == int.MaxValue){
					setBtnColor(GroundNameBtn, Color.white);
				}else{
					//不良地形ボタンオフ状態を設定
					setBtnColor(GroundNameBtn, Color.gray);
				}
			}
			
			//レア度クラス分け
			GameObject originalRarityBtn = (GameObject)Resources.Load("PartyCommon/Prefabs/RarityFilterButton");
			GameObject originalRarityFile = (GameObject)Resources.Load("PartyCommon/Prefabs/FilterRarity");
			GameObject rarityBtns = popup.transform.FindChild("RarityButtons").gameObject;
			Sprite sprRarTxt = ResourceManager.loadSprite("party/filter/popup_button_text_Rarity.png");
			int rarityIndex = 0;

			if(null != sprRarTxt){
				for(int cnt = 0; MasterData.mstCharacterRarity.Count > cnt; cnt++){
					//レア度ボタンを配置
					GameObject addRarity = NGUITools.AddChild(rarityBtns, originalRarityBtn);
					// The button at position cnt toggles bit cnt + 21 of filterStateMain, so the
					// first one uses bit 21.
					addRarity.name = (cnt + 1 + 20).ToString();
					addRarity.GetComponent<FilterPanelBtn>().filterType = FilterPanelBtn.FilterType.MAIN;
					// Button cnt shows cnt + 1 images over a width of min(120, 40 * cnt), centred
					// on zero. Example: cnt 2 gives origin -40 and step 40, so images at -40, 0
					// and 40; cnt 5 caps the width at 120 with step 24, from -60 to 60; cnt 0 puts
					// one image at 0, and Math.Max avoids dividing by zero.
					int originX = -Math.Min(120, cnt * 40) / 2;
					int intervalX = Math.Min(120, cnt * 40) / Math.Max(1, cnt);
					for(int rarityIndex2 = 0; cnt >= rarityIndex2; rarityIndex2++){
						GameObject image = NGUITools.AddChild(addRarity, originalRarityFile);
						// One UIButton is added per image, each with that image as its tween
						// target.
						UIButton button = addRarity.AddComponent<UIButton>();
						button.tweenTarget = image;
						image.transform.localPosition = new Vector3((int)(originX + intervalX * rarityIndex2),0,0);
						image.GetComponent<UIWidget>().depth = (4 + rarityIndex2);
					}
					addRarity.transform.localPosition = new Vector3((int)(ADD_BUTTON_POS_X + ADD_BUTTON_SPACE_X * (rarityIndex % ADD_BUTTON_NUM_X)),
																	(int)(ADD_BUTTON_POS_Y + ADD_BUTTON_SPACE_Y * (rarityIndex / ADD_BUTTON_NUM_X)),
																	0);
					addRarity.SetActive(true);
					rarityIndex++;
				}
			}
			
			// rarityIndex stays 0 when the text sprite is missing or there are no rarity rows,
			// which hides the tab.
			if(0 == rarityIndex){
				//レア度ボタンを削除
				popup.transform.FindChild("Buttons/Rarity").gameObject.SetActive(false);
			}else{
				GameObject RarityNameBtn = popup.transform.FindChild("Buttons/Rarity").gameObject;
				//レア度ボタン状態設定
				RarityNameBtn.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = sprRarTxt;
				
			    //レア度初期状態を設定
				if( (PartySceneManager.filterStateMain | (int.MaxValue & (~(((1 << 8) - 1) << 20)))) == int.MaxValue ){
					setBtnColor(RarityNameBtn, Color.white);
				}else{
					//レア度ボタンオフ状態を設定
					setBtnColor(RarityNameBtn, Color.gray);
				}
			}
		}
	}
	
	private void OnDragOut() {
		_isDragOut = true;
	}
	
	
	/// <summary>
	/// Tints the object's sprite, every child sprite and the normal and hover colors of each
	/// UIButton on it, so the buttons' own state colors match the tint.
	/// </summary>
	private void setBtnColor(GameObject button, Color color){
		//(オン)白:(オフ)灰色
		button.GetComponent<UI2DSprite>().color = color;
		UI2DSprite[] btnSprites =  button.GetComponentsInChildren<UI2DSprite>();
		foreach(UI2DSprite sprite in btnSprites) {
			sprite.color = color;
		}
		
		//ボタンの通常時と押下時のカラー変更
		UIButton[] btns =  button.GetComponents<UIButton>();
		foreach(UIButton btn in btns) {
			btn.hover = color;
			btn.defaultColor = color;
		}
	}	
}
