/*
 * Shows a character's Spine model on the status screen and lets the player step through seven
 * fixed animations, with a label sprite read at the same index. init resets the index to wait and
 * asks ResourceManager to load the unit. The load callback swaps out any previous model and only
 * then sets _anime, so forwardAnimation and backwardAnimation do nothing until it has run.
 * updateAnimation mirrors the model for "back", and in CharacterStatusScene it makes "damage"
 * alternate with "wait" through Spine Complete handlers.
 */
using UnityEngine;

public class CharacterStatusAnimationControl : MonoBehaviour {
	/// <summary>
	/// Index of "wait" in playList; labelSprites is read with the same index as playList.
	/// </summary>
	private const int DEFAULT_ID = 2;

	// アニメ再生用変数
	private int _playId;

	// アニメオブジェクト
	private GameObject _unitObject = null;
	private SkeletonAnimation _anime = null;
	
	[SerializeField]
	private Sprite[] labelSprites;
	[SerializeField]
	private GameObject labelObject;

	private static string[] playList = { "skillattack", "back", "wait", "advance", "down", "damage", "attack" };

	public void init(int id, int cosId, int colorId) {
		// 値を初期化
		_playId = DEFAULT_ID;

		// A model that is already loaded is moved away from its display position while the new one
		// loads; the callback releases it once the replacement arrives.
		if (_unitObject) {
			_unitObject.transform.localPosition = new Vector3(50, 1900, 100);
		}

		// ラベル
		labelObject.GetComponent<SpriteRenderer>().sprite = labelSprites[_playId];

		// アニメオブジェクトの初期化
		System.Action<GameObject> loadEndCallback = (unitObject) => {
			// A null result is ignored, so the previous model and _anime stay as they were.
			if (null != unitObject) {
				if (_unitObject) {
					ResourceManager.spineObjectRelease(_unitObject);
					_anime = null;
				}

				unitObject.transform.parent = transform;
				unitObject.transform.localScale = new Vector3(1f, 1f, 1f);
				unitObject.transform.localPosition = new Vector3(-198, -60, -1);
				unitObject.layer = 9;	// InGameのキャラを表示させないため

				// アニメの初期化
				_anime = unitObject.GetComponent<SkeletonAnimation>();
				_anime.loop = true;
				_anime.AnimationName = playList[DEFAULT_ID];

				// ラベル
				labelObject.GetComponent<SpriteRenderer>().sprite = labelSprites[DEFAULT_ID];

				_unitObject = unitObject;
				_unitObject.name = "chara_" + id;
			}
		};
		// The previous scene decides which control component is passed to the loader.
		string beforeScene = CharacterStatusBackButton.beforeScene;
		if ("DictionaryScene" == beforeScene) {
			ResourceManager.loadCharacterUnit(GameObject.Find ("CharacterStatusControl").GetComponent<DictionaryDetailControl>(), id, cosId, colorId, loadEndCallback);
		} else {
			ResourceManager.loadCharacterUnit(GameObject.Find ("CharacterStatusControl").GetComponent<CharacterStatusControl>(), id, cosId, colorId, loadEndCallback);
		}

	}

	// 次のアニメーション再生
	public void forwardAnimation() {
		// まだ準備できてなければ処理なし
		if (null == _anime) {
			return;
		}

		// インクリメント
		_playId = (_playId + 1) % playList.Length;

		// アニメーションの更新
		updateAnimation();
	}

	// 前のアニメーション再生
	public void backwardAnimation() {
		// まだ準備できてなければ処理なし
		if (null == _anime) {
			return;
		}

		// デクリメント
		_playId = (_playId + playList.Length - 1) % playList.Length;

		// アニメーションの更新
		updateAnimation ();
	}

	// アニメーションを更新
	private void updateAnimation() {
		// アニメ
		_anime.AnimationName = playList[_playId];

		// ラベル
		labelObject.GetComponent<SpriteRenderer>().sprite = labelSprites[_playId];

		// A negative x scale mirrors the model for the back motion; every other motion restores
		// the normal facing.
		if ("back".Equals(_anime.AnimationName)) {
			_unitObject.transform.localScale = new Vector3(-1f, 1f, 1f);
		} else {
			_unitObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		// キャラのステータス画面のみダメージアニメーションを特殊処理
		string senceName = Application.loadedLevelName;
		if ("CharacterStatusScene".Equals(senceName)) {
			// Damage plays at half speed, and on Complete damageToWait switches to wait;
			// waitToDamage then switches back, so the two alternate until another motion removes
			// both handlers.
			if ("damage".Equals(_anime.AnimationName)) {
				// waitからdamageモーション再生
				_anime.state.Complete += damageToWait;
				_anime.timeScale = 0.5f;
			} else {
				_anime.timeScale = 1.0f;
				_anime.state.Complete -= waitToDamage;
				_anime.state.Complete -= damageToWait;
			}
		}
	}
	
	// dmgaeモーションからwaitモーション
	private void damageToWait(Spine.AnimationState state, int trackIndex, int loopcount)
	{
		_anime.AnimationName = playList[DEFAULT_ID];
		_anime.timeScale = 1.0f;
		_unitObject.transform.localScale = new Vector3(1f, 1f, 1f);

		_anime.state.Complete -= damageToWait;
		_anime.state.Complete += waitToDamage;
	}

	// waitモーションからdmgaeモーション
	private void waitToDamage(Spine.AnimationState state, int trackIndex, int loopcount)
	{
		// _playId still points at "damage" while this loop runs.
		_anime.AnimationName = playList[_playId];
		_anime.timeScale = 0.5f;
		_unitObject.transform.localScale = new Vector3(1f, 1f, 1f);

		_anime.state.Complete -= waitToDamage;
		_anime.state.Complete += damageToWait;
	}


	/// <summary>
	/// Releases the loaded model through ResourceManager when this component is destroyed.
	/// </summary>
	private void OnDestroy() {
		// 残っていたら消す
		if (_unitObject) {
			ResourceManager.spineObjectRelease(_unitObject);
		}
	}
}
