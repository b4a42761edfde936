/*
 * Shows a paged carousel of character cards in a popup, filling each card's rarity stars, name and
 * text labels and sprite from the parallel arrays on the DrawData component at the current page
 * index, then marking the matching page link. Start fills the card already in the scene.
 * pageUpdate moves the index forward or back, wrapping between 0 and _PageMax, clones a fresh card
 * from the Update prefab off-screen, fills it, and slides it in while the old card slides out over
 * one second. The arrow and background colliders stay disabled during the slide. iTween calls
 * moveComplete when the clone arrives, which re-enables them, destroys the old card and makes the
 * clone the shown one.
 */
using UnityEngine;

public class DrawControl : MonoBehaviour {

 
	/// <summary>
	/// Index used to read every DrawData array, so it must stay between 0 and _PageMax.
	/// </summary>
	int _PageIndex;
	
	DrawData data;
	/// <summary>
	/// Last valid page index; each DrawData array has ten entries, so pages 0 through 9 can be
	/// shown.
	/// </summary>
	int _PageMax = 9;
	/// <summary>
	/// Card currently on screen; only moveComplete replaces it with the slid-in clone.
	/// </summary>
	GameObject _showData;
	GameObject _popupRoot;
	
	void Start() {
        data = GetComponent<DrawData>();
		_showData = GameObject.Find("UI Root/TransferWindow/Popup/Update");
		_popupRoot = GameObject.Find("UI Root/TransferWindow/Popup");
	    // _PageIndex starts at 0, so the scene's own card shows the first page.
	    drawUpdate(_showData);
	}
	void Update() {
	}
	
	public void drawUpdate(GameObject obj) {
		RaretyUpdate(obj);
		charaTextUpdate(obj);
		charaImageUodate(obj);
		pageLinkUpdate();
	}

	/// <summary>
	/// Example: with _PageIndex at 9 and isNext true, the index wraps to 0, the clone starts at x
	/// -1136 and slides to 0, and the old card slides to x 1136; going back from 0 wraps to 9 and
	/// both directions flip.
	/// </summary>
	public void pageUpdate(bool isNext) {
		GameObject copyObj = null;
		float endKey = 0;
		if (isNext)
		{
			if (_PageIndex < _PageMax)
			{
				_PageIndex++;
				copyObj = NGUITools.AddChild(_popupRoot, Resources.Load<GameObject>("UpdateScene/Prefab/Update"));
				copyObj.transform.localPosition = new Vector2(-1136, -26);
				endKey = 1136;
			}else
			{
				_PageIndex = 0;
				copyObj = NGUITools.AddChild(_popupRoot, Resources.Load<GameObject>("UpdateScene/Prefab/Update"));
				copyObj.transform.localPosition = new Vector2(-1136, -26);
				endKey = 1136;
			}
		}else
		{
			if (_PageIndex > 0)
			{
				_PageIndex--;
				copyObj = NGUITools.AddChild(_popupRoot, Resources.Load<GameObject>("UpdateScene/Prefab/Update"));
				copyObj.transform.localPosition = new Vector2(1136, -26);
				endKey = -1136;
			}else
			{
				_PageIndex = _PageMax;
				copyObj = NGUITools.AddChild(_popupRoot, Resources.Load<GameObject>("UpdateScene/Prefab/Update"));
				copyObj.transform.localPosition = new Vector2(1136, -26);
				endKey = -1136;
			}
		}
		// Input is blocked until moveComplete, because _showData only changes there and a second
		// slide started earlier would move the old card again.
		_popupRoot.transform.FindChild("slide_arrow/slide_arrow1").GetComponent<BoxCollider>().enabled = false;
		_popupRoot.transform.FindChild("slide_arrow/slide_arrow2").GetComponent<BoxCollider>().enabled = false;
		_popupRoot.transform.FindChild("dl_bg/dl_bg").GetComponent<BoxCollider>().enabled = false;
		
		// The clone is filled after the index change, so it shows the new page.
		drawUpdate(copyObj);
		// Only the clone's tween has a callback; it passes the clone to moveComplete on this
		// object once it reaches local x 0.
		iTween.MoveTo(copyObj, iTween.Hash("x", 0, "time", 1f, "islocal", true, "oncomplete", "moveComplete", "oncompleteparams", copyObj, "oncompletetarget", this.gameObject));
		iTween.MoveTo(_showData, iTween.Hash("x", endKey, "time", 1f, "islocal", true));
	}
	
	void moveComplete(GameObject copyObj) {
		_popupRoot.transform.FindChild("slide_arrow/slide_arrow1").GetComponent<BoxCollider>().enabled = true;
		_popupRoot.transform.FindChild("slide_arrow/slide_arrow2").GetComponent<BoxCollider>().enabled = true;
		_popupRoot.transform.FindChild("dl_bg/dl_bg").GetComponent<BoxCollider>().enabled = true;
		Destroy(_showData);
		_showData = copyObj;
		_showData.name = "Update";
	}

	/// <summary>
	/// Rarity 1 to 5 moves the star group 40 left and 5 down per extra star, so rarity 3 puts it at
	/// (80, 225); other values leave it in place. Children are named with their star number and
	/// shown only when that number is at most the rarity, so rarity 3 shows "1" to "3". Child names
	/// must parse as int, or int.Parse throws.
	/// </summary>
	void RaretyUpdate(GameObject obj) {
		GameObject raretyObj = obj.transform.FindChild("Rarety").gameObject;
		int rarety = (int)data._RareList[_PageIndex];
			switch (rarety)
			{
			case 1:
				raretyObj.transform.localPosition = new Vector2(160, 235);
				break;
			case 2:
				raretyObj.transform.localPosition = new Vector2(120, 230);
				break;
			case 3:
				raretyObj.transform.localPosition = new Vector2(80, 225);
				break;
			case 4:
				raretyObj.transform.localPosition = new Vector2(40, 220);
				break;
			case 5:
				raretyObj.transform.localPosition = new Vector2(0, 215);
				break;
			default:
				break;
			}
		for (int i = 0; i < raretyObj.transform.childCount; i++) {
			if (int.Parse(raretyObj.transform.GetChild(i).name) > rarety) {
				raretyObj.transform.GetChild(i).gameObject.SetActive(false);	
			}else {
				raretyObj.transform.GetChild(i).gameObject.SetActive(true);	
			}
		}
	}

	void charaTextUpdate(GameObject obj) {
		GameObject textObj = obj.transform.FindChild("Ballon").gameObject;
		DrawData data = GetComponent<DrawData>();
		textObj.transform.FindChild("Name").GetComponent<UILabel>().text = data._NameList[_PageIndex];
		textObj.transform.FindChild("Text").GetComponent<UILabel>().text = data._InfoList[_PageIndex];
	}
	
	void charaImageUodate(GameObject obj) {
		GameObject charaObj = obj.transform.FindChild("NaviImage").gameObject;
		charaObj.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(data._ResourcesList[_PageIndex]);
	}
	
	/// <summary>
	/// Each PageLinkParent child is named with a page index; only the one equal to _PageIndex gets
	/// its PageNum child shown.
	/// </summary>
	void pageLinkUpdate() {
		GameObject _linkRoot = GameObject.Find("UI Root/TransferWindow/Popup/PageLinkParent");
		for (int i = 0; i < _linkRoot.transform.childCount; i++) {
			if (int.Parse(_linkRoot.transform.GetChild(i).name) == _PageIndex) {
				_linkRoot.transform.GetChild(i).FindChild("PageNum").gameObject.SetActive(true);	
			} else {
				_linkRoot.transform.GetChild(i).FindChild("PageNum").gameObject.SetActive(false);	
			}
		}
	}
}
