/*
 * Runs the battle scene's visual and state side: it creates enemy units one after another through
 * load callbacks, shows hit, damage and break effects, handles the continue and give-up flow, and
 * manages field and night terrain effects. Effects spawned here go into effectList, and each one
 * leaves it either when its Spine animation completes or when checkEffectObjectEnd sees its
 * Animator past the midpoint. Index-based arrays such as _enemyControl, _enemySkillBaloon,
 * EnemyEffect, _characterControl and _characterEffect are read in parallel, so the same index must
 * refer to the same unit in each. Field effects are set by setFieldEffect and then counted down
 * each frame by updateFieldEffect.
 */
using UnityEngine;
using System.Collections.Generic;

using WWWKit;
using Spine;
using System.Globalization;

public partial class BattleManager : MonoBehaviour{
	
	// Enemy生成テスト
	void initEnemyCharaUnit(int index, System.Action<int> complete){
                // Runs once the character asset has loaded. It parents the model under the enemy's
                // motion object, shows that object, starts a looping "advance" animation, and then
                // reports the next index so the caller can chain the following load.
                System.Action<GameObject> action = (go) =>{
                        go.name = "character";
                        Debug.Log(index.ToString());
                        Debug.Log(GameObject.Find("Spine Root"));
                        go.transform.parent = _enemyControl[index]._CharaMotion.transform;
		_enemyControl[index]._CharaMotion.SetActive(true);
		_enemyControl[index].setCharaSpine(go);
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, -40.0f, 0);
		go.layer = 9;
		_enemyControl[index].setAnime("advance", true, null);
		int i = index + 1;
		complete(i);
		return;
		};
		ResourceManager.loadCharacterUnit(this, _enemyControl[index]._ResourceId, 0, 0, action);
	}
	/// <summary>
	/// Loads enemies in order through completion callbacks, not a loop. Each loader calls
	/// complete(index + 1), which re-enters this method. For example, createEnemyUnit(0, 3) loads
	/// 0, then 1, then 2, and stops when nowIndex reaches 3.
	/// </summary>
	void createEnemyUnit(int nowIndex, int createIndex){
		if(nowIndex < createIndex){
			System.Action<int> complete = (index) =>{
	                        createEnemyUnit(index, createIndex);
	        	};
			// Units whose boss status is CHARACTER are built from a character asset. All others go
			// through initEnemyUnit.
			if(_enemyControl[nowIndex]._BossStatus != (int)EnemyBossComp.FLAG.CHARACTER){
				initEnemyUnit(nowIndex, complete);
			}else{
				initEnemyCharaUnit(nowIndex, complete);
			}
		}
	}
	/// <summary>
	/// Loads the enemy's skill Spine asset asynchronously. The callback plays "skill" once under
	/// "Spine Root" and hooks that enemy's enemySkillCompleted to the animation's Complete event.
	/// </summary>
	public void initBossSkill(int index){
		System.Action<GameObject> complete = (go) =>{
			Debug.Log("ボススキル:" + index);
			go.name = "BossSkill";
			go.transform.parent = GameObject.Find("Spine Root").gameObject.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localPosition = new Vector3(0, 0, -0.3f);
			go.layer = 9;
			go.GetComponent<SkeletonAnimation>().loop = false;
			go.GetComponent<SkeletonAnimation>().AnimationName = "skill";
			go.GetComponent<SkeletonAnimation>().state.Complete += _enemyControl[index].enemySkillCompleted;
			_enemyControl[index].setEnemySkillEffect(go);
		};
		Debug.Log("enemy skill id:" + _enemyControl[index]._SkillId);
		Debug.Log("enemy mst id:" + _enemyControl[index]._MstId);
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.ENEMY_SKILL, _enemyControl[index]._SkillResouseId, complete);
	}
	public bool isBossAnimEnd { get; set; }
	public bool bossSkillAttackStart { get; set; }
	/// <summary>
	/// Resets the shared boss-skill flags, then arms the skill state and shows the skill balloon
	/// for every enemy whose boss status is THROW. effectSweat runs once for each such enemy.
	/// </summary>
	public void startBossSkill(){
		Debug.Log("startBossSkill");
		isBossAnimEnd = false;
		bossSkillAttackStart = false;
		for(int i = 0;i < _enemyControl.Count;i++){
			if(_enemyControl[i]._BossStatus == (int)EnemyBossComp.FLAG.THROW){
				_enemyControl[i]._SkillFlag = true;
				_enemyControl[i]._SkillStart = false;
				_enemyControl[i]._SkillCharge = 0;
				_enemyControl[i]._SkillWaitCount = 0;
				_enemySkillBaloon[i].GetComponent<SkillStartEffect>().setDraw(true);
				effectSweat();
			}
		}
	}
	
	
	//エフェクトの終了をチェックしてオブジェクト削除するメソッド
	public void checkEffectObjectEnd(){
		// Culls spawned effects that use an Animator rather than a Spine Complete event. Entries
		// that Unity reports as null, because their objects were already destroyed, are dropped
		// from the list.
		for(int i =0;i < effectList.Count;i++){
			if(null == effectList[i]){
				effectList.RemoveAt(i);
			}else{
				var check = effectList[i].GetComponent<Animator>();
				if(null != check){
					// An effect counts as finished once its first layer's state passes half of its
					// normalized length.
					if(0.5f < (check.GetCurrentAnimatorStateInfo(0).normalizedTime)){
						deleteEffectobject(i);
					}
				}else{
					// Damage-number prefabs carry their Animator on the child named
					// "DamageNumber", not on the root, so the check falls back to that child.
					Transform DamageNumber = effectList[i].transform.FindChild("DamageNumber");
					if(null != DamageNumber){
						check = DamageNumber.GetComponent<Animator>();
						if(null != check){
							if(0.5f < (check.GetCurrentAnimatorStateInfo(0).normalizedTime)){
								deleteEffectobject(i);
							}
						}
					}
				}
			}
		}
	}
	//spineのアニメーション終了時にオブジェクトを削除する
	public void completeAndDestroy(Spine.AnimationState state, int trackIndex, int loopCount){
		// Unsubscribes first so this handler runs only once per state. It then looks up the
		// effectList entry whose SkeletonAnimation owns the completed state and destroys only that
		// entry.
		state.Complete -= completeAndDestroy;
		for(int i = 0;i < effectList.Count;i++){
			if(null == effectList[i]){
				effectList.RemoveAt(i);
			}else{
				SkeletonAnimation anime = effectList[i].GetComponent<SkeletonAnimation>();
				if((null != anime) && state == anime.state){
					deleteEffectobject(i);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Destroys the object and removes its list slot, so later indices shift down by one.
	/// </summary>
	public void deleteEffectobject(int index){
		NGUITools.Destroy(effectList[index]);
		effectList.RemoveAt(index);
	}
	

	/// <summary>
	/// Returns indices into _enemyControl, not the enemies themselves. An enemy is included only if
	/// it is alive, not invincible, not under the koala-skill check, and its motion x is left of
	/// ATTACK_IMPACT_LINE.
	/// </summary>
	public List<int> getLiveEnemyInScreen(){
		List<int> teamEnemyList = new List<int>();
		for(int i = 0;i < _enemyControl.Count;i++){
			if(_enemyControl[i].Hp <= 0){
				continue;
			}
			if(_enemyControl[i].getInvincible()){
				continue;
			}
			if(_enemyControl[i].isCheckKoalaSkill()){
				continue;
			}
			if(ATTACK_IMPACT_LINE > (_enemyControl[i].getMotionPos().x)){
				teamEnemyList.Add(i);
			}
		}
		return teamEnemyList;
	}
	//キャラにダメージを与える
	public void setDamegeChara(int index, int damage, bool effect = true, bool poison = false, int color = (int)SkillData.COLOR.STRONG){
		// Negative damage means a hit and non-negative means recovery. The Spine hit effect
		// appears only for a hit with effect set, and it removes itself through completeAndDestroy
		// when it completes.
		if(0 > damage && effect){
			GameObject hit_effect = NGUITools.AddChild(_characterEffect[index] , HitEffect_Chara);
			hit_effect.name = hit_effect.name + "Hit_effect" + effectList.Count;
			hit_effect.transform.localPosition = HitEffect_Chara.transform.localPosition;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = null;
			hit_effect.GetComponent<SkeletonAnimation>().loop = false;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = "animation";
			hit_effect.GetComponent<SkeletonAnimation>().state.Complete += completeAndDestroy;
			effectList.Add(hit_effect);
		}
		// The poison prefab changes only the look. The position still comes from the normal
		// damage-number prefab.
		GameObject dym = null;
		if(poison){
			dym = NGUITools.AddChild(_characterEffect[index] , PoisonDamageNum_Chara);
		}else{
			dym = NGUITools.AddChild(_characterEffect[index] , DamageNum_Chara);
		}
		dym.transform.localPosition = DamageNum_Chara.transform.localPosition;
		dym.name = dym.name + "DamageNumber" + effectList.Count;
		GameObject dym1 = dym.transform.FindChild("DamageNumber").gameObject;
		// Shows the absolute value with thousands separators, so -12345 displays "12,345". With
		// the "#,#" format, zero prints as an empty label.
		dym1.GetComponent<UILabel>().text = string.Format("{0:#,#}",Mathf.Abs(damage));

		// The sign picks the Animator trigger: "trigger" for damage and "recoveryTrigger" for
		// healing.
		if(0 > damage){
			dym1.GetComponent<Animator>().SetTrigger("trigger");
		}else{
			dym1.GetComponent<Animator>().SetTrigger("recoveryTrigger");
		}
		effectList.Add(dym);
	}
	
	//特定の敵にダメージを与える
	public void setDamegeEnemy(int index, int damage, bool effect = true, bool poison = false, int color = -1){	//-1なら色を譲らない
		// Works like setDamegeChara but parents under EnemyEffect and can swap the bitmap font.
		if(0 > damage && effect){
			GameObject hit_effect = NGUITools.AddChild(EnemyEffect[index] , HitEffect_Enemy);
			hit_effect.name = hit_effect.name + "Hit_effect" + effectList.Count;
			hit_effect.transform.localPosition = HitEffect_Enemy.transform.localPosition;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = null;
			hit_effect.GetComponent<SkeletonAnimation>().loop = false;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = "animation";
			hit_effect.GetComponent<SkeletonAnimation>().state.Complete += completeAndDestroy;
			effectList.Add(hit_effect);
		}
		GameObject dym = null;
		if(poison){
			dym = NGUITools.AddChild(EnemyEffect[index] , PoisonDamageNum_Enemy);
		}else{
			dym = NGUITools.AddChild(this.EnemyEffect[index] , this.DamageNum_Enemy);
		}
		dym.name = dym.name + "DamageNumber" + effectList.Count;
		dym.transform.localPosition = DamageNum_Enemy.transform.localPosition;
		GameObject dym1 = dym.transform.FindChild("DamageNumber").gameObject;
		dym1.GetComponent<UILabel>().text = string.Format("{0:#,#}",Mathf.Abs(damage));

		// Poison numbers always keep the prefab font. Otherwise a color of 0 or more selects a
		// cached font through getDamegeFont.
		if(!poison && 0 <= color){
			dym1.GetComponent<UILabel>().bitmapFont = getDamegeFont(color);
		}

		if(0 > damage){
			dym1.GetComponent<Animator>().SetTrigger("trigger");
		}else{
			dym1.GetComponent<Animator>().SetTrigger("recoveryTrigger");
		}
		effectList.Add(dym);
	}
	//サポーターにダメージを与える
	public void setDamegeSupporter(int index, int damage, bool effect = true, bool poison = false, int color = (int)SkillData.COLOR.STRONG){
		// Same flow as setDamegeChara, parented under the supporter's effect slot instead.
		if(0 > damage && effect){
			GameObject hit_effect = NGUITools.AddChild(_supporterEffect[index] , HitEffect_Chara);
			hit_effect.name = hit_effect.name + "Hit_effect" + effectList.Count;
			hit_effect.transform.localPosition = HitEffect_Chara.transform.localPosition;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = null;
			hit_effect.GetComponent<SkeletonAnimation>().loop = false;
			hit_effect.GetComponent<SkeletonAnimation>().AnimationName = "animation";
			hit_effect.GetComponent<SkeletonAnimation>().state.Complete += completeAndDestroy;
			effectList.Add(hit_effect);
		}
		GameObject dym = null;
		if(poison){
			dym = NGUITools.AddChild(_supporterEffect[index] , PoisonDamageNum_Chara);
		}else{
			dym = NGUITools.AddChild(_supporterEffect[index] , DamageNum_Chara);
		}
		dym.name = dym.name + "DamageNumber" + effectList.Count;
		dym.transform.localPosition = DamageNum_Chara.transform.localPosition;
		GameObject dym1 = dym.transform.FindChild("DamageNumber").gameObject;
		dym1.GetComponent<UILabel>().text = string.Format("{0:#,#}",Mathf.Abs(damage));

		if(0 > damage){
			dym1.GetComponent<Animator>().SetTrigger("trigger");
		}else{
			dym1.GetComponent<Animator>().SetTrigger("recoveryTrigger");
		}
		effectList.Add(dym);
	}
	/// <summary>
	/// Caches one instantiated UIFont per color index, so each font prefab is loaded and
	/// instantiated at most once. The color value indexes the path array directly.
	/// </summary>
	public UIFont getDamegeFont(int color){
		if(_damageFontList.ContainsKey(color)){
			return _damageFontList[color];
		}
		Debug.Log("color:" + color);
		UIFont fonts;
		string[] path = {
			"Battle/BMFont/battle_damage_num_Y_Font",
			"Battle/BMFont/battle_hitdamage_num_G_Font",
			string.Empty,
			string.Empty,
			"Battle/BMFont/battle_hitdamage_num_R_Font",
			"Battle/BMFont/battle_hitdamage_num_B_Font",
			};
			
		GameObject fontObject = (GameObject)Resources.Load(path[color]);
		GameObject fontChara = (GameObject)Object.Instantiate(fontObject);
		fonts = fontChara.GetComponent<UIFont>();
		_damageFontList[color] = fonts;
		return fonts;
	}
	
	//シールダー破壊成功時のエフェクト
	public void setEnemyBreak(int enemyIndex){
			// The break effect is offset 200 units in x from the prefab's own position and is
			// removed when its Spine animation completes.
			GameObject break_effect = NGUITools.AddChild(EnemyEffect[enemyIndex], EnemyBreak);
			break_effect.name = break_effect.name + "enemyBreak" + effectList.Count;
			break_effect.transform.localPosition = new Vector3 (EnemyBreak.transform.localPosition.x + 200, EnemyBreak.transform.localPosition.y, EnemyBreak.transform.localPosition.z);
			break_effect.GetComponent<SkeletonAnimation>().AnimationName = null;
			break_effect.GetComponent<SkeletonAnimation>().loop = false;
			break_effect.GetComponent<SkeletonAnimation>().AnimationName = "animation";
			break_effect.GetComponent<SkeletonAnimation>().state.Complete += completeAndDestroy;
			effectList.Add(break_effect);
	}
	
	void OnDestroy(){
		Debug.Log("_battleManagerEnd");
	}

	// コンティニュー関連
	public void touchCheck(string name){
		// Maps a touched UI object's name to a QuestFailedStatus string and plays a sound effect.
		// Names that match no case are ignored.
		switch( name){
			case "LoseWindow":								// 敗北時は処理中断
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_01");
				QuestFailedStatus = "loseDialog";
				break;
			case "GiveUpButton":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_02");
				QuestFailedStatus = "GiveUpButton";
				break;
			case "ContinueBUtton":
				// Free and paid currency are summed. For example, free 0 and paid 0 gives 0, which
				// leads to the purchase confirmation instead of continuing.
				int moneyAll = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_01");
				if(0 < moneyAll){
					QuestFailedStatus = "Continue";
				}else{
					QuestFailedStatus = "PurchaseConfirmed";
				}
				break;
			case "PurchaseConfirmedNoButton":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_02");
				QuestFailedStatus = "PurchaseConfirmedNo";
				break;
			case "PurchaseConfirmedYesButton":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_01");
				QuestFailedStatus = "PurchaseConfirmedYes";
				break;
			case "GiveUpConfirmedYesButton":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_02");
				QuestFailedStatus = "GiveUpConfirmedYes";
				break;
			case "GiveUpConfirmedNoButton":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_01");
				QuestFailedStatus = "GiveUpConfirmedNo";
				break;
			case "MissionFailedWindow":
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_01");
				MissionFailedWindowClicked();
				break;
		}
	}

	// 通信
	void connectContinue(int useMoney) {
		// Posts the amount to spend to the MoneyUse API. Success runs continueSuccess, and both
		// error kinds show their message in a one-button dialog.
		WWWClient clinet = new WWWClient(this);

		clinet.OnSuccess += () => continueSuccess();
		
		clinet.OnError += (Error error) => CommonDialog.OpenFromText(error.ErrorMessage, "はい");
		
		clinet.OnNormalError += (NormalError normalError) => CommonDialog.OpenFromText(normalError.ErrorMessage, "はい");

		clinet.AddData("count", useMoney.ToString());
		clinet.postConnect(GameSettings.ApiType.MoneyUse);	
	}
	void continueSuccess() {
		// ウィンドウを閉じる
		NGUITools.SetActive(LoseDialog, false);
		float beginPos = 0.0f;
		// けも取り設定
		TotalKemonoPoint = ConsumedKP * 2.0f;
		ConsumedKP = 0;
		if(0 >= TotalKemonoPoint){
			TotalKemonoPoint  = ConnectData.StartQuest.InitKp * 2.0f;
		}

		// 敵配置変更
		for(int i = 0;i < Wave.EnemyList.Count;i++){
			if(0 < _enemyControl[i].Hp){
				beginPos = Mathf.Min(beginPos, _enemyControl[i].getMotionPos().x);
			}
		}
		TotalSeconds = 0;
		Debug.Log("ContinueEnemyFrontX" + beginPos);
		for(int i = 0;i < Wave.EnemyList.Count;i++){
			if(0 < _enemyControl[i].Hp){
				Vector3 before = _enemyControl[i].getMotionPos();
				// Shifts all live enemies by the same amount so their spacing is kept. Enemies at
				// -100 and 50 get sabun 800 and move to 700 and 850. Enemies at 200 and 300 keep
				// beginPos 0 and move to 900 and 1000.
				float sabun = (700 - beginPos);
				float movedX = before.x + sabun;
				_enemyControl[i].setMotionPos(new Vector3(movedX, before.y, before.z) );
				_enemyControl[i].setAnime("advance", true);
			}
		}
		// キャラゲージ、KP初期化、待機
		for(int i = 0;i < _characterControl.Count;i++){		// キャラ分ループ
			int iconIndex = _characterControl[i]._CharacterIndex;
			_characterControl[i]._IsPositive = true;
			_characterControl[i]._AttackFlg = false;
			_characterControl[i]._continued = true;
			if(0 < _characterControl[i].Hp){
				_characterControl[i].Hp = 0;		// recallのときにHpが0ならgetHP桁上がりが起こるので
				_characterControl[i].Rank = 0;
			}
			CharacterIcon[iconIndex].transform.transform.FindChild("Exist/ProgressBar").gameObject.GetComponent<UIProgressBar>().value = 0f;
			_skillMaxEffect[i].endEffect();
			NGUITools.SetActive(KPShort[iconIndex], false);
			Vector3 before = CharacterIcon[iconIndex].transform.transform.FindChild("Exist").transform.localPosition;
			CharacterIcon[iconIndex].transform.transform.FindChild("Exist").transform.localPosition = new Vector3(before.x, 10f, before.z);
			_characterControl[i].setAnime("advance", true);
			_characterControl[i].setRecallNum(_recallNum);
			_characterControl[i].setMotionPos(new Vector3(CHARACTER_INIT_X, _characterControl[i].getMotionPos().y, _characterControl[i]._posZ));
		}

		// Clears the supporter state and restores the default sprite shader on whichever supporter
		// icon parts exist.
		SupporterFlg = false;
		SupporterAttackStatus = string.Empty;
		if(GameObject.Find("SupporterIcon/background")){
			GameObject.Find("SupporterIcon/background").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
		}
		if(GameObject.Find("SupporterIcon/frame")){
			GameObject.Find("SupporterIcon/frame").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
		}
		if(GameObject.Find("SupporterIcon/character")){
			GameObject.Find("SupporterIcon/character").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
		}

		// Skill-use limits collected before the defeat are dropped, so no restriction carries into
		// the continued battle.
		_useSkillEffect.Clear();

		// The BGM id is padded to two digits, so 3 plays "bgm03".
		SoundSwitchManager.playBGM("bgm" + (CurrentBGMid .ToString("00")), this, true);

		GameObject BattleManager = GameObject.Find("BattleManager");
		BattleManager.GetComponent<BattleManager>().IsPause = false;
		IsWaveRunning = true;
	}
	
	
	// リザルトフラグ獲得
	// 通信終了後に呼び出す
	public List<string> getMissionRequestData(){
		// Builds "mission-value" strings only for counters above zero. For example,
		// _mission101KemoLink of 4 adds "101-4", and all-zero counters give an empty list.
		List<string> dataList = new List<string>();
		if(0 < _mission100MaxAttack){
			dataList.Add(string.Format("100-{0}", _mission100MaxAttack));
		}
		if(0 < _mission101KemoLink){
			dataList.Add(string.Format("101-{0}", _mission101KemoLink));
		}
		if(0 < _mission102GroupLink){
			dataList.Add(string.Format("102-{0}", _mission102GroupLink));
		}
		return dataList;
	}
	void kirakiraAnimeComplete(Spine.AnimationState state, int trackIndex, int loopCount) {
		// Unsubscribes itself so it fires once, then sets busStatus to "move".
		state.Complete -= kirakiraAnimeComplete;
		busStatus = "move";
	}
	// レイヤーの変更
	void changeHeaderLayer(int layer) {
		// Moves the Dash, StopButton and Header children of "UI Root" onto the given layer
		// together.
		GameObject root = GameObject.Find("UI Root");
		root.transform.FindChild("Dash").gameObject.layer = layer;
		root.transform.FindChild("StopButton").gameObject.layer = layer;
		root.transform.FindChild("Header").gameObject.layer = layer;
	}
	/// <summary>
	/// Sorts in descending order by value. x = 3 and y = 5 returns 1, which places x after y.
	/// </summary>
	static int CompareKeyValuePair(KeyValuePair<int, float> x, KeyValuePair<int, float> y){
		if(x.Value == y.Value){
			return 0;
		}else if(x.Value < y.Value){
			return 1;
		}else{
			return -1;
		}
	}

	//スキル制限
	//制限を追加する
	public void setLimitSkillEffect(int limitType, SKILL_USER user, int mstSkillEffectID, int index){
		Debug.Log("制限追加");
		// Entries are appended without checking for duplicates. checkLimitSkillEfect returns on
		// the first match, so duplicates do not change its result.
		SkillLimit effect = new SkillLimit();
		effect.limitType = (SKILL_USE_LIMIT)limitType;
		effect.user = user;
		effect.mstSkillEffectID = mstSkillEffectID;
		effect.index = index;
		_useSkillEffect.Add(effect);
	}
	//制限されているか確認する
	public bool checkLimitSkillEfect(SKILL_USER user, int mstSkillEffectID, int index){
		for(int i = 0;i < _useSkillEffect.Count;i++){
			SkillLimit effect = _useSkillEffect[i];
			if(effect.mstSkillEffectID == mstSkillEffectID && effect.user == user){
				MstSkillEffect mstSkillEffect = MasterData.mstSkillEffect[effect.mstSkillEffectID];
				if(mstSkillEffect.Type == 3){
					Debug.Log("制限されてる");
					return true;		//フィールドスキルは無条件で制限される
				}
				if(effect.index == index){
					Debug.Log("制限されてる");
					return true;
				}
			}
		}
		return false;
	}
	
	//キャラの必殺技ゲージをボスの影響で増加させる
	public void charaSkillCharge(){
		// Delegates to each character's own charaSkillCharge, in list order.
		for(int i = 0;i < _characterControl.Count;i++){
			_characterControl[i].charaSkillCharge();
		}
	}
	
	public void effectSweat() {
		for(int i = 0;i < _characterControl.Count;i++){
			// Only characters with a positive Rank and positive Hp play the sweat animation.
			// _characterEffect is read at the same index as _characterControl.
			if((0 < _characterControl[i].Rank) && (0 < _characterControl[i].Hp)){
				_characterEffect[i].transform.FindChild("Sweat").GetComponent<Animator>().SetTrigger("trigger");
			}
		}
	}
	
	//フィールドエフェクト
	public void setFieldEffect(int mstSkillEffectID){
		// The effect's Value becomes the active field type, which updateFieldEffect later counts
		// down and clears back to -1.
		MstSkillEffect mstSkillEffect = MasterData.mstSkillEffect[mstSkillEffectID];
		
		_fieldEffect = mstSkillEffect.Value;
		
		Debug.Log("FieldType:" + FieldType);
		Debug.Log("_fieldEffect:" + _fieldEffect);
		
		//フィールドスキルのエフェクトも更新やでぇ
		if(_skillFieldEffectCheck){
			// While a field effect is active, a new one only extends the timer to the larger
			// value: 3 remaining and 5 new gives 5. Otherwise any leftover time is added to: 3
			// remaining and 5 new gives 8.
			if(_fieldEffectProgressTime < mstSkillEffect.EffectTime){
				_fieldEffectProgressTime = mstSkillEffect.EffectTime;
			}
		}else if(0 < _fieldEffectProgressTime){
			_fieldEffectProgressTime += mstSkillEffect.EffectTime;
		}
		else{
			_fieldEffectProgressTime = mstSkillEffect.EffectTime;
		}
		_skillFieldEffectCheck = true;
		
		// Characters with zero Rank or Hp get no field status or icon, but every supporter is
		// updated.
		for(int i = 0;i < _characterControl.Count;i++){
			if((0 >= _characterControl[i].Rank) || (0 >= _characterControl[i].Hp)){
				continue;
			}
			_characterControl[i].setFieldEffectStatus();
			charaFieldEffect(i, _fieldEffect);
		}
		for(int i = 0;i < _supporterControl.Count;i++){
			_supporterControl[i].setFieldEffectStatus();
		}
		
		// The terrain icon id is the field type plus one, the same offset used when restoring
		// FieldType.
		FieldTypeObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, _fieldEffect + 1, true);
	}
	//フィールドエフェクトの更新
	public void updateFieldEffect(){
		// A _fieldEffect of -1 means no field skill is active, so nothing pulses or counts down.
		if(_fieldEffect == -1){
			//フィールドスキルではない
			return;
		}
        // Produces a triangle wave with a 2-second period for the icon's alpha. At 0.5 s or 1.5 s
        // the alpha is 0.5, and at 1 s it is 1.
        FieldEffectAlphaTime += Time.deltaTime;
        if (FieldEffectAlphaTime > 2f)
        {
            FieldEffectAlphaTime -= 2f;
        }
        float a = FieldEffectAlphaTime;
        if (FieldEffectAlphaTime > 1f)
        {
            a = 2f - FieldEffectAlphaTime;
        }
        FieldTypeObject.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, a);
        _fieldEffectProgressTime -= Time.deltaTime;
		
		// When the time runs out, it restores the base terrain icon at full alpha and reapplies
		// each unit's rank status and icons against FieldType.
		if(0 > _fieldEffectProgressTime){
			//効果時間終わり
			_fieldEffectProgressTime = 0;
			_fieldEffect = -1;
			FieldTypeObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, FieldType + 1, true);
			FieldTypeObject.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 1);
			for(int i = 0;i < _characterControl.Count;i++){
				_characterControl[i].setNowRankStatus();
				charaFieldEffect(i, FieldType);
			}
			for(int i = 0;i < _supporterControl.Count;i++){
				_supporterControl[i].setNowRankStatus();
			}
		}
	}
	public void charaFieldEffect(int charaIndex, int fieldEffect){
		Debug.Log("charaFieldEffect charaIndex:" + charaIndex + "   fieldEffect:" + fieldEffect);
		bool effect = false;
		string filePath = string.Empty;
		
		Debug.Log("charaIndex:" + _characterControl[charaIndex]._CharacterIndex);
		// A match with the character's own or its accessory's specialty field shows a good icon. A
		// match with its weak field shows a bad icon. The "very" variants are used when
		// _fieldEffectUp equals FIELD_EFFECT_BIG.
		if(fieldEffect == _characterControl[charaIndex]._specialtyFieldType ||
			fieldEffect == _characterControl[charaIndex]._AccessorySpecialtyFieldType){
			effect = true;
			if(FIELD_EFFECT_BIG == _fieldEffectUp){
				filePath = "very_good_field";
			}else{
				filePath = "good_field";
			}
		}else if(fieldEffect == _characterControl[charaIndex]._weakFieldType){
			effect = true;
			if(FIELD_EFFECT_BIG == _fieldEffectUp){
				filePath = "very_bad_field";
			}else{
				filePath = "bad_field";
			}
		}
		
		if(effect){
			GameObject fieldEffectImageObject = CharacterIcon[_characterControl[charaIndex]._CharacterIndex].transform.FindChild("Exist/FieldEffect/Field_icon_image").gameObject;
			setcharaFieldEffect(filePath, fieldEffectImageObject);
		}else{
			// With no match, it clears both the static sprite and any Spine children, so no stale
			// icon remains.
			GameObject fieldEffectImageObject = CharacterIcon[_characterControl[charaIndex]._CharacterIndex].transform.FindChild("Exist/FieldEffect/Field_icon_image").gameObject;
			if(null != fieldEffectImageObject.GetComponent<UI2DSprite>().sprite2D){
				fieldEffectImageObject.GetComponent<UI2DSprite>().sprite2D = null;
			}
			foreach (Transform child in fieldEffectImageObject.transform)
			{
				Debug.Log("child.name:" + child.name);
				ResourceManager.spineObjectRelease(child.gameObject);
			}
		}
		
		bool nyta = false;
		// An accessory ID of 0 is skipped. Otherwise an accessory with EffectType 201 counts the
		// same as a nocturnal character for the night icon.
		int accessoryId = _characterControl[charaIndex]._MstAccessoryId;
		if(0 != accessoryId){
			if(201 == MasterData.mstAccessory[accessoryId].EffectType){
				nyta = true;
			}
		}
		// The night icon appears only when FieldNight is nonzero, and it is cleared in the same
		// way as the field icon otherwise.
		if (FieldNight != 0 && (0 != MasterData.mstCharacter[_characterControl[charaIndex]._MstId].Nocturnal || nyta))
		{
			filePath = "night";
			GameObject fieldEffectImageObject = CharacterIcon[_characterControl[charaIndex]._CharacterIndex].transform.FindChild("Exist/FieldEffect/Night_icon_image").gameObject;
			setcharaFieldEffect(filePath, fieldEffectImageObject);
		}
		else{
			GameObject fieldEffectImageObject = CharacterIcon[_characterControl[charaIndex]._CharacterIndex].transform.FindChild("Exist/FieldEffect/Night_icon_image").gameObject;
			if(null != fieldEffectImageObject.GetComponent<UI2DSprite>().sprite2D){
				fieldEffectImageObject.GetComponent<UI2DSprite>().sprite2D = null;
			}
			foreach (Transform child in fieldEffectImageObject.transform)
			{
				Debug.Log("child.name:" + child.name);
				ResourceManager.spineObjectRelease(child.gameObject);
			}
		}
	}
	public void setcharaFieldEffect(string filePath, GameObject icon){
		// The text file is a comma-separated descriptor, and an empty file leaves the icon
		// unchanged.
		string data = ResourceManager.loadSenarioScript("battle/battle_main/" + filePath + ".txt");
		if(0 == data.Length){
			return;
		}
		string[] splitData = data.Split(',');

		// Three or more fields mean a Spine effect. Fields 0 and 1 give the position, 2 the
		// resource ID, 4 a loop flag where 0 means play once, and 5 the animation name. Existing
		// children are released before the new load.
		if(2 < splitData.Length){
			foreach (Transform child in icon.transform){
				ResourceManager.spineObjectRelease(child.gameObject);
			}

			System.Action<GameObject> action = (chara) =>{
				chara.name = filePath;
				chara.transform.parent = icon.transform;
				chara.transform.localScale = new Vector3(1f, 1f, 1f);
				chara.transform.localPosition = new Vector3(float.Parse(splitData[0], CultureInfo.InvariantCulture), float.Parse(splitData[1], CultureInfo.InvariantCulture), 0);
				// Placed one layer above the icon so it draws on top of it.
				chara.layer = icon.layer + 1;
				SkeletonAnimation anime = chara.GetComponent<SkeletonAnimation>();
				if(0 == int.Parse(splitData[4])){
					anime.loop = false;
				}else{
					anime.loop = true;
				}
				anime.AnimationName = splitData[5];
				if(_tutorialController != null){
					chara.AddComponent<FieldEffectLayerCheck>();
				}
			};
			ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.FIELD_CHARA_EFFECT, int.Parse(splitData[2]), action);
		}else{
			if(null != icon.GetComponent<UI2DSprite>().sprite2D){
				icon.GetComponent<UI2DSprite>().sprite2D = null;
			}
			icon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("battle/battle_main/" + filePath + ".png");
			icon.transform.localPosition = new Vector3(float.Parse(splitData[0], CultureInfo.InvariantCulture), float.Parse(splitData[1], CultureInfo.InvariantCulture), 0);
		}
	}

	public int GetEnemyHp(int enemyIndex)
	{
		return _enemyControl[enemyIndex].Hp;
	}
	/// <summary>
	/// Hides the enemy's motion object without changing its Hp or its place in _enemyControl.
	/// </summary>
	public void SetActiveFalseEnemyMotion(int enemyIndex)
	{
		_enemyControl[enemyIndex]._CharaMotion.SetActive(false);
	}
}
