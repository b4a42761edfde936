/*
 * Plays a timed reveal for each character ID in a list, one after another: portrait, status
 * background, name, comment, a status icon and Spine effects. init stores the list and starts
 * initSpine, which loads effect skeletons from an asset bundle and then asks ResourceManager for
 * the limit-break animation. That load's callback clears _animeStart, and the next Update sets up
 * the first character. From then on, each Update runs updateChara with the elapsed _courseTime and
 * sets _end after 7 seconds. nextCheck, polled from outside, either reports that every character
 * has been shown or clears _animeStart again so Update sets up the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using System.Linq;

//----------------------------------------------------------------------
// キャラ獲得やレベルアップ演出クラス
//----------------------------------------------------------------------

public class BattleCharaGet : MonoBehaviour
{
	private BattleResultControl _resultControl;          // 戦闘結果処理用クラス

	/// <summary>
	/// Layer given to the portrait, background, text and every created effect object; the
	/// limit-break callback also uses the value 15.
	/// </summary>
	private const int DRAW_LAYER = 15;

	/// <summary>
	/// Base x and y scale of the portrait; updateChara multiplies it, up to 1.8 × 64 = 115.2 at the
	/// end of a reveal.
	/// </summary>
	private const float CHARA_BASE_SCALE = 64f;

	/// <summary>
	/// Character IDs to reveal, in order; _drawCharaCount indexes the next one, so it equals the
	/// number already started.
	/// </summary>
	private List<int> _getCharaList;

	private int _drawCharaCount = 0;

	/// <summary>
	/// Starts true, so nothing plays until the limit-break load callback clears it; Update sets up
	/// a character whenever it is false and sets it back to true.
	/// </summary>
	private bool _animeStart = true;
	/// <summary>
	/// Set once _courseTime passes 7 seconds; nextCheck clears it while characters remain.
	/// </summary>
	private bool _end = false;

	/// <summary>
	/// Child objects found by path; Icon's children are the three status icons, of which at most
	/// one is shown per character.
	/// </summary>
	private GameObject _Chara;
	private GameObject _Bg;
	private GameObject _Text;
	private GameObject _Icon;
	private GameObject _New;
	private GameObject _AddLevel;
	private GameObject _AddExp;

	/// <summary>
	/// Limit-break Spine object handed over by ResourceManager.loadSpine; null until that callback
	/// runs.
	/// </summary>
	private GameObject _limitBreak;

	/// <summary>
	/// Seconds since the current character was set up; all of updateChara's timing reads it.
	/// </summary>
	private float _courseTime;

	/// <summary>
	/// Makes the status icon animation and the limit-break effect start only once per character.
	/// </summary>
	private bool _iconAnimeFlg;

	/// <summary>
	/// Set when the user's limit-break count rose, so the break effect plays together with the
	/// icon.
	/// </summary>
	private bool _limitBreakFlag;

	/// <summary>
	/// The three dictionaries share keys: the name of each skeleton JSON loaded from the bundle.
	/// </summary>
	private Dictionary<string, GameObject> _effectList = new Dictionary<string, GameObject>();
	private Dictionary<string, SkeletonAnimation> _effectAnimationList = new Dictionary<string, SkeletonAnimation>();
	private Dictionary<string, SkeletonDataAsset> _effectDataAssetList = new Dictionary<string, SkeletonDataAsset>();

	/// <summary>
	/// Working values rewritten by updateChara each frame and then copied to the portrait.
	/// </summary>
	private Vector3 _charaPos = new Vector3();
	private Vector3 _charaScale = new Vector3();

	private Color _charaColor = new Color();

	/// <summary>
	/// Local z per effect name; the portrait's -1.055 falls between break_single_chara.json (-1.05)
	/// and Spiral.json (-1.06).
	/// </summary>
	private Dictionary<string, float> _drawPosZ = new Dictionary<string, float>();

	private bool _onMouse;
	private int _onPressCounter;

	private void Start()
	{	
		_onMouse = false;

		_Chara = transform.FindChild("Chara").gameObject;
		_Bg = transform.FindChild("Bg").gameObject;
		_Text = transform.FindChild("Text").gameObject;
		_Icon = transform.FindChild("Icon").gameObject;
		_New = transform.FindChild("Icon/New").gameObject;
		_AddLevel = transform.FindChild("Icon/AddLevel").gameObject;
		_AddExp = transform.FindChild("Icon/AddExp").gameObject;

		// Only z is fixed here; updateChara writes x and y every frame.
		_charaPos.z = -1.055f;
		_charaScale.z = 1.0f;
	}
	
	private void Update()
	{
		// Set-up for the next character runs in the first frame after _animeStart was cleared.
		if (false == _animeStart)
		{
			Debug.Log("アニメ");
			_animeStart = true;

			_Chara.layer = DRAW_LAYER;
			_Bg.layer = DRAW_LAYER;
			_Text.layer = DRAW_LAYER;

			// Only from the second character on is there a previous portrait and background whose
			// textures can be released.
			if(0 != _drawCharaCount)
			{
				ResourceManager.textureOneRelease( Application.loadedLevelName , _Chara.GetComponent< SpriteRenderer >().sprite );
				ResourceManager.textureOneRelease( Application.loadedLevelName , _Bg.GetComponent< SpriteRenderer >().sprite );
			}


			_courseTime = 0.0f;

			// Takes the next ID and advances the counter, which nextCheck compares with the list
			// length.
			int charaID =  _getCharaList[ _drawCharaCount++ ];
			string name = MasterData.mstCharacter[ charaID ].Name;
			string word = MasterData.mstCharacter[ charaID ].Word;
			int rarity = MasterData.mstCharacter[ charaID ].Rarity;
			int limitBreak = MasterData.mstCharacter[ charaID ].EventLimitBreakFlag;

			Debug.Log("charaID:" + charaID + "   name:" + name);

			// Indexed by (EventLimitBreakFlag * 5 + Rarity) - 1; for example flag 1 and rarity 3
			// give index 7, "HR2". Rarity 1 to 5 with a flag of 0 to 2 keeps the index inside the
			// 15 entries.
			string[] animationNameTable = new string[]
			{
				"N"
				,"R"
				,"HR"
				,"SR"
				,"LR"
				,"N"
				,"R"
				,"HR2"
				,"SR2"
				,"LR2"
				,"N"
				,"R"
				,"HR3"
				,"SR3"
				,"LR3"
			};

			// Reactivates every effect without looping, so each character gets a fresh run of all
			// of them.
			foreach(string name2 in _effectDataAssetList.Keys)
			{
				_effectList[ name2 ].SetActive(true);
				SkeletonData skeletonData = _effectDataAssetList[ name2 ].GetSkeletonData(true);
				_effectAnimationList[ name2 ].loop = false;

				if ("5_InRibbon2.json" == name2)
				{
					_effectAnimationList[ name2 ].AnimationName = animationNameTable[ (limitBreak * 5 + rarity) - 1];
					
				}
				else
				{
					// Other effects play their first animation; the loop exits after one pass, and
					// a skeleton with no animations keeps its previous name.
					List<Spine.Animation> animeList = skeletonData.animations;
					for (int i = 0; i < animeList.Count;i++ )
					{
						_effectAnimationList[ name2 ].AnimationName = skeletonData.animations[i].name;
						break;
						
					}
				}

				_effectAnimationList[ name2 ].Reset();

			}

		
			//キャラ画像


			Sprite sprite;

			sprite = ResourceManager.loadSprite(
				ResourceManager.FileType.CHARA_PRF, 
				charaID,new Vector2(0.5f, 0.5f),
				true
				);

			_Chara.GetComponent<SpriteRenderer>().sprite = sprite;

			//キャ情報背景画像
			sprite = ResourceManager.loadSprite(
				ResourceManager.FileType.STATUS_BG,
				MasterData.mstCharacter[charaID].Attribute,
				MasterData.mstCharacter[charaID].Rarity ,
				true
				);

			_Bg.GetComponent<SpriteRenderer>().sprite = sprite;

			//文字
			_Text.transform.FindChild("Name").GetComponent<UILabel>().text = name;
			_Text.transform.FindChild("Comment").GetComponent<UILabel>().text = word;



			// Icons are cleared first, and then the user data decides which one, if any, this
			// character gets.
			_Icon.GetComponent<UnityEngine.Animation>().Stop("KiraScoutIcon_2");
			_limitBreakFlag = false;
			_New.SetActive(false);
			_AddLevel.SetActive(false);
			_AddExp.SetActive(false);
			// Uses the first owned-character entry whose mstId matches; if none matches, all three
			// icons stay hidden.
			foreach (KeyValuePair<int, TrnUserCharacter> item in UserData.trnUserCharacter)
			{

				TrnUserCharacter data = item.Value;
				if (charaID != data.mstId)
				{
					continue;
				}

				Debug.Log("limitBreakCount:" + data.limitBreakCount);
				Debug.Log("beforelimitBreakCount:" + data.beforelimitBreakCount);


				// With no limit break, New is shown only when newFlg is 1.
				if (0 == data.limitBreakCount)
				{
					//New
					if (1 == data.newFlg)
					{
						_New.SetActive(true);
					}
				}
				else
				{
					// A count above the one before the battle shows "+count" and queues the break
					// effect; for example, before 1 and now 2 gives "+2". Otherwise the Exp icon
					// is shown.
					if (data.beforelimitBreakCount < data.limitBreakCount)
					{
						//+1
						_AddLevel.SetActive(true);
						_AddLevel.transform.FindChild("Num").GetComponent<UILabel>().text = "+" + data.limitBreakCount;

						_limitBreakFlag = true;
					}
					else
					{
						//Exp
						_AddExp.SetActive(true);
					}
				}

				break;
			}

			// The icon parent stays hidden until updateChara plays its animation at 4 seconds.
			_Icon.SetActive(false);

			//Limit
			_limitBreak.SetActive(false);
			_iconAnimeFlg = false;
		}

		//キャラ
		updateChara();
		// Time advances after updateChara, so the first frame of each character is drawn at time
		// 0.
		_courseTime += Time.deltaTime;
		
		// After 7 seconds the character counts as finished; the portrait holds its final pose
		// while waiting for nextCheck.
		if(7.0f < _courseTime)
		{
			_end = true;
		}
		
		if(0 < _onPressCounter)
		{
			_onPressCounter--;
		}

	}

	/// <summary>
	/// Destroys the effect objects created by initSpine and hands their skeleton data back to
	/// ResourceManager; _limitBreak is not destroyed here.
	/// </summary>
	void OnDestroy()
	{
		//destroy
		foreach(string key in _effectList.Keys)
		{
			Destroy(_effectList[ key ]);
			ResourceManager.animeDataDestroy(_effectDataAssetList[ key ]);
		}
		
		_effectList.Clear();
	}

	
	//-----------------------------------------------------------
	// 何かきて良い?
	//-----------------------------------------------------------
	public bool nextCheck()
	{
		// Returns true only when the current character has finished and no IDs remain. When more
		// remain, it restarts the cycle and still returns false, so it must be called repeatedly.
		if(true == _end)
		{
			Debug.Log("_getCharaList.Count:" + _getCharaList.Count);
			Debug.Log("_drawCharaCount:" + _drawCharaCount);
			if(_getCharaList.Count <= _drawCharaCount)
			{
				//終了
				return true;
			}
			else
			{
				//続行
				_end = false;
				_animeStart = false;
			}

		}
		
		return false;

	}
	
	//-----------------------------------------------------------
	// 初期化
	//-----------------------------------------------------------
	public void init(BattleResultControl resultControl, List<int> getCharaList)
	{

		_resultControl = resultControl;
		_getCharaList = getCharaList;

		_drawCharaCount = 0;

		// The coroutine runs on its own; the rest of init does not wait for it.
		StartCoroutine(initSpine());

		// The icon objects are looked up here as well as in Start, so these lines work even when
		// init is called before Start has run.
		_Icon = transform.FindChild("Icon").gameObject;
		_New = transform.FindChild("Icon/New").gameObject;
		_AddLevel = transform.FindChild("Icon/AddLevel").gameObject;
		_AddExp = transform.FindChild("Icon/AddExp").gameObject;

		_Icon.transform.localPosition = new Vector3(12, 96);

		_New.GetComponent<UI2DSprite>().sprite2D =  Resources.Load<Sprite>("ScoutScene/Icon/icon_status_new");
		_AddLevel.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ScoutScene/Icon/icon_status_+");
		_AddExp.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ScoutScene/Icon/icon_status_exp");
		

		_New.GetComponent<UI2DSprite>().SetDimensions(158, 152);
		_AddLevel.GetComponent<UI2DSprite>().SetDimensions(158, 152);
		_AddExp.GetComponent<UI2DSprite>().SetDimensions(158, 152);

		_New.SetActive(false);
		_AddLevel.SetActive(false);
		_AddExp.SetActive(false);
	}
	
	
	//-----------------------------------------------------------
	// spine初期化
	//-----------------------------------------------------------
	private IEnumerator initSpine()
	{
		Debug.Log("initSpine");
		
		//描画順テーブル
		_drawPosZ["5_InRibbon2.json"] = -1.10f;
		_drawPosZ["4_memo2.json"] = -1.09f;
		_drawPosZ["3_light_front2.json"] = -1.08f;
		_drawPosZ["light_front2.json"] = -1.07f;
		_drawPosZ["Spiral.json"] = -1.06f;
		_drawPosZ["break_single_chara.json"] = -1.05f;
		_drawPosZ["1_light_bg2.json"] = -1.04f;
		_drawPosZ["light_bg.json"] = -1.03f;
		_drawPosZ["Spiral2.json"] = -1.02f;
		_drawPosZ["light_front.json"] = -1.01f;
		_drawPosZ["chara_bg.json"] = -1.00f;
		
		string filePath = string.Empty;

		filePath = "file://" + ResourceManager.SAVE_BASE_PATH() + ResourceManager.SAVE_PATH + "battle/battle_result/battle_chara_get.unity3d";
		
		List<Material> materialArray = new List<Material>();
		List<TextAsset> atlas = new List<TextAsset>();
		List<TextAsset> json = new List<TextAsset>();
		List<AtlasAsset> atlasData = new List<AtlasAsset>();
		
		using(WWW www = new WWW(filePath))
		{
			// Polls once per frame until the download finishes.
			while(www.isDone == false)
			{
				yield return null;
			}

			// On an error nothing is collected, so no effects are created, but the limit-break
			// load below still runs and starts the reveal.
			if(www.error == null)
			{
				AssetBundle bundle = www.assetBundle;

				// ここでmaterial , Atlas , jsonを別々で取得する
				UnityEngine.Object[] ob = bundle.LoadAll();
				// Sorts the bundle's contents by type and name. A name containing ".atlas" takes
				// priority over ".json", and a match at position 0 does not count because the test
				// is greater than 0.
				for(int i = 0 ; i < ob.Length ; i ++)
				{
					// Materialを取得
					if(ob[ i ].GetType() == typeof(Material))
					{   
						Material material = (Material)ob[ i ];
						Debug.Log("material.name:" + material.name);
						materialArray.Add(material);
					}

					
					if(ob[ i ].GetType() == typeof(TextAsset))
					{
						//atlasXMLを取得する
						TextAsset textAsset = (TextAsset) ob[ i ];
						if( 0 < textAsset.name.IndexOf(".atlas"))
						{
							Debug.Log("atlas text.name:" + textAsset.name);
							atlas.Add(textAsset);
						}

						//jsonを取得する	
						else if( 0 < textAsset.name.IndexOf(".json"))
						{
							Debug.Log("json text.name:" + textAsset.name);
							json.Add(textAsset);
						}
					}
				}
				// Unload(false) frees the bundle but keeps the loaded assets, which the skeletons
				// below still use.
				bundle.Unload(false);

			}
			else
			{
				yield return null;
			}
		}
		
		
		//atlasAsset生成
		for(int i = 0 ; i < atlas.Count ; i ++)
		{
			//２ファイルあったりするのでそのために空のデータにどんどん入れて行くのが正解
			AtlasAsset atlasAsset = new AtlasAsset();
			// Each atlas receives every material from the bundle.
			atlasAsset.atlasFile = atlas[ i ];
			atlasAsset.materials = new Material[materialArray.Count];
			for(int j = 0 ; j < materialArray.Count ; j ++)
			{
				Debug.Log("マテリアルセット");
				atlasAsset.materials[ j ] = materialArray[ j ];
			}
			atlasData.Add(atlasAsset);
		}
	
		
		//Json個数ループ
		for(int i = 0 ; i < json.Count ; i ++)
		{

			// Each JSON becomes its own GameObject named after the asset, with a SkeletonDataAsset
			// that refers to every atlas.
			string objectName = json[ i ].name;
		
			//gameobjectを生成
			GameObject createGameObject= new GameObject(objectName);
			SkeletonDataAsset skeletoDataAsset = new SkeletonDataAsset();
			

			createGameObject.layer = DRAW_LAYER;
			createGameObject.transform.parent = transform;
			createGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			
			// Names missing from _drawPosZ keep the position they got when parented.
			if(true == _drawPosZ.ContainsKey(objectName))
			{
				createGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, _drawPosZ[ objectName ]);
			}

			skeletoDataAsset.skeletonJSON = json[i];
			skeletoDataAsset.atlasAssets = new AtlasAsset[atlasData.Count];
			for(int j = 0 ; j < atlasData.Count ; j ++)
			{
				Debug.Log("アトラスセット");
				skeletoDataAsset.atlasAssets[ j ] = atlasData[ j ];
			}
			
			SkeletonAnimation animation = createGameObject.AddComponent<SkeletonAnimation>();

			animation.skeletonDataAsset = skeletoDataAsset;
			// Empty mix lists, so no crossfade pairs are defined between animations.
			skeletoDataAsset.fromAnimation = new string[]
			{
			};
			skeletoDataAsset.toAnimation = new string[]
			{
			};
			//reset
			animation.Reset();
			_effectList[ objectName ] = createGameObject;
			_effectDataAssetList[ objectName ] = skeletoDataAsset;
			_effectAnimationList[ objectName ] = animation;
			
			// Hidden until Update sets up a character.
			createGameObject.SetActive(false);
		}
		
		//break
		Action< GameObject > callback1 = (GameObject _break2) =>
		{

			int drawLayer = 15;
			_break2.layer = drawLayer;
			_break2.transform.parent = transform;
			_break2.transform.localPosition = new Vector3(-208, 302, -1.20f);
			_break2.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
			_break2.name = "break";
			
			SkeletonAnimation animation2 = _break2.GetComponent<SkeletonAnimation>();

			animation2.Reset();
			animation2.loop = false;
			animation2.gameObject.SetActive(false);
			animation2.AnimationName = "break2";

			_limitBreak = _break2;

			_animeStart = false;

			return;
		};
		
		// The callback places the limit-break object at (-208, 302) with a 0.7 scale, hides it
		// with break2 selected and stores it in _limitBreak. It then clears _animeStart, which
		// lets Update set up the first character.
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, 1, callback1);

		Debug.Log("initSpine end");

		yield return null;
	}



	//------------------------------------------
	// キャラ更新
	//------------------------------------------
	public void updateChara()
	{
		//キャラ
		if(3.5333 > _courseTime)
		{
			//0.0s -> 3.53s
			_charaScale.x = CHARA_BASE_SCALE;
			_charaScale.y = CHARA_BASE_SCALE;
		}
		else if(3.5666 > _courseTime)
		{
			//3.53s -> 3.56s
			float diffTime = 0.03330016f;
			float nowTime = _courseTime - 3.5333f;
			// Scale grows linearly from 1 to 1.4 over about 0.033 s. At 3.55 s, nowTime is about
			// 0.0167, so scale is about 1.2 and the portrait about 76.8.
			float scale = 1 + (0.4f * (nowTime / diffTime));
			_charaScale.x = CHARA_BASE_SCALE * scale;
			_charaScale.y = CHARA_BASE_SCALE * scale;
		}
		else if(4.0666 > _courseTime)
		{
			//3.56s -> 4.06s
			_charaScale.x = (CHARA_BASE_SCALE * 1.4f);
			_charaScale.y = (CHARA_BASE_SCALE * 1.4f);
		}
		else if(4.4 > _courseTime)
		{
			//4.06s -> 4.40s
			float diffTime = 0.33340025f;
			float nowTime = _courseTime - 4.0666f;
			// Second ramp from 1.4 to 1.8 over about 0.33 s, ending at 4.4 s, where the else
			// branch holds 1.8.
			float scale = 1.4f + (0.4f * (nowTime / diffTime));
			_charaScale.x = (CHARA_BASE_SCALE * scale);
			_charaScale.y = (CHARA_BASE_SCALE * scale);
		}
		else
		{
			_charaScale.x = (CHARA_BASE_SCALE * 1.8f);
			_charaScale.y = (CHARA_BASE_SCALE * 1.8f);
		}

		// Position makes two quick left-right shakes to x = -9.05 between 1.67 s and 1.93 s, then
		// two 50-unit hops up from y = -57.33 between 2.6 s and 3.07 s, then slides to x = 250
		// between 4.07 s and 4.4 s.
		if(1.6666 > _courseTime)
		{
			_charaPos.x = 0;
			_charaPos.y = -57.33f;
		}
		else if(1.7333 > _courseTime)
		{
			float diffTime = 0.06669998f;
			float nowTime = _courseTime - 1.6666f;
			// At 1.7 s, nowTime is 0.0334, about half of diffTime, so x is about -4.5.
			float diffX = -9.05f * (nowTime / diffTime);
			_charaPos.x = 0 + diffX;
			_charaPos.y = -57.33f;
		}
		else if(1.8 > _courseTime)
		{
			float diffTime = 0.06669998f;
			float nowTime = _courseTime - 1.7333f;
			float diffX = 9.05f * (nowTime / diffTime);
			_charaPos.x = -9.05f + diffX;
			_charaPos.y = -57.33f;
		}
		else if(1.8666 > _courseTime)
		{
			float diffTime = 0.066600084f;
			float nowTime = _courseTime - 1.8f;
			float diffX = -9.05f * (nowTime / diffTime);
			_charaPos.x = 0 + diffX;
			_charaPos.y = -57.33f;
		}
		else if(1.9333 > _courseTime)
		{
			float diffTime = 0.06669998f;
			float nowTime = _courseTime - 1.8666f;
			float diffX = 9.05f * (nowTime / diffTime);
			_charaPos.x = -9.05f + diffX;
			_charaPos.y = -57.33f;
		}
		else if(2.6 > _courseTime)
		{
			_charaPos.x = 0;
			_charaPos.y = -57.33f;
		}
		else if(2.7333 > _courseTime)
		{
			//2.6s
			float diffTime = 0.13330007f;
			float nowTime = _courseTime - 2.6f;
			float diffY = 50.0f * (nowTime / diffTime);
			_charaPos.x = 0;
			_charaPos.y = -57.33f + diffY;
		}
		else if(2.8666 > _courseTime)
		{
			//2.73s
			float diffTime = 0.13330007f;
			float nowTime = _courseTime - 2.7333f;
			float diffY = -50.0f * (nowTime / diffTime);
			_charaPos.x = 0;
			// -7.33 is the top of the hop, -57.33 + 50.
			_charaPos.y = -7.33f + diffY;
		}
		else if(2.9666 > _courseTime)
		{
			float diffTime = 0.099999905f;
			float nowTime = _courseTime - 2.8666f;
			float diffY = 50.0f * (nowTime / diffTime);
			_charaPos.x = 0;
			_charaPos.y = -57.33f + diffY;
		}
		else if(3.0666 > _courseTime)
		{
			float diffTime = 0.10000014f;
			float nowTime = _courseTime - 2.9666f;
			float diffY = -50.0f * (nowTime / diffTime);
			_charaPos.x = 0;
			_charaPos.y = -7.33f + diffY;
		}
		else if(4.0666 > _courseTime)
		{
			//4.06s
			_charaPos.x = 0;
			_charaPos.y = -57.33f;
		}
		else if(4.4 > _courseTime)
		{
			//4.06ｓ該当したので
			float diffTime = 0.33340025f;
			float nowTime = _courseTime - 4.0666f;
			float diffX = 250 * (nowTime / diffTime);
			_charaPos.x = 0 + diffX;
			_charaPos.y = -57.33f;
		}
		else
		{
			_charaPos.x = 250;
			_charaPos.y = -57.33f;
		}

		
		//キャラ色
		if(0.6666 > _courseTime)
		{
			// Until 0.67 s the portrait is fully transparent black. Its rgb stays 0 while alpha
			// rises, so it first appears as a dark silhouette.
			_charaColor.a = 0f;
			_charaColor.r = 0f;
			_charaColor.g = 0f;
			_charaColor.b = 0f;
		}
		else if(1.0666 > _courseTime)
		{
			float diffTime = 0.39999998f;
			float nowTime = _courseTime - 0.6666f;
			float rate = nowTime / diffTime;
			// Alpha reaches 0.25 at 1.07 s, then 1 at 1.57 s.
			_charaColor.a =  0.25f * rate;	// ｱﾙﾌｧ
		}
		else if(1.5666 > _courseTime)
		{
			float diffTime = 0.5f;
			float nowTime = _courseTime - 1.0666f;
			float rate = nowTime / diffTime;
			_charaColor.a =  0.25f + 0.75f * rate;	// ｱﾙﾌｧ
		}
		else if(3.0666 > _courseTime)
		{
			_charaColor.a = 1f;
		}
		else if(3.3333 > _courseTime)
		{
			float diffTime = 0.26670003f;
			float nowTime = _courseTime - 3.0666f;
			float rate = nowTime / diffTime;
			// Fades out from 3.07 s to 3.33 s and stays hidden until 3.57 s, when the first scale
			// jump ends.
			_charaColor.a =  1f - 1 * rate;	// ｱﾙﾌｧ
		}
		else if(3.5666 > _courseTime)
		{
			_charaColor.a = 0f;
		}
		else
		{
			// From 3.57 s the full-colour portrait is shown; rgb goes back to 0 in the first
			// branch when the next character starts at time 0.
			_charaColor.a = 1.0f;
			_charaColor.r = 1.0f;
			_charaColor.g = 1.0f;
			_charaColor.b = 1.0f;
		}

		// Every branch above sets x and y, and z stays -1.055 from Start.
		_Chara.transform.localScale = _charaScale;
		_Chara.transform.localPosition = _charaPos;
		_Chara.GetComponent<SpriteRenderer>().color = _charaColor;
		
		//テキスト
		if(165 / 30.0f > _courseTime	)
		{
			// Name and comment stay hidden until 165 / 30 = 5.5 s.
			_Text.SetActive(false);
		}
		else
		{
			_Text.SetActive(true);
		}
		
		//アイコン
		if(false == _iconAnimeFlg && 120 / 30.0f < _courseTime)
		{
			// From 120 / 30 = 4.0 s the icon animation starts, once per character.
			_iconAnimeFlg = true;

			//Animationの再生
			_Icon.SetActive(true);
			_Icon.GetComponent<UnityEngine.Animation>().Play("KiraScoutIcon_2");

			//リミットブレイクがあったらここで
			if (true == _limitBreakFlag)
			{
				_limitBreakFlag = false;
				_limitBreak.SetActive(true);
				SkeletonAnimation anime2 = _limitBreak.GetComponent<SkeletonAnimation>();
				anime2.Reset();
				anime2.loop = false;
				anime2.AnimationName = "break2";

				// Advances the break animation by 2.5 seconds at once, so it begins part way
				// through.
				_limitBreak.GetComponent<SkeletonAnimation>().state.Update(2.5f);
			}
		}

	}
}
