/*
 * Drives one quest button in the quest select popup. It lays out the title, cleared-difficulty
 * markers, reward and symbol icons for a map quest, a character story quest or a training quest
 * stage, and slides the button in from the right. On a tap it writes AreaMapPopupControl's static
 * selection and then opens the shared popup. init or initTraningQuest must run first: they store
 * the quest id, character id, rest position and slide time, and read the map and area from
 * QuestSelectControl's static selection, which OnPress, getSelectQuest and drawCampaign also read.
 * Update advances the slide and the tap debounce each frame, while OnPress and OnDragOut together
 * turn a press followed by a release without dragging away into a single selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestSelectButton : MonoBehaviour {
	/// <summary>
	/// Reward type codes compared with MstQuest.RewardType in initTraningQuest; any other code, 5
	/// included, reaches the default branch and hides the reward icon.
	/// </summary>
	private const int ITEM_TYPE_CHARACTER = 1;
	private const int ITEM_TYPE_COIN = 2;
	private const int ITEM_TYPE_ITEM = 3;
	private const int ITEM_TYPE_ACCESSORY = 4;
	private const int ITEM_TYPE_COSTUME = 6;

	/// <summary>
	/// Key into the quest table for the selected map and area, or, when _charaId is non-zero, into
	/// that character's story quest table.
	/// </summary>
	private int _questId;
	/// <summary>
	/// Zero for a map or training quest; otherwise the character whose story quests this button
	/// shows.
	/// </summary>
	private int _charaId;
	/// <summary>
	/// Set when the pointer drags off the button or after a release has been handled, so only the
	/// first clean release after a press acts.
	/// </summary>
	private bool _isDragOut;
	/// <summary>
	/// Rest position; the slide offset from updatePositon is added to its x.
	/// </summary>
	private Vector2 _postion;
	/// <summary>
	/// Seconds of slide remaining; Update counts it down to zero.
	/// </summary>
	private float _moveTime;
	/// <summary>
	/// When true, OnPress never selects the quest; a locked button that is not also _isClear may
	/// show a dialog instead.
	/// </summary>
	private bool _isLock;
	private bool _isClear;
	/// <summary>
	/// Frames left during which OnPress events are ignored, reloaded from GameSettings.TAP_COUNT on
	/// each handled event.
	/// </summary>
	private int _onPressCounter;

	void Start () {
		_isDragOut = false;
	}
	
	void Update () {
		if(0.0f < _moveTime) {
			// The slide sound plays once, on the frame where the remaining time crosses 0.2
			// downward: with 0.21 left and a 0.016 delta, 0.21 >= 0.2 and 0.194 < 0.2. Buttons
			// placed at y -600 or below slide silently.
			if(0.2f <= _moveTime && 0.2f > _moveTime - Time.deltaTime && -600.0f < _postion.y) {
				SoundSwitchManager.playSE(SoundManager.SE.SLIDE);
			}
			_moveTime -= Time.deltaTime;
			updatePositon();
		}
		// The count drops by one per frame, so the OnPress debounce lasts TAP_COUNT frames rather
		// than a fixed time.
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// Sets up a map quest button, or hands off to setCharaQuest when charaId is non-zero, which
	/// skips the difficulty, symbol and campaign setup below. story_quest_obj and map_que_icon_obj
	/// are preloaded sprite sets searched by name through LoadIcon. For map quests, mstQuest must
	/// hold the selected map, area and setId.
	/// </summary>
	public void init(int setId, int charaId, Vector2 postion, Sprite[] story_quest_obj, Sprite[] map_que_icon_obj, float moveTime = 0.0f) {
		_isLock = false;
		_questId = setId;
		_charaId = charaId;
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		_postion = postion;
		_moveTime = moveTime;
		updatePositon();
		if(_charaId != 0) {
			setCharaQuest();
			return;
		}

		transform.FindChild("Title/Label").GetComponent<UILabel>().text = getSelectQuest().Name;

		string[] difficulty = getClearDifficultyList(mapId, areaId, _questId);

		float yparam = 3.0f;

		// Turns on all three progress slots, item1 to item3, before any difficulty marker is
		// drawn.
		for (int clearIndex = 1; 4 > clearIndex; clearIndex++) {
			var clear = transform.FindChild("Clear/item/item" + clearIndex);
			clear.gameObject.SetActive(true);
			
		}
		// First pass gives each of Clear1 to Clear3 its uncleared base sprite and nudges it: 3 up,
		// 3 down, and 3.5 up from its position before init.
		for (int clearIndex = 1; 4 > clearIndex; clearIndex++) {
			var clear = transform.FindChild("Clear/Clear" + clearIndex);
			switch(clearIndex) {
			case 1:
				clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_N_base");
				clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y+yparam, 0);
				break;
			case 2:
				clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_H_base");
				clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y-yparam, 0);
				break;
			case 3:
				clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_VH_base");
				clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y+yparam+0.5f, 0);
				break;
			}
			clear.GetComponent<UI2DSprite>().MakePixelPerfect();
		}
		// Second pass swaps in the cleared icon for each difficulty from getClearDifficultyList
		// and applies the same nudge again, so the offsets add up: a cleared Normal marker ends 6
		// units above where it began, and a cleared Very Hard one ends 7 above. Values other than
		// 1 to 3 change no sprite.
		for (int i = 0; difficulty.Length > i; i++) {
			int val = int.Parse(difficulty[i]);
			var clear = transform.FindChild("Clear/Clear" + val);
			if(null != clear) {
				switch(val) {
				case 1:
					clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_N_icon");
					clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y+yparam, 0);
					break;
				case 2:
					clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_H_icon");
					clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y-yparam, 0);
					break;
				case 3:
					clear.GetComponent<UI2DSprite>().sprite2D = LoadIcon(story_quest_obj, "story_quest_VH_icon");
					clear.localPosition = new Vector3(clear.localPosition.x, clear.localPosition.y+yparam+0.5f, 0);
					break;
				}
				clear.GetComponent<UI2DSprite>().MakePixelPerfect();
			}
		}
		// Quests with a trigger content hide the whole clear marker group; OnPress also sends them
		// straight to supporter or party selection.
		if (0 < MasterData.mstQuest[mapId][areaId][_questId].trigerContentId) {
			transform.FindChild("Clear").gameObject.SetActive(false);
		}
		// A quest with no cleared difficulty at all is marked as new.
		if (difficulty.Length == 0) {
			transform.FindChild("New").gameObject.SetActive(true);
		}

		if(getSelectQuest().VeryHardFlg == 0) {
			var vh = transform.FindChild("Clear/Clear3");
			if(null != vh) {
				vh.gameObject.SetActive(false);
			}
		}

		// Map quests show no reward icon.
		transform.FindChild("Item").gameObject.SetActive(false);

		#region symbol
		// The symbol changes only when the quest links to a symbol present for this map and area.
		// Type 1 always loads map icon 1, and types 2 and 4 load the map icon by IconId. Type 3
		// picks the sprite named from IconId out of map_que_icon_obj and forces a 102 by 144 size.
		// Any other type leaves the prefab icon as it is. Each handled type clears the Icon's own
		// sprite so that only Base shows.
		int symbolId = MasterData.mstQuest[mapId][areaId][_questId].LinkSymbolId;
		if(0 != symbolId && MasterData.mstQuestSymbol.ContainsKey(mapId) && MasterData.mstQuestSymbol[mapId].ContainsKey(areaId) && MasterData.mstQuestSymbol[mapId][areaId].ContainsKey(symbolId)) {
			var icon = transform.FindChild("Icon");
			var base_spr = icon.FindChild("Base");
			switch(MasterData.mstQuestSymbol[mapId][areaId][symbolId].Type) {
			case 1:
				base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, 1);
				icon.GetComponent<UI2DSprite>().sprite2D = null;
				break;
			case 2:
				base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId);
				icon.GetComponent<UI2DSprite>().sprite2D = null;
				break;
			case 3: {
				string fileName = "map_que_icon" + MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId.ToString();
				base_spr.GetComponent<UI2DSprite>().sprite2D = LoadIcon(map_que_icon_obj, fileName);
				base_spr.GetComponent<UI2DSprite>().width = 102;
				base_spr.GetComponent<UI2DSprite>().height = 144;
				icon.GetComponent<UI2DSprite>().sprite2D = null;
				break;
			}
			case 4:
				base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId);
				icon.GetComponent<UI2DSprite>().sprite2D = null;
				break;
			}
		}
		#endregion

		// Only map quests get campaign badges; the character path returned earlier, and
		// initTraningQuest never calls this.
		drawCampaign();
	}

	private void updatePositon() {
		_moveTime = Mathf.Max(0.0f, _moveTime);
		// The offset grows with the square of the remaining time and is capped at 640: 0.1 s left
		// gives 70, 0.3 s gives 630, and about 0.303 s or more gives 640. The clamp to zero above
		// makes the final frame land exactly at rest, instead of squaring a small negative
		// leftover into a positive offset.
		float val = Mathf.Max(0.0f, Mathf.Min(640.0f, _moveTime*_moveTime*7000.0f));
		gameObject.transform.localPosition = new Vector3(_postion.x+val, _postion.y, 0);
	}

	/// <summary>
	/// Runs for both press (isDown true) and release (false). Each handled event reloads the
	/// debounce counter, so a release arriving within TAP_COUNT frames of its press is dropped and
	/// that tap selects nothing.
	/// </summary>
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		// Locked buttons never select. If the button is not also cleared, a clean release shows a
		// dialog built from the character's name, but only when mstCharacter has _charaId.
		if(_isLock) {
			if(!_isClear) {
				if(isDown) {
					_isDragOut = false;
				}
				else if(!_isDragOut) {
					_isDragOut = true;
					if(MasterData.mstCharacter.ContainsKey(_charaId)) {
						string msg = MasterData.mstCharacter[_charaId].Name;
						msg += "を\n獲得すると挑戦可能です";
						CommonDialog.OpenFromText(msg, "OK", null);
					}
				}
			}
			return;
		}

		if(isDown) {
			_isDragOut = false;
		}
		else if(!_isDragOut) {
			_isDragOut = true;

			// The static selection is written before the popup is activated so AreaMapPopupControl
			// reads this quest; the raid id is reset to 0 and the raid popup flag is cleared.
			AreaMapPopupControl.selectQuestId = _questId;
			AreaMapPopupControl.selectCharaId = _charaId;
			AreaMapPopupControl.selectRaidId = 0;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			var popup = GameObject.Find("UI Root/Popup").gameObject;

			popup.SetActive(true);
			var popUpScript = popup.GetComponent<AreaMapPopupControl>();
			AreaMapPopupControl.m_isRaidPopUp = false;
			// Plain map quests (no character, not EX, LevelUpDifficulty 0) open the regular quest
			// popup. Those with a trigger content instead use the alternate popup frame and skip
			// straight to supporter or party selection at Normal.
			if (_charaId == 0 && MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId].Type != (int)QuestType.EX && MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId].LevelUpDifficulty == 0) {
				if(0 < MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId].trigerContentId) {
					popup.transform.FindChild("Main/Base/Popup").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/popup/popup_obj_2");
					AreaMapPopupControl.selectDifficulty = Difficulty.Normal;
					if(popUpScript.isSupporter()) {
						popUpScript.setQuestInfo();
						popUpScript.showFriendSelect();
					}
					else {
						AreaMapPopupControl.selectSupporterId = 0;
						popUpScript.showPartySelect();
					}
				} else {
					popUpScript.showPopup(_questId);
				}
			}
			else {
				// Character story, EX and level-up quests skip the difficulty popup. The
				// difficulty is LevelUpDifficulty for map quests and Normal for character quests.
				// Selection then goes to supporters when isSupporter is true, otherwise to the
				// party with supporter id 0.
				popup.transform.FindChild("Main/Base/Popup").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/popup/popup_obj_2");
				if(_charaId == 0) {
					AreaMapPopupControl.selectDifficulty = (Difficulty)MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId].LevelUpDifficulty;
				}
				else {
					AreaMapPopupControl.selectDifficulty = Difficulty.Normal;
				}
				AreaMapPopupControl.selectQuestId = _questId;
				if(popUpScript.isSupporter()) {
					popUpScript.setQuestInfo();
					popUpScript.showFriendSelect();
				}
				else {
					AreaMapPopupControl.selectSupporterId = 0;
					popUpScript.showPartySelect();
				}

				// Character quests also push their story quest details once the selection view is
				// shown.
				if(_charaId != 0) {
					popUpScript.setCharaQuestInfo();
				}
			}
		}
	}

	/// <summary>
	/// Marks the current press as dragged away so its release does not select.
	/// </summary>
	private void OnDragOut() {
		_isDragOut = true;
	}

	private MstQuest getSelectQuest() {
		return MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId];
	}

	/// <summary>
	/// DifficultyList is comma-separated, so "1,3" gives ["1","3"]. An unrecorded quest gives an
	/// empty array, while a recorded but empty string gives one empty entry.
	/// </summary>
	private string[] getClearDifficultyList(int mapId, int areaId, int questId) {
		if(UserData.trnUserClearQuestDifficulty.ContainsKey(mapId)
		   && UserData.trnUserClearQuestDifficulty[mapId].ContainsKey(areaId)
		   && UserData.trnUserClearQuestDifficulty[mapId][areaId].ContainsKey(questId)) {
			return UserData.trnUserClearQuestDifficulty[mapId][areaId][questId].DifficultyList.Split(new char[]{','});
		}
		return new string[0];
	}

	/// <summary>
	/// Lays out a character story quest. When the character has an entry for _questId, the title is
	/// that story quest's name and New is shown; otherwise the title is the character's name and
	/// the button locks. Stages before _questId count as done: _questId 3 marks Clear1 and Clear2
	/// with the done icon and label.
	/// </summary>
	private void setCharaQuest() {
		var sprites = Resources.LoadAll<Sprite>("QuestSelectScene/Popup/story_quest_obj");
		gameObject.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("quest_chara_base"));
		
		if(MasterData.mstCharacterStoryQuest[_charaId].ContainsKey(_questId)) {
			transform.FindChild("Title/Label").GetComponent<UILabel>().text = MasterData.mstCharacterStoryQuest[_charaId][_questId].Name;
			transform.FindChild("New").gameObject.SetActive(true);
		}
		else {
			transform.FindChild("Title/Label").GetComponent<UILabel>().text = MasterData.mstCharacter[_charaId].Name;
			_isLock = true;
		}
		
		_isClear = false;
		// Arrows go on item2 to item4, between the stage markers.
		for(int i = 1; 4 > i; i++) {
			var arrow = transform.FindChild("Clear/item/item" + (i+1).ToString());
			arrow.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("quest_story_iconarrow"));
		}
		
		for(int i = 0; _questId-1 > i; i++) {
			var clear = transform.FindChild("Clear/Clear" + (i+1).ToString());
			if(null != clear) {
				clear.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("story_quest_icon"));
				clear.FindChild("Label").gameObject.SetActive(true);
			}
		}
		// Clear3 is hidden when the character has no story quest 3, and Clear4 is hidden in every
		// case.
		if(!MasterData.mstCharacterStoryQuest[_charaId].ContainsKey(3)) {
			var hard = transform.FindChild("Clear/Clear3");
			if(null != hard) {
				hard.gameObject.SetActive(false);
			}
		}
		
		var veryhard = transform.FindChild("Clear/Clear4");
		if(null != veryhard) {
			veryhard.gameObject.SetActive(false);
		}
		// A non-zero RewardItemId shows that item. _questId 0 hides the slot and dims the
		// portrait. A missing entry for a non-zero id counts as cleared and shows the clear mark,
		// which together with the lock above makes OnPress do nothing. Any other case leaves the
		// slot hidden.
		if(MasterData.mstCharacterStoryQuest[_charaId].ContainsKey(_questId) && MasterData.mstCharacterStoryQuest[_charaId][_questId].RewardItemId != 0) {
			transform.FindChild("Item/Item").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, MasterData.mstCharacterStoryQuest[_charaId][_questId].RewardItemId);
		}
		else if(0 == _questId) {
			transform.FindChild("Item").gameObject.SetActive(false);
			transform.FindChild("Icon").GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f);
		}
		else if(!MasterData.mstCharacterStoryQuest[_charaId].ContainsKey(_questId)) {
			_isClear = true;
			transform.FindChild("Item/Item").gameObject.SetActive(false);
			transform.FindChild("Item/clear").gameObject.SetActive(true);
		}
		else {
			transform.FindChild("Item/Item").gameObject.SetActive(false);
		}
		
		// The portrait is built the same way as getCharacterSprite: icon by character id, base and
		// frame by attribute and rarity, and rarity badge by EventLimitBreakFlag and rarity.
		var chara = transform.FindChild("Icon");
		UI2DSprite base_spr = chara.FindChild("Base").GetComponent<UI2DSprite>();
		UI2DSprite frame_spr = chara.FindChild("Frame").GetComponent<UI2DSprite>();
		UI2DSprite rare_spr = chara.FindChild("Rare").GetComponent<UI2DSprite>();
		int typeId = MasterData.mstCharacter[_charaId].Attribute;
		int rarelityId = MasterData.mstCharacter[_charaId].Rarity;
		int evoId = MasterData.mstCharacter[_charaId].EventLimitBreakFlag;
		chara.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, _charaId);
		base_spr.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, typeId, rarelityId);
		frame_spr.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, typeId, rarelityId);
		rare_spr.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, evoId, rarelityId);
	}

	/// <summary>
	/// Linear search by sprite name; returns null when no sprite matches, so the target UI2DSprite
	/// shows nothing.
	/// </summary>
	public static Sprite LoadIcon(Sprite[] story_quest_obj,string spriteName){
		return System.Array.Find(story_quest_obj,(Sprite sprite)=>sprite.name.Equals(spriteName));
	}

	/// <summary>
	/// Sets up one stage of a training quest chain. questNum is the number of stages shown and
	/// questPotition how many are already done. difficulty picks the background for non-EX quests,
	/// and release false greys out and locks the button.
	/// </summary>
	public void initTraningQuest(int setId, Vector2 postion, int questNum, int questPotition, int difficulty, bool release, Sprite[] map_que_icon_obj, float moveTime = 0.0f) {
		_isLock = false;

		_questId = setId;
		_charaId = 0;
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		_postion = postion;
		_moveTime = moveTime;
		updatePositon();

		var sprites = Resources.LoadAll<Sprite>("QuestSelectScene/Popup/story_quest_obj");
		gameObject.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(sprites,(Sprite sprite)=>sprite.name.Equals("quest_chara_base"));


		if (MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][_questId].Type != (int)QuestType.EX) {
			switch (difficulty) {
			case (int)Difficulty.Normal:
				this.gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("QuestSelectScene/Traning/training_quest_base01");
				break;
			case (int)Difficulty.Hard:
				this.gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("QuestSelectScene/Traning/training_quest_base02");
				break;
			case (int)Difficulty.VeryHard:
				this.gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("QuestSelectScene/Traning/training_quest_base03");
				break;
			}
		}
		
		
		_isClear = false;
		// Arrows go on item2 up to item(questNum+1): questNum 3 touches item2 to item4.
		for(int i = 1; questNum >= i; i++) {
			var arrow = transform.FindChild("Clear/item/item" + (i+1).ToString());
			arrow.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("quest_story_iconarrow"));
		}
		
		string[] difficultys = getClearDifficultyList(mapId, areaId, _questId);
		// Any non-empty recorded difficulty marks the quest cleared and all questNum stages as
		// done; the single empty entry from an empty list string does not count.
		for(int i = 0; difficultys.Length > i; i++) {
			if(0 < difficultys[i].Length) {
				_isClear = true;
				questPotition = questNum;
				break;
			}
		}
		
		for(int i = 0; questPotition > i; i++) {
			var clear = transform.FindChild("Clear/Clear" + (i+1).ToString());
			if(null != clear) {
				clear.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(sprites,(Sprite sprite)=>sprite.name.Equals("story_quest_icon"));
				clear.FindChild("Label").gameObject.SetActive(true);
			}
		}
		// Markers past questNum are hidden: questNum 2 hides Clear3 and Clear4.
		for(int i = questNum; 4 > i; i++) {
			var clear = transform.FindChild("Clear/Clear" + (i+1).ToString());
			if(null != clear) {
				clear.gameObject.SetActive(false);
			}
		}
		
		if(_isClear) {
			transform.FindChild("Item/Item").gameObject.SetActive(false);
			transform.FindChild("Item/clear").gameObject.SetActive(true);
		}
		else {
			// Uncleared quests preview the reward by RewardType. The coin type ignores
			// RewardTypeValue and always loads item sprite 5, and a character reward fills all
			// four portrait layers from getCharacterSprite.
			var icon = transform.FindChild("Item/Item").gameObject;
			icon.SetActive(true);
			int iconId = MasterData.mstQuest[mapId][areaId][_questId].RewardTypeValue;
			switch(MasterData.mstQuest[mapId][areaId][_questId].RewardType) {
			case ITEM_TYPE_CHARACTER:
				icon.transform.FindChild("Base").gameObject.SetActive(true);
				icon.transform.FindChild("Circle").gameObject.SetActive(true);
				icon.transform.FindChild("Rare").gameObject.SetActive(true);
				Sprite[] sprs = getCharacterSprite(iconId);
				icon.GetComponent<UI2DSprite>().sprite2D = sprs[0];
				icon.transform.FindChild("Base").GetComponent<UI2DSprite>().sprite2D = sprs[1];
				icon.transform.FindChild("Circle").GetComponent<UI2DSprite>().sprite2D = sprs[2];
				icon.transform.FindChild("Rare").GetComponent<UI2DSprite>().sprite2D = sprs[3];
				break;
			case ITEM_TYPE_COIN:
				icon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 5);
				break;
			case ITEM_TYPE_ITEM:
				icon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, iconId);
				break;
			case ITEM_TYPE_ACCESSORY:
				icon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, iconId);
				break;
			case ITEM_TYPE_COSTUME:
				icon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, iconId);
				break;
			default:
				icon.SetActive(false);
				break;
			}
		}

		transform.FindChild("Title/Label").GetComponent<UILabel>().text = getSelectQuest().Name;
		// Unreleased: locked, UIButtonColor removed and everything greyed. Released and never
		// cleared: shows New and stays selectable. Released with any recorded clear data: locked.
		if(!release) {
			_isLock = true;
			Destroy(gameObject.GetComponent<UIButtonColor>());
			gameObject.GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f);
			grayOutAll(this.transform);
		}
		else if(difficultys.Length == 0) {
			transform.FindChild("New").gameObject.SetActive(true);
		}
		else {
			_isLock = true;
		}

		#region symbol
		int symbolId = MasterData.mstQuest[mapId][areaId][_questId].LinkSymbolId;
		if(0 != symbolId && MasterData.mstQuestSymbol.ContainsKey(mapId) && MasterData.mstQuestSymbol[mapId].ContainsKey(areaId) && MasterData.mstQuestSymbol[mapId][areaId].ContainsKey(symbolId)) {
			var icon = transform.FindChild("Icon");
			var base_spr = icon.FindChild("Base");
			// EX quests with a linked symbol always show the tutorial navigator image instead of
			// their symbol type's icon.
			if(MasterData.mstQuest[mapId][areaId][_questId].Type == (int)QuestType.EX) {
				icon.GetComponent<UI2DSprite>().sprite2D = null;
				base_spr.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Tutorial/Img/navi_icon");
			}
			else {
				switch(MasterData.mstQuestSymbol[mapId][areaId][symbolId].Type) {
				case 1:
					base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, 1);
					icon.GetComponent<UI2DSprite>().sprite2D = null;
					break;
				case 2:
					base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId);
					icon.GetComponent<UI2DSprite>().sprite2D = null;
					break;
				case 3: {
					string fileName = "map_que_icon" + MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId.ToString();
					base_spr.GetComponent<UI2DSprite>().sprite2D = LoadIcon(map_que_icon_obj, fileName);
					base_spr.GetComponent<UI2DSprite>().width = 102;
					base_spr.GetComponent<UI2DSprite>().height = 144;
					icon.GetComponent<UI2DSprite>().sprite2D = null;
					break;
				}
				case 4:
					base_spr.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][symbolId].IconId);
					icon.GetComponent<UI2DSprite>().sprite2D = null;
					break;
				}
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Depth-first over every descendant of baseTransform but not baseTransform itself, which is
	/// why the caller tints its own sprite separately; sprites and labels get the same half grey.
	/// </summary>
	private void grayOutAll(Transform baseTransform) {
		foreach(Transform trans in baseTransform) {
			UI2DSprite spr = trans.GetComponent<UI2DSprite>();
			if(null != spr) {
				spr.color = new Color(0.5f, 0.5f, 0.5f);
			}
			UILabel label = trans.GetComponent<UILabel>();
			if(null != label) {
				label.color = new Color(0.5f, 0.5f, 0.5f);
			}
			grayOutAll(trans);
		}
	}

	/// <summary>
	/// Returns the icon, base, frame and rarity sprites in that order, matching the four slots set
	/// in initTraningQuest; id 0 yields four nulls without reading mstCharacter.
	/// </summary>
	private Sprite[] getCharacterSprite(int id) {
		Sprite[] ret = new Sprite[4];
		if(id == 0) {
			ret[0] = null;
			ret[1] = null;
			ret[2] = null;
			ret[3] = null;
		}
		else {
			int typeId = MasterData.mstCharacter[id].Attribute;
			int rarelityId = MasterData.mstCharacter[id].Rarity;
			int evoId = MasterData.mstCharacter[id].EventLimitBreakFlag;
			ret[0] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, id);
			ret[1] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, typeId, rarelityId);
			ret[2] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, typeId, rarelityId);
			ret[3] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, evoId, rarelityId);
		}
		return ret;
	}

	/// <summary>
	/// Adds campaign badges and a countdown when the quest's notice exists and the current time
	/// lies between its start and end, both bounds included. It returns early on a zero notice id,
	/// a missing notice, a time outside that window, or an empty layout script.
	/// </summary>
	public void drawCampaign() {
		int selectMapId = QuestSelectControl.selectMapId;
		int selectAreaId = QuestSelectControl.selectAreaId;
		MstQuest mst = MasterData.mstQuest[selectMapId][selectAreaId][_questId];

		if (mst.CampaignNoticeId == 0) {
			return;
		}

		if(!MasterData.mstCampaignQuestNotice.ContainsKey(mst.CampaignNoticeId)) {
			return;
		}

		MstCampaignQuestNotice mstNotice = MasterData.mstCampaignQuestNotice [mst.CampaignNoticeId];

		long nowTime = UtilData.getNowTimeStmp ();
		if (mstNotice.StartDatetime > nowTime || mstNotice.EndDatetime < nowTime) {
			return;
		}

		string txt = ResourceManager.loadSenarioScript ("map/area_map_ui/quest_panel_campaign.txt");

		if(txt.Length == 0) {
			return;
		}

		Debug.Log (txt);

		string[] lines = (string[])txt.Split ('\n');

		Vector3[] vp = new Vector3[5];
		int timer_ut_size = 24;
		Dictionary<int, Color> colorMap = new Dictionary<int, Color>();
		for (int i = 0; i < lines.Length; i++) {
			Debug.Log (lines [i]);
			string[] s = lines [i].Split (',');
			if (i < 5) {
				vp [i].x = int.Parse (s [0]);
				vp [i].y = int.Parse (s [1]);
			}
			if (i == 4) {
				timer_ut_size = int.Parse(s [2]);
			}
			if (5 <= i) {
				int num = int.Parse (s [0]);
				Color c = new Color ();
				c.a = 1.0f;
				c.r = int.Parse (s [1]) * 1.0f / 255.0f;
				c.g = int.Parse (s [2]) * 1.0f / 255.0f;
				c.b = int.Parse (s [3]) * 1.0f / 255.0f;
				colorMap [num] = c;
			}
		}

		// Badges fill slots in the order APService, RaidUp, Guerrilla, skipping absent ones. The
		// first badge placed uses DisplayImageName and later ones use their fixed marker: RaidUp
		// plus Guerrilla puts DisplayImageName at slot 0 and the guerrilla marker at slot 1.
		int posVal = 0;
		bool isCampaign = false;
		if (mstNotice._APService) {
			GameObject obj = UtilUI2DSprite.getUI2DSpriteObject(transform, ResourceManager.loadSprite("map/area_map_ui/" + mstNotice.DisplayImageName), vp[posVal]);
			UtilUI2DSprite.setUI2DSpriteDepth(obj, 2);
			obj.name = "APService";
			posVal++;
			isCampaign = true;
		}
		if (mstNotice._RaidUp) {
			//０番がアイコンなら、使えるから。
			string imgName = "raid_up_marker.png";
			if(posVal == 0) {
				imgName = mstNotice.DisplayImageName;
			}
			GameObject obj = UtilUI2DSprite.getUI2DSpriteObject(transform, ResourceManager.loadSprite("map/area_map_ui/" + imgName), vp[posVal]);
			UtilUI2DSprite.setUI2DSpriteDepth(obj, 2);
			obj.name = "RaidUp";
			posVal++;
			isCampaign = true;
		}
		if (mstNotice._Guerrilla) {
			//０番がアイコンなら、使えるから。
			string imgName = "gueerrilla_marker.png";
			if(posVal == 0) {
				imgName = mstNotice.DisplayImageName;
			}
			GameObject obj = UtilUI2DSprite.getUI2DSpriteObject(transform, ResourceManager.loadSprite("map/area_map_ui/" + imgName), vp[posVal]);
			UtilUI2DSprite.setUI2DSpriteDepth(obj, 2);
			obj.name = "Guerrilla";
			posVal++;
			isCampaign = true;
		}

		// Slots 3 and 4 always hold the banner and timer, however many badges were placed.
		posVal = 3;

		GameObject cam = transform.transform.FindChild ("Campaign").gameObject;
		GameObject tim = cam.transform.transform.FindChild ("TimeText").gameObject;
		if (isCampaign) {
			cam.SetActive (true);

			Sprite sp = ResourceManager.loadSprite("map/area_map_ui/quest_panel_campaign_image.png");
			UI2DSprite us = cam.GetComponent<UI2DSprite>();
            us.sprite2D = sp;
            // The banner takes its sprite's texture rect size, and the timer counts toward
            // EndDatetime using the script's size and colors.
            us.SetDimensions((int)sp.textureRect.width, (int)sp.textureRect.height);

			cam.transform.localPosition = vp [posVal++];
			tim.transform.localPosition = vp [posVal++];
			tim.GetComponent<QuestPanelCampaignTime> ().init (mstNotice.EndDatetime, timer_ut_size, colorMap);
		}
	}
}
