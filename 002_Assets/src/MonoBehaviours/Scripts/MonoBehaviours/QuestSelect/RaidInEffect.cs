/*
 * Plays the raid appearance effect. raidInEffectStart marks the state as playing, fills in and
 * shows the boss info, and loads a siren Spine object whose animation end calls resetObject.
 * resetObject releases that object, hides the info and sets the state back to none.
 * m_raidEffectState therefore stays PLAY from the start until the reset.
 */
using System;
using UnityEngine;

/// <summary>
/// エリアマップのレイド出現演出（UI Root/Raid）
/// キャラクターの位置でサイレンを鳴らし、ボスの名前とレベルを表示する
/// </summary>
public class RaidInEffect : MonoBehaviour {

	public enum RAID_IN_EFFECT_STATE
	{
		RAID_EFFECT_STATE_NON,		// 演出なし
		RAID_EFFECT_STATE_PLAY,		// 演出中
	}

	public RAID_IN_EFFECT_STATE m_raidEffectState = RAID_IN_EFFECT_STATE.RAID_EFFECT_STATE_NON;

	private GameObject _effect;

	public void raidInEffectStart(int bossMstEnemyId, string bossName, int bossLv, int resourceId, float x, float y, int raidType)
	{
		m_raidEffectState = RAID_IN_EFFECT_STATE.RAID_EFFECT_STATE_PLAY;
		SoundSwitchManager.playSE(SoundManager.SE.RAID_POP);

		// ボスの情報
		GameObject info = transform.FindChild("Info").gameObject;
		info.transform.FindChild("Name").GetComponent<UILabel>().text = bossName + " Lv." + bossLv;
		info.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ENEMY, resourceId, true);
		info.SetActive(true);

		// サイレン（レアレイドは専用）
		Action<GameObject> loadEndCallback = (effect) => {
			_effect = effect;
			_effect.transform.parent = transform;
			_effect.transform.localPosition = new Vector3(x, y, -1f);
			_effect.transform.localScale = new Vector3(1f, 1f, 1f);
			SkeletonAnimation anim = _effect.GetComponent<SkeletonAnimation>();
			// Turning off looping lets the animation finish, so its Complete event can end the
			// effect.
			anim.loop = false;
			anim.AnimationName = "animation";
			anim.state.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) => {
				resetObject();
			};
		};
		// raidType 0 loads the normal siren, and any other value loads the rare one.
		ResourceManager.loadSpine(this, 0 == raidType ? ResourceManager.FileTypeSpine.RAID_IN_EFFECT : ResourceManager.FileTypeSpine.RAID_IN_EFFECT_RARE, 0, loadEndCallback);
	}

	// 演出を終わらせる
	public void resetObject()
	{
		// The null check covers a reset before the Spine object has loaded, or a second reset.
		if (null != _effect) {
			ResourceManager.spineObjectRelease(_effect);
			_effect = null;
		}
		transform.FindChild("Info").gameObject.SetActive(false);
		m_raidEffectState = RAID_IN_EFFECT_STATE.RAID_EFFECT_STATE_NON;
	}
}
