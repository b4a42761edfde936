/*
 * Drives the level-up preview screen for the character whose index is in the static selectCharaId.
 * Start fills the name, portrait, attack-type icon, background, current level, and stock and
 * needed experience, and sets both the Before and After labels of level, HP and attack to the
 * current values. The slider and the +/- buttons call updateAfterLevel with a proposed level; it
 * rewrites the After labels and needed experience, toggles the confirm button, and grows or
 * shrinks a pool of spawned Spine effects. kanChange swaps those effects for coloured ones,
 * overlays a flashing copy of the portrait, and starts a timer that Update uses to play the
 * character's voice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterBuildupControl : MonoBehaviour {

	private const int KAN_NUMUP = 5;		// 1fにつき5匹

	private static int selectCharaId = 0;				// 選択されたキャラID
	/// <summary>
	/// Setting the index also stores Application.loadedLevelName as the back button's target, so it
	/// has to be assigned while still in the screen the back button should return to.
	/// </summary>
	public static int SelectCharaId
	{
		get
		{
			return selectCharaId;
		}

		set
		{
			selectCharaId = value;
			CharacterBuildupBackButton.beforeScene = Application.loadedLevelName;
		}
	}

	/// <summary>
	/// Spawned growup1 effect instances, one per list entry, whose count tracks how far the
	/// proposed level is above the current one. updateAfterLevel adds and removes entries at the
	/// end, and kanChange empties the list.
	/// </summary>
	private List<GameObject> _kanList = new List<GameObject>();			// 漢リスト

	/// <summary>
	/// 開始
	/// </summary>
	private void Start ()
	{
		// マスターID
		int masterId = UserData.trnUserCharacter[selectCharaId].mstId;

		// 強化決定ボタンを押せないようにする
		GameObject.Find("BuildUpDoneBtn").GetComponent<BoxCollider>().enabled = false;

		// キャラ名
		GameObject.Find( "UI Root/CharacterName" ).GetComponent<UILabel>().text = MasterData.mstCharacter[ masterId ].Name;

		// キャラクター画像
		UI2DSprite characterSprite = GameObject.Find( "UI Root/Character" ).GetComponent<UI2DSprite>();
		characterSprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_PRF, masterId, true);
		characterSprite.MakePixelPerfect();
		characterSprite.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );

		// 属性
		GameObject.Find( "Element" ).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>( "Common/RangeIcon/common_rng_" + MasterData.mstCharacter[ masterId ].AttackType.ToString() );

		// 現在のレベル
		int lv = UserData.trnUserCharacter[ selectCharaId ].lv;
		GameObject.Find( "UI Root/Lv/Before" ).GetComponent<UILabel>().text = lv.ToString();
		GameObject.Find( "UI Root/Lv/After" ).GetComponent<UILabel>().text = lv.ToString();

		// 強化可能な経験値：所有経験値
		string exp = string.Format( "{0:#,0}", UserData.trnUserBasic.stockExp );
		GameObject.Find( "UI Root/Exp/Hold" ).GetComponent<UILabel>().text = exp;

		// レアリティ
		int rarity = MasterData.mstCharacter[ masterId ].Rarity;
		int maxLv = MasterData.mstCharacter[ masterId ].MaxLevel;
		int limitBreak = UserData.trnUserCharacter[ selectCharaId ].limitBreakCount; 
		// limitBreakStatus is indexed by break count minus one, so a character broken twice takes
		// its cap from limitBreakStatus[1]. With no breaks, the base MaxLevel applies.
		if( 0 < limitBreak )
		{
			maxLv = MasterData.mstCharacter[ masterId ].limitBreakStatus[limitBreak-1].LimitBreakMaxLevel;
		}
		
		if( lv >= maxLv )
		{
			// 次レベルに必要な経験値
			GameObject.Find( "UI Root/Exp/Need" ).GetComponent<UILabel>().text = "0";
		}
		else
		{
			int exp1 = UserData.trnUserCharacter[ selectCharaId ].exp;
			// The table entry at index lv is compared with the character's exp: with lv 5, an
			// entry of 1200 and exp 1000, the label shows "200". The format "{0:#,0}" adds group
			// separators, e.g. 12345 becomes "12,345" in a culture that uses commas.
			int exp2 = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ lv ].Exp;
			string needexp = string.Format( "{0:#,0}", exp2 - exp1 );
			GameObject.Find( "UI Root/Exp/Need" ).GetComponent<UILabel>().text = needexp;
		}
		
		// 背景
		int element = MasterData.mstCharacter[ masterId ].Attribute;
		GameObject.Find( "UI Root/BG" ).GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.STATUS_BG, element, rarity, true );

		// ステータスを設定——————————————————————
		
		// 体力
		int hp = UserData.trnUserCharacter[ selectCharaId ].hp;
		GameObject.Find( "UI Root/Hp/Before" ).GetComponent<UILabel>().text = hp.ToString();
		GameObject.Find( "UI Root/Hp/After" ).GetComponent<UILabel>().text = hp.ToString();
		
		// 攻撃
		int attack = UserData.trnUserCharacter[ selectCharaId ].attack;
		GameObject.Find( "UI Root/Atk/Before" ).GetComponent<UILabel>().text = attack.ToString();
		GameObject.Find( "UI Root/Atk/After" ).GetComponent<UILabel>().text = attack.ToString();

		// 再生しない
		animStart = false;
	}

	/// <summary>
	/// Voice playback delay: kanChange sets PlayVoiceTime to 2 seconds and animStart to true,
	/// Update counts it down by frame time, and isPlayVoice makes the load run only once per
	/// kanChange.
	/// </summary>
	private float PlayVoiceTime;
	private bool isPlayVoice;
	private bool animStart;
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if( animStart )
		{
			PlayVoiceTime = PlayVoiceTime - Time.deltaTime;
			if( PlayVoiceTime < 0 && !isPlayVoice )
			{
				animStart = false;
				isPlayVoice = true;
				int masterId = UserData.trnUserCharacter[ selectCharaId ].mstId;
				// The voice is loaded through ResourceManager with this component passed along,
				// and the callback plays the resulting clip through the SoundManager object found
				// by name.
				Action<AudioClip> callback = AudioClip=>{
					GameObject.Find ("SoundManager" ).GetComponent<SoundManager> ().playVoiceSingle( AudioClip );
				};
				ResourceManager.loadVoice( this, ResourceManager.FileTypeVoice.CHARA_VOICE, masterId , 130, callback );
			}
		}
	}

	public void updateAfterLevel( int level )
	{
		// The Before label was set from the stored level in Start, so it serves as the current
		// level. A label that is not an integer would make int.Parse throw.
		int currentLevel = int.Parse( GameObject.Find( "UI Root/Lv/Before" ).GetComponent<UILabel>().text );

		// The confirm button's collider is enabled only while the proposed level differs from the
		// current one.
		if( currentLevel == level )
		{
			// 強化決定ボタンを押せないようにする
			GameObject.Find("BuildUpDoneBtn").GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			GameObject.Find("BuildUpDoneBtn").GetComponent<BoxCollider>().enabled = true;
		}

		// マスターID
		int masterId = UserData.trnUserCharacter[ selectCharaId ].mstId;
		GameObject.Find( "UI Root/Lv/After" ).GetComponent<UILabel>().text = level.ToString();
		
		// レアリティ
		int rarity = MasterData.mstCharacter[ masterId ].Rarity;
		// 現在のレベル
		int lv = UserData.trnUserCharacter[ selectCharaId ].lv;
		
		// 最大レベル
		int maxLv = MasterData.mstCharacter[ masterId ].MaxLevel;
		int limitBreak = UserData.trnUserCharacter[ selectCharaId ].limitBreakCount; 
		if( 0 < limitBreak )
		{
			maxLv = MasterData.mstCharacter[ masterId ].limitBreakStatus[limitBreak-1].LimitBreakMaxLevel;

		}

		// 次レベルに必要な経験値
		if( maxLv <= level )
		{
			int startExp = UserData.trnUserCharacter[ selectCharaId ].exp;
			int levelExp = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ maxLv - 1 ].Exp;
			string needexp = string.Format( "{0:#,0}", levelExp - startExp );
			GameObject.Find( "UI Root/Exp/Need" ).GetComponent<UILabel>().text = needexp;
		}
		else if(level == lv)
		{
			int startExp = UserData.trnUserCharacter[ selectCharaId ].exp;
			int levelExp = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ level ].Exp;
			string needexp = string.Format( "{0:#,0}", levelExp - startExp );
			GameObject.Find( "UI Root/Exp/Need" ).GetComponent<UILabel>().text = needexp;
		}
		else
		{
			int startExp = UserData.trnUserCharacter[ selectCharaId ].exp;
			int levelExp = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ level-1].Exp;
			string needexp = string.Format( "{0:#,0}", levelExp - startExp );
			GameObject.Find( "UI Root/Exp/Need" ).GetComponent<UILabel>().text = needexp;
		}
		
		// ステータスを設定——————————————————————
		
		// 基礎攻撃力を求める
		int atk = 1;

		// 基礎体力を求める
		int hp = 1;

		// 最大レベルを求める
		int maxL = 1;

		// 最大攻撃力を求める
		int maxAtk = 1;

		// 最大体力を求める
		int maxHp = 1;

		// 突破前のレベル
		int beforeLevel = 1;

		// 突破前の基礎攻撃力を求める
		int beforeAtk = 1;
		
		// 突破前の基礎体力を求める
		int beforeHp = 1;


		// Choose the segment of the stat curve that contains the level. Levels up to the base
		// MaxLevel run from level 1 at base Hp/Attack to MaxLevel at MaxHp/MaxAttack. Higher
		// levels take the first limit-break tier whose cap reaches the level, starting from the
		// previous tier's cap or, for tier 0, from the base maxima.
		if( MasterData.mstCharacter[ masterId ].MaxLevel >= level )		// 突破前
		{
			beforeLevel = 1;
			beforeHp = MasterData.mstCharacter[ masterId ].Hp;
			beforeAtk = MasterData.mstCharacter[ masterId ].Attack;
			maxL = MasterData.mstCharacter[ masterId ].MaxLevel;
			maxHp = MasterData.mstCharacter[ masterId ].MaxHp;
			maxAtk = MasterData.mstCharacter[ masterId ].MaxAttack;
		}
		else			// 突破後
		{
			for( int i = 0; i < MasterData.mstCharacterRarity[ rarity ].MaxlimitBreakCount; ++i )
			{
				if( MasterData.mstCharacter[ masterId ].limitBreakStatus[ i ].LimitBreakMaxLevel >= level )
				{
					// 突破前のステータスを求める
					if( i == 0 )
					{
						beforeLevel = MasterData.mstCharacter[ masterId ].MaxLevel;
						beforeHp = MasterData.mstCharacter[ masterId ].MaxHp;
						beforeAtk = MasterData.mstCharacter[ masterId ].MaxAttack;
					}
					else
					{
						beforeLevel = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i - 1 ].LimitBreakMaxLevel;			// 突破前のレベル
						beforeHp = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i - 1 ].LimitBreakMaxHp;			// 突破前の体力
						beforeAtk = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i - 1 ].LimitBreakMaxAttack;			// 突破前の攻撃
					}
					
					maxL = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i ].LimitBreakMaxLevel;				// 最大レベル
					maxHp = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i ].LimitBreakMaxHp;					// 最大体力
					maxAtk = MasterData.mstCharacter[ masterId ].limitBreakStatus[ i ].LimitBreakMaxAttack;				// 最大攻撃	
					
					break;
				}
			}
		}
		
		// 突破後のステータスを求める
		int sub = maxL - beforeLevel;
		int sub2 = level - beforeLevel;

		// Linear interpolation rounded up, with the integer product taken before the cast.
		// Example: beforeAtk 100, maxAtk 400, beforeLevel 1, maxL 31 and level 11 give 100 +
		// ceil(300*10/30) = 200; level 12 gives 100 + ceil(3300/30) = 210.
		atk = beforeAtk + (int)System.Math.Ceiling( ( (float)( ( maxAtk - beforeAtk ) * ( sub2 ) ) ) / ( (float)( sub ) ) );
		hp = beforeHp +(int)System.Math.Ceiling( ((float)((maxHp-beforeHp) * (sub2))) / ((float)(sub)) );

		// 親密度による上昇分
		int friendship = UserData.trnUserCharacter[ selectCharaId ].friendshipDegree;
		// The friendship bonus is a fraction of the interpolated value, rounded up: with atk 200
		// and friendship times FriendShipUpAtkRate equal to 0.03, 6 is added for 206.
		float friendshipAtk = atk * friendship * GameSettings.FriendShipUpAtkRate;
		float friendshipHp = hp * friendship * GameSettings.FriendShipUpHpRate;
		atk += (int)System.Math.Ceiling( friendshipAtk );
		hp += (int)System.Math.Ceiling( friendshipHp );

		// 体力
			GameObject.Find( "UI Root/Hp/After" ).GetComponent<UILabel>().text = hp.ToString();
		
		// 攻撃
			GameObject.Find( "UI Root/Atk/After" ).GetComponent<UILabel>().text = atk.ToString();


		int currentKanNum = 0;				// 現在の漢の数( = (レベル÷5)+1)
		int totalKanNum = _kanList.Count;	// 漢の合計値

		// The effect count comes from the gain over the current level: gains of 1–4 give 1, 5–9
		// give 2, 12 gives 3, and anything from 45 up is capped at 10. No gain gives 0.
		int minus = level - currentLevel;

		// レベルアップ見込みが1以上だったら
		if( 0 < minus )
		{
			// (レベル÷5) + 1
			currentKanNum = minus / 5 + 1;

			// 10本より上の分は10本にする
			if( 10 < currentKanNum ){ currentKanNum = 10; }
		}
		else												// レベルダウンだったら
		{
			currentKanNum = 0;
		}

		// Only the shortfall is spawned, from the existing count up to the target, so earlier
		// effects keep their places across calls.
		for( int i = totalKanNum; i < currentKanNum; ++i )
		{
			// 漢
			GameObject kanRes = Resources.Load<GameObject>( string.Format( "CharacterStatusScene/Spine/growup1" ) ) as GameObject;
			GameObject kan = (GameObject)GameObject.Instantiate( kanRes );

			_kanList.Add( kan );

			// アニメーションの名前
			kan.GetComponent<SkeletonAnimation>().AnimationName = "animation";
			// Track 0's end time is shortened by 0.05 seconds right after the animation is
			// assigned.
			kan.GetComponent<SkeletonAnimation>().state.GetCurrent( 0 ).EndTime =  kan.GetComponent<SkeletonAnimation>().state.GetCurrent( 0 ).EndTime - 0.05f;

			// np
			int np = i%4;
			
			float Y = 0.0f;
			float X = 0.0f;
			
			switch ( np )
			{
			case 0:
				Y = UnityEngine.Random.Range( -250.0f, -200.0f );		
				X = UnityEngine.Random.Range( -400.0f, -275.0f );		
				
				break;
				
			case 1:
				Y = UnityEngine.Random.Range( -250.0f, -200.0f );		
				X = UnityEngine.Random.Range( -275.0f, -150.0f );		
				
				break;
				
			case 2:
				Y = UnityEngine.Random.Range( -200.0f, -150.0f );		
				X = UnityEngine.Random.Range( -275.0f, -150.0f );		
				
				break;
				
			case 3:
				Y = UnityEngine.Random.Range( -200.0f, -150.0f );		
				X = UnityEngine.Random.Range( -400.0f, -275.0f );		
				
				break;
				
			default:
				break;
				
			}
			
			// Z follows Y, so Y -250 gives z 22.5 and Y -150 gives z 23.5.
			kan.transform.localPosition = new Vector3( X, Y , (25 + Y/100.0f));
			kan.transform.localScale = new Vector3( 0.5f, 0.5f, 1.0f );			
		}

		// Surplus effects are destroyed from the end of the list down to the target count, which
		// keeps indices valid while removing.
		for( int i = totalKanNum -1 ; currentKanNum <= i;--i )
		{
			GameObject.Destroy(_kanList[i]);
			_kanList.RemoveAt(i);
		}
	}

	/// <summary>
	/// 漢を別の色の物と差し替える演出
	/// </summary>
	public void kanChange()
	{
		// 現在の漢の数を取得
		int kanNum = _kanList.Count;

		string[] animNameArr = new string[ 5 ] { "red", "orange", "green", "blue", "purple" };

		// Walks backwards so RemoveAt(i) never shifts an index still to be visited. Each growup1
		// effect is replaced by a growup3 one at the same position and scale, coloured by index
		// modulo 5 (indices 0 and 5 red, 1 and 6 orange). The replacements are not kept in
		// _kanList, which ends up empty.
		for( int i = kanNum - 1; 0 <= i; i-- )
		{
			GameObject kan = Resources.Load<GameObject>( string.Format( "CharacterStatusScene/Spine/growup3" ) ) as GameObject;
			GameObject child = (GameObject)GameObject.Instantiate( kan );

			// アニメーションの名前
			child.GetComponent<SkeletonAnimation>().AnimationName = animNameArr[ i % animNameArr.Length ];

			// アニメーションブレンド
			child.GetComponent<SkeletonAnimation>().state.GetCurrent( 0 ).Time = 0.5f;

			// 座標
			child.transform.localPosition = _kanList[ i ].transform.localPosition;
			child.transform.localScale = _kanList[ i ].transform.localScale;

			// ポンッ演出を削除
			GameObject.Destroy( _kanList[ i ] );
			_kanList.RemoveAt( i );
		}

		// キャラクター
		int masterId = UserData.trnUserCharacter[ selectCharaId ].mstId;
		
		// 画像を取得・適応
		GameObject charaGo = GameObject.Find( "UI Root/Character" );	

		// サイズを合わせるために複製かな
		GameObject wObj = new GameObject("CharacterMask");
		// The overlay copies the portrait sprite with the same parent, position, scale and size.
		// It is drawn at depth 100 with the text shader at half alpha, and CharacterBuildupFlash
		// then drives its alpha over time.
		UI2DSprite copySprite = wObj.AddComponent<UI2DSprite>();
	
		// 各種設定
		wObj.transform.parent = charaGo.transform.parent;
		wObj.transform.localPosition = charaGo.transform.localPosition;
		wObj.transform.localScale = charaGo.transform.localScale;
		wObj.GetComponent<UIWidget>().depth = 100;
		copySprite.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_PRF, masterId, true);
		copySprite.SetDimensions((int)charaGo.GetComponent<UI2DSprite>().localSize.x, (int)charaGo.GetComponent<UI2DSprite>().localSize.y);		
		copySprite.shader = Shader.Find( "GUI/Text Shader" );
		copySprite.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

		// 点滅シェーダーを追加
		wObj.AddComponent<CharacterBuildupFlash>();
			// タッチ判定へ
			BoxCollider boxCollider = wObj.AddComponent<BoxCollider>();
			// The collider is in the overlay's local space, whose scale was copied from the
			// portrait (0.7 after Start). Dividing by 0.7 makes the box 960×640 in the parent's
			// units, and a center of minus the portrait position cancels the overlay's own offset,
			// centring the box on the parent's origin.
			float CollScale = 0.7f;
			boxCollider.size = new Vector3(960/CollScale, 640/CollScale);
			boxCollider.center = new Vector3( -charaGo.transform.localPosition.x/CollScale , -charaGo.transform.localPosition.y/CollScale );

		// キーン演出を設定
		GameObject flashRsc = Resources.Load<GameObject>( string.Format ( "CharacterStatusScene/Spine/growup2" ) ) as GameObject;
		GameObject flash = (GameObject)GameObject.Instantiate( flashRsc );
		
		// LvUpした際に出る「金」のキーン演出
		flash.GetComponent<SkeletonAnimation>().AnimationName = "default";
		
		// アニメーションブレンド
		flash.GetComponent<SkeletonAnimation>().state.GetCurrent( 0 ).Time = 0.5f;
		// The gold flash effect is placed at a fixed position and scale, independent of where the
		// effects were spawned.
		flash.transform.localPosition = new Vector3( -274, -216, 2 );
		flash.transform.localScale = new Vector3( 0.6f, 0.6f, 1.0f );

		// ボイスを再生する
		isPlayVoice = false;
		// Starts the 2-second countdown that Update waits out before loading the voice.
		// isPlayVoice is cleared so a repeated kanChange can play it again.
		PlayVoiceTime = 2.0f;
		animStart = true;

		// Se再生
		SoundSwitchManager.playSE(SoundManager.SE.CHARACTER_LVUP);
	}
}
