/*
 * Opens the friend profile popup for the supporter whose user id is the name of this button's
 * grandparent object. On release it looks the id up first in UserData.SupporterList and then in
 * UserData.SupporterNoraList, and copies the first match into a FriendParams for setPopup.
 * setPopup shows the FriendWindow and its friendship section, then calls setParam to fill the
 * name, level, stats, comment, leader portrait and up to five party icons. Nothing happens before
 * the tutorial has ended or when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupporterPopupOpenButton : MonoBehaviour
{
    private int _userId;
    private bool _isDragOut = false;

    private int _onPressCounter = 0;

    void Start ()
	{
        // Starting as dragged out means a release with no press-down seen first does nothing.
        _isDragOut = true;
        // The grandparent's name must be a plain integer; int.Parse throws otherwise.
        _userId = int.Parse(transform.parent.parent.gameObject.name); 
    }
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        // This gate ignores any OnPress within GameSettings.TAP_COUNT frames of the last accepted
        // one, and Update counts it down once per frame.
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else if (!_isDragOut)
        {
            _isDragOut = true;
            // The press is used up even when the tutorial is unfinished, so a tap then shows
            // nothing and plays no sound.
            if (UserData.trnUserBasic.tutorialProgress != TutorialData.TutorialEnd) { return; }
            foreach (var data in UserData.SupporterList)
            {
                TrnFriendList supporter = data.Value;
                if (_userId != supporter.userId) { continue; }

                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                FriendParams param = new FriendParams();
                param.userId = supporter.userId;
                param.name = supporter.name;
                param.comment = supporter.comment;
                param.level = supporter.level;
                param.characterMstId = supporter.characterMstId;
                param.friendshipPoint = supporter.friendshipPoint;
                param.lastLoginTimestamp = supporter.lastLoginTimestamp;
                param.hpAll = supporter.hpAll;
                param.attackAll = supporter.attackAll;
                param.hpAllCorrection = supporter.hpAllCorrection;
                param.attackAllCorrection = supporter.attackAllCorrection;

                setPopup(param);
                return;
            }
            foreach (var data in UserData.SupporterNoraList)
            {
                TrnFriendNotice supporter = data.Value;
                if (_userId != supporter.userId) { continue; }

                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                FriendParams param = new FriendParams();
                param.userId = supporter.userId;
                param.name = supporter.name;
                param.comment = supporter.comment;
                param.level = supporter.level;
                param.characterMstId = supporter.characterMstId;
                // Entries from this list carry no friendship point or stat corrections here, so
                // the popup shows 0 friendship and the stats as they are.
                param.friendshipPoint = 0;
                param.lastLoginTimestamp = supporter.lastLoginTimestamp;
                param.hpAll = supporter.hpAll;
                param.attackAll = supporter.attackAll;
                param.hpAllCorrection = 0;
                param.attackAllCorrection = 0;

                setPopup(param);
                return;
            }
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }

    /// <summary>
    /// FriendWindow is reached through Transform.FindChild from its parent, because GameObject.Find
    /// only returns active objects; the window is activated before its children are filled.
    /// </summary>
    private void setPopup(FriendParams param)
    {
        GameObject popup = GameObject.Find("UI Root/Popup/Main").transform.FindChild("FriendWindow").gameObject;
        popup.SetActive(true);
        popup.transform.FindChild("FriendKizuna").gameObject.SetActive(true);
        popup.transform.FindChild("FriendKizuna/Num/Label").GetComponent<UILabel>().text = param.friendshipPoint.ToString();
        // Stats passed on are totals with the corrections added, e.g. hpAll 1000 and
        // hpAllCorrection 200 give 1200; the corrections are also passed alone.
        popup.transform.FindChild("FriendKizuna").GetComponent<FriendKizunaControl>().setParam(param.hpAll + param.hpAllCorrection, param.attackAll + param.attackAllCorrection, param.hpAllCorrection, param.attackAllCorrection);
        setParam(param.characterMstId, param.name, param.level, param.hpAll + param.hpAllCorrection, param.attackAll + param.attackAllCorrection, param.comment);
    }
    
    private void setParam(string characterMstIds, string name, int level, int hpAll, int attackAll, string comment)
    {
        GameObject popup = GameObject.Find("UI Root/Popup/Main").transform.FindChild("FriendWindow").gameObject;

        // Ids are read left to right and reading stops at the first empty field: "12,34," gives
        // [12, 34], while "12,,34" gives only [12].
        string[] mstIds = characterMstIds.Split(','); int mstIdLength = mstIds.Length;
        List<int> mstIdList = new List<int>();
        for (int icon = 0; icon < mstIdLength; icon++)
        {
            if (string.Empty == mstIds[icon]) { break; }
            mstIdList.Add(int.Parse(mstIds[icon]));
        }

        popup.transform.FindChild("FriendTitle/Label").GetComponent<UILabel>().text = name;
        popup.transform.FindChild("FriendLevel/Num/Label").GetComponent<UILabel>().text = level.ToString();
        // The list must hold at least one id, as the leader name here and the portrait at the end
        // both read the first entry.
        popup.transform.FindChild("LeaderCharacter/Label").GetComponent<UILabel>().text = MasterData.mstCharacter[mstIdList[0]].Name;
        popup.transform.FindChild("FriendStatus/Hp/Label").GetComponent<UILabel>().text = hpAll.ToString();
        popup.transform.FindChild("FriendStatus/Atk/Label").GetComponent<UILabel>().text = attackAll.ToString();
        popup.transform.FindChild("FriendText/Text").GetComponent<UILabel>().text = comment;

        int icon2 = 0;
        // Slots are filled from Icon1 upwards, one per id; icon2 keeps its value after this loop
        // so the next loop clears only the slots left over.
        for (icon2 = 0; icon2 < mstIdList.Count; icon2++)
        {
            UI2DSprite icon = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString()).GetComponent<UI2DSprite>();
            UI2DSprite circleBase = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Base").GetComponent<UI2DSprite>();
            UI2DSprite circleFrame = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Frame").GetComponent<UI2DSprite>();
            UI2DSprite circleRare = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Rare").GetComponent<UI2DSprite>();

            int attr = MasterData.mstCharacter[mstIdList[icon2]].Attribute;
            int rarity = MasterData.mstCharacter[mstIdList[icon2]].Rarity;
            int eventLimit = MasterData.mstCharacter[mstIdList[icon2]].EventLimitBreakFlag;

            icon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstIdList[icon2], true);
            // Base and frame are picked by attribute and rarity, the rare mark by the event
            // limit-break flag and rarity.
            circleBase.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attr, rarity, true);
            circleFrame.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attr, rarity, true);
            circleRare.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimit, rarity, true);
        }
        // With three ids, Icon1 to Icon3 get sprites above and Icon4 and Icon5 are set to no
        // sprite here, so icons from a friend shown earlier do not linger.
        for (; icon2 < 5; icon2++)
        {
            UI2DSprite icon = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString()).GetComponent<UI2DSprite>();
            UI2DSprite circleBase = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Base").GetComponent<UI2DSprite>();
            UI2DSprite circleFrame = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Frame").GetComponent<UI2DSprite>();
            UI2DSprite circleRare = popup.transform.Find("FriendParty/Icon" + (icon2 + 1).ToString() + "/Rare").GetComponent<UI2DSprite>();
            icon.sprite2D = null;
            circleBase.sprite2D = null;
            circleFrame.sprite2D = null;
            circleRare.sprite2D = null;
        }

        UI2DSprite leaderCircle = popup.transform.Find("LeaderCharacter").GetComponent<UI2DSprite>();
        leaderCircle.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstIdList[0], true);
    }
}
