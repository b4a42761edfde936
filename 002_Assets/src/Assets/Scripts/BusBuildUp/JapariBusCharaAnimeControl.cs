/*
 * Loads the first character of the active deck, wearing its equipped costume, as an animated unit
 * under this object, and plays a walk across the screen on request. Loading finishes in a
 * callback, which leaves the unit hidden. startAnimation shows the unit and moves the
 * CharacterAnimeControl object, and endAnimation puts that object back at its start point.
 */
using UnityEngine;
using System;

/// <summary>
/// JapariBusCharaAnimeControlクラス.
/// </summary>
public class JapariBusCharaAnimeControl : MonoBehaviour
{
  GameObject charaUnit;  // バトル用キャラユニット.

	/// <summary>
	/// Start this instance.
  /// </summary>
  void Start()
  {
    // 選択中のチーム.
    GameObject anime = GameObject.Find("CharacterAnimeControl");
    int deckId = UserData.trnUserBasic.activeDeckNo;
    // The deck stores character ids as a comma-separated string; only the first id is used.
    string[] idList = (UserData.trnUserDeck[deckId].characterIdList).Split(',');
    int charId = int.Parse(idList[0]);
    int charMstId = UserData.trnUserCharacter[charId].mstId;
    int clothMstId = UserData.trnUserCharacter[charId].equipCostumeId;
    int clothId = 0;
    int color = 0;
    //装着しているコスチュームがあれば取得.
    if (clothMstId != 0)
    {
      // A costume id of 0 means no costume is equipped, so cloth and color stay 0.
      clothId = UserData.trnUserCostume[clothMstId].mstId;
      color = UserData.trnUserCostume[clothMstId].color;
    }

    Action<GameObject> load = unitObject =>
    {
      if (null != unitObject)
      {
        charaUnit = unitObject;
        unitObject.transform.parent = this.gameObject.transform;
        unitObject.name = "CharaAnime";
        // The negative x scale mirrors the unit horizontally.
        unitObject.transform.localScale = new Vector3(-0.003f, 0.003f, 1f);
        unitObject.transform.localPosition = new Vector3(0, 0, -1.0f);
        unitObject.layer = 10;
        SkeletonAnimation charaAnimetion = unitObject.GetComponent<SkeletonAnimation>();
        charaAnimetion.AnimationName = "advance";
        charaAnimetion.loop = true;
        unitObject.gameObject.SetActive(false);
      }
    };
    ResourceManager.loadCharacterUnit(this, charMstId, clothId, color, load);
  }
  /// <summary>
  /// Needs the load callback to have run with a unit, because charaUnit is only set there.
  /// </summary>
  public void startAnimation()
  {
    charaUnit.SetActive(true);
    SkeletonAnimation charaAnimetion = charaUnit.GetComponent<SkeletonAnimation>();
    charaAnimetion.Reset();
    charaAnimetion.AnimationName = "advance";
    charaAnimetion.loop = true;
    GameObject anime = GameObject.Find("CharacterAnimeControl");

    // Moves the object linearly to local x -2.6 over 3.7 seconds.
    iTween.MoveTo(anime, iTween.Hash("x", -2.6, "time", 3.7f,
        "islocal", true,
        "easetype", iTween.EaseType.linear));
  }
  public void endAnimation()
  {
    GameObject anime = GameObject.Find("CharacterAnimeControl");
    anime.transform.localPosition = new Vector3(1.3f, -0.7f, 0.0625f);
  }
}
