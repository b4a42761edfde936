/*
 * Shows a loading screen with a random gameplay tip, kept across scene loads as a single instance.
 * Start reads tips from tips.txt or falls back to the built-in _strArray, optionally lays out a
 * title, character portrait, name and rarity icons from tips_ui_param.txt, and picks a random tip.
 * Taps cycle tips until end() switches the screen to ready and pauses time; the next tap then runs
 * the callback from setCallBack, removes the screen, resumes time and starts the battle bus.
 * destroy() removes it without those steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//using UnityChan;

public class TipsLoading : MonoBehaviour
{
  /// <summary>
  /// Set in Start rather than Awake, so static calls made before the first Start returns find no
  /// instance and do nothing.
  /// </summary>
  private static TipsLoading _instance;
  private bool _onMouse;
  private bool _onReady;
  [SerializeField] private UILabel _tipsTitle;
  [SerializeField] private UILabel _tips;
  [SerializeField] private SpriteRenderer _ballon;
  [SerializeField] private SpriteRenderer _navi;
  [SerializeField] private UI2DSprite _nameBase;
  [SerializeField] private UILabel _name;
  [SerializeField] private GameObject _rarityBase;
  [SerializeField] private UI2DSprite[] _rarityArray;

  /// <summary>
  /// Taken from the first number of the UI parameter file: Navi leaves the scene's own character in
  /// place, while the negative values pick a random character from master data out of every key,
  /// only the listed ids, or every key except the listed ids.
  /// </summary>
  public enum ChacterType : int
  {
    Navi = 0,
    Friends_All = -1,
    Friends_Target = -2,
    Friends_Mask = -3,
  }
  /// <summary>
  /// Line index in tips_ui_param.txt for each block of layout data.
  /// </summary>
  public enum UiDataType : int
  {
    Character_Target = 0,
    Character_Scale,
    Size_Position,
    Name_Base_Param,
    Name_Param,
    Rarity_Param,
    Ballon_Param,
    Title_Param,
    Tips_Param,
  }
  private ChacterType _chacterType = ChacterType.Navi;
  private List<int> _chacterTargets = new List<int>();
  private int _raritySpace = 0;
  private List<Vector3> _chacterSizePositions = new List<Vector3>();
  private UnityEngine.Sprite _raritySprite = null;
  private SkeletonAnimation _anime;
  private GameObject _loadingObj;
  private GameObject _readyObj;
  private System.Action _callBack;
  private int _tipsNo = 0;
  private int _onPressCounter;
  /// <summary>
  /// True while tips are in title,body form; cleared when a tip lacks exactly one comma or the UI
  /// parameter file is empty, in which case the title, name and rarity widgets are hidden.
  /// </summary>
  private bool _isNewStyle = true;
  private int _characterScale = 150;
  /// <summary>
  /// Used for display only when tips.txt yields nothing, but its length also gates the early return
  /// in Start and tap cycling in OnPress.
  /// </summary>
  private string[] _strArray = new[] {
    "■属性\n\n属性には相性があります。敵が強い時は属性を意識してパーティを組みましょう！\nフレンズの属性カラーと同じ体色の敵に有利です！"
    ,"■スキル\n\nスキルゲージが溜まったらスキル発動のチャンス！\n使いドコロを見極めて戦いを有利に進めましょう！"
    ,"■アクセサリ\n\nキャラクターにアクセサリを持たせることで、ステータスが向上します！\n忘れずに装備させましょう！"
    ,"■強化\n\nストックEXPを使用することで、キャラクターを強化することができます！\nこまめに強化しましょうね！"
    ,"■ジャパリバス\n\nゴールドを消費してジャパリバスを強化することで、各種ステータスが向上します！\n有利に戦えるようになりますよ！"
    ,"■地形効果\n\nキャラクターには得意な地形、不得意な地形があります。ステータスが上下するので、攻略するクエストの地形を確認しておきましょう！"
    ,"■夜行性\n\n夜行性キャラクターは、夜間のクエストでステータスが向上します！"
    ,"■けもリンク\n\n二人以上連続でスキルを発動させることで、けもリンクが発生します。戦況を一気に覆すチャンス！"
    ,"■フレンド\n\nクエスト中に一度だけ、フレンドのパーティを呼ぶことが出来ます。\n使用するタイミングに注意しましょう！"
    ,"■KP（けもパワー）について\n\n時間経過や、敵を倒すことでKPが溜まります。KPはよく考えて使いましょう！\nどのタイミングで、何をするために使うかがポイントです！"
    ,"■野生解放\n\nレアリティに応じた野生解放アイテムを使うことで、キャラクターのLV上限を増やします！\nお気に入りのフレンズをより強くしてあげましょう！"
    ,"■スカウト\n\nスカウトで強力なフレンズをゲットしましょう！\nレアリティの高いフレンズがそろう、キラキラスカウトがおすすめ！"
   };

  /// <summary>
  /// Filled from tips.txt; bodies and their titles share indices.
  /// </summary>
  private string[] _resStrArray = new string[0];
  private string[] _resTitleArray = new string[0];
  // Use this for initialization
  void Start()
  {
    // Only the first instance survives: a later copy destroys its whole parent object, and the
    // survivor's parent is kept alive across scene loads.
    if(_instance){
      Destroy(transform.parent.gameObject);
      return;
    }
    _instance = this;
    DontDestroyOnLoad (transform.parent.gameObject);
    _isNewStyle = true;
    _onMouse = false;
    _onReady = false;
    _callBack = null;
    // Fixed child paths under this object; the animation and the two text objects are toggled
    // later by endSet.
    _anime = gameObject.transform.FindChild("Line/Root/ConnectingChara").GetComponent<SkeletonAnimation>();
    _loadingObj = gameObject.transform.FindChild("Line/Root/ConnectingText").gameObject;
    _readyObj = gameObject.transform.FindChild("Line/Root/Ready").gameObject;

    // An empty result sends Start to the built-in tip list.
    string tipsBuff = ResourceManager.loadSenarioScript("battle/battle_main/tips.txt");
    if(0 < tipsBuff.Length){
      Debug.Log(tipsBuff);
      // Each '<' starts a tip chunk; in each chunk the first line is dropped and the rest rejoined
      // with newlines. In new style the remainder must split on ',' into exactly two parts:
      // "x\nA,B\nC" gives title "A" and body "B\nC". A chunk with no comma or several commas is
      // kept whole as the body with an empty title, and it switches new style off for itself and
      // every later chunk; chunks split earlier keep their titles.
      _resStrArray = tipsBuff.Split('<');
      _resTitleArray = new string[_resStrArray.Length];
      Debug.Log("_resStrArray:" + _resStrArray.Length);
      for(int i=0;i<_resStrArray.Length;i++){
        string[] resBuffs = _resStrArray[i].Split('\n');
        string resBuff = string.Empty;
        bool tag = false;
        for(int j=1;j<resBuffs.Length;j++){
          if(tag){ resBuff += "\n"; }
          resBuff += resBuffs[j];
          tag = true;
        }
        if(false == _isNewStyle){
          _resTitleArray[i] = string.Empty;
          _resStrArray[i] = resBuff;
        } else {
          string[] resBuffs2 = resBuff.Split(',');
          if(2 == resBuffs2.Length){
            _resTitleArray[i] = resBuffs2[0];
            _resStrArray[i] = resBuffs2[1];
          } else {
            _resTitleArray[i] = string.Empty;
            _resStrArray[i] = resBuff;
            _isNewStyle = false;
          }
        }
      }
    } else {
      // With no tips file, new style stays on only if every built-in tip splits into exactly two
      // comma parts.
      if(_isNewStyle){
        for(int i=0;i<_strArray.Length;i++){
          string[] resBuffs = _strArray[i].Split(',');
          if(2 != resBuffs.Length){
            _isNewStyle = false;
            break;
          }
        }
      }
    }    

    if(_isNewStyle){
      // Layout parameters are read only in new style; an empty result takes the else branch that
      // hides the extra widgets.
      string tipsUiBuff = ResourceManager.loadSenarioScript("battle/battle_main/tips_ui_param.txt");
      if(0 < tipsUiBuff.Length){
        string[] uiLineBuffs = tipsUiBuff.Split('\n');
        _chacterTargets.Clear();
        if(0 < uiLineBuffs.Length){
          string[] uiChacterBuffs = uiLineBuffs[(int)UiDataType.Character_Target].Split(',');
          _chacterType = (ChacterType)int.Parse(uiChacterBuffs[0]);
          for(int i=1;i<uiChacterBuffs.Length;i++){
            _chacterTargets.Add(int.Parse(uiChacterBuffs[i]));
          }
        }
        if((int)UiDataType.Character_Scale < uiLineBuffs.Length){
          _characterScale = int.Parse(uiLineBuffs[(int)UiDataType.Character_Scale]);
        }
        _chacterSizePositions.Clear();
        if((int)UiDataType.Size_Position < uiLineBuffs.Length){
          string[] uiSizeBuffs = uiLineBuffs[(int)UiDataType.Size_Position].Split(' ');
          for(int i=0;i<uiSizeBuffs.Length;i++){
            string[] uiValueBuffs = uiSizeBuffs[i].Split(',');
            int xValue = int.Parse(uiValueBuffs[0]);
            int yValue = int.Parse(uiValueBuffs[1]);
            _chacterSizePositions.Add(new Vector3(xValue, yValue, 0));
          }
        }
        if((int)UiDataType.Name_Base_Param < uiLineBuffs.Length){
          // Layout lines start with "x,y" followed by space-separated extras; for the name plate
          // the extra is a sprite path.
          string[] uiNameBaseBuffs = uiLineBuffs[(int)UiDataType.Name_Base_Param].Split(' ');
          string[] uiNamePositionBuffs = uiNameBaseBuffs[0].Split(',');
          int uiNameBaseX = int.Parse(uiNamePositionBuffs[0]);
          int uiNameBaseY = int.Parse(uiNamePositionBuffs[1]);
          string uiNamePath = uiNameBaseBuffs[1];
          _nameBase.transform.localPosition = new Vector3(uiNameBaseX, uiNameBaseY, 0);
          _nameBase.sprite2D = ResourceManager.loadSprite(uiNamePath);
          _nameBase.MakePixelPerfect();
        }
        if((int)UiDataType.Name_Param < uiLineBuffs.Length){
          // Name line: "x,y size font color spacingX"; the font is a bitmap-font prefab under
          // Fonts/BMFonts, and the label is given a width of 15 times the font size.
          string[] uiNameBuffs = uiLineBuffs[(int)UiDataType.Name_Param].Split(' ');
          string[] uiNamePositionBuffs = uiNameBuffs[0].Split(',');
          int uiNameX = int.Parse(uiNamePositionBuffs[0]);
          int uiNameY = int.Parse(uiNamePositionBuffs[1]);
          int uiNameSize = int.Parse(uiNameBuffs[1]);
          string uiNameFont = uiNameBuffs[2];
          GameObject fontPrefab = Resources.Load<GameObject>("Fonts/BMFonts/" + uiNameFont);
          _name.transform.localPosition = new Vector3(uiNameX, uiNameY, 0);
          _name.fontSize = uiNameSize;
          _name.bitmapFont = fontPrefab.GetComponent<UIFont>();
          _name.height = uiNameSize;
          _name.width = uiNameSize * 15;
          _name.color = TextUtil.getColorFromText(uiNameBuffs[3]);
          int uiNameSpaceX = int.Parse(uiNameBuffs[4]);
          _name.spacingX = uiNameSpaceX;
        }
        if((int)UiDataType.Rarity_Param < uiLineBuffs.Length){
          // Rarity line: "x,y spacing ..."; the spacing sets the gap between rarity icons placed
          // later in Start.
          string[] uiRarityBuffs = uiLineBuffs[(int)UiDataType.Rarity_Param].Split(' ');
          string[] uiPositionBuffs = uiRarityBuffs[0].Split(',');
          int uiPositionX = int.Parse(uiPositionBuffs[0]);
          int uiPositionY = int.Parse(uiPositionBuffs[1]);
          _raritySpace = int.Parse(uiRarityBuffs[1]);
          string uiSpritePath = uiRarityBuffs[2];
          _rarityBase.transform.localPosition = new Vector3(uiPositionX, uiPositionY, 0);
        }
        if((int)UiDataType.Ballon_Param < uiLineBuffs.Length){
          string[] uiBallonBuffs = uiLineBuffs[(int)UiDataType.Ballon_Param].Split(' ');
          string[] uiPositionBuffs = uiBallonBuffs[0].Split(',');
          int uiPositionX = int.Parse(uiPositionBuffs[0]);
          int uiPositionY = int.Parse(uiPositionBuffs[1]);
          string uiSpritePath = uiBallonBuffs[1];
          _ballon.transform.localPosition = new Vector3(uiPositionX, uiPositionY, 0);
          _ballon.sprite = ResourceManager.loadSprite(uiSpritePath);
        }
        if((int)UiDataType.Title_Param < uiLineBuffs.Length){
          // Title line uses the same format as the name line, with a width of 30 times the font
          // size.
          string[] uiTitleBuffs = uiLineBuffs[(int)UiDataType.Title_Param].Split(' ');
          string[] uiPositionBuffs = uiTitleBuffs[0].Split(',');
          int uiPositionX = int.Parse(uiPositionBuffs[0]);
          int uiPositionY = int.Parse(uiPositionBuffs[1]);
          int uiTitleSize = int.Parse(uiTitleBuffs[1]);
          string uiTitleFont = uiTitleBuffs[2];
          GameObject fontPrefab = Resources.Load<GameObject>("Fonts/BMFonts/" + uiTitleFont);
          _tipsTitle.transform.localPosition = new Vector3(uiPositionX, uiPositionY, 0);
          _tipsTitle.fontSize = uiTitleSize;
          _tipsTitle.bitmapFont = fontPrefab.GetComponent<UIFont>();
          _tipsTitle.height = uiTitleSize;
          _tipsTitle.width = uiTitleSize * 30;
          _tipsTitle.color = TextUtil.getColorFromText(uiTitleBuffs[3]);
          int uiSpaceX = int.Parse(uiTitleBuffs[4]);
          _tipsTitle.spacingX = uiSpaceX;
        }
        if((int)UiDataType.Tips_Param < uiLineBuffs.Length){
          string[] uiTipsBuffs = uiLineBuffs[(int)UiDataType.Tips_Param].Split(' ');
          string[] uiPositionBuffs = uiTipsBuffs[0].Split(',');
          int uiPositionX = int.Parse(uiPositionBuffs[0]);
          int uiPositionY = int.Parse(uiPositionBuffs[1]);
          int uiTipsSize = int.Parse(uiTipsBuffs[1]);
          string uiTipsFont = uiTipsBuffs[2];
          GameObject fontPrefab = Resources.Load<GameObject>("Fonts/BMFonts/" + uiTipsFont);
          _tips.transform.localPosition = new Vector3(uiPositionX, uiPositionY, 0);
          _tips.fontSize = uiTipsSize;
          _tips.bitmapFont = fontPrefab.GetComponent<UIFont>();
          _tips.height = uiTipsSize * 30;
          _tips.width = uiTipsSize * 30;
          _tips.color = TextUtil.getColorFromText(uiTipsBuffs[3]);
          // The tips line adds a "w,h" box and an "sx,sy" spacing pair; the explicit w,h replace
          // the 30-times-size values set just above.
          string[] uiSizeBuffs = uiTipsBuffs[4].Split(',');
          int size1 = int.Parse(uiSizeBuffs[0]);
          int size2 = int.Parse(uiSizeBuffs[1]);
          _tips.width = size1;
          _tips.height = size2;
          string[] uiSpaceBuffs = uiTipsBuffs[5].Split(',');
          int space1 = int.Parse(uiSpaceBuffs[0]);
          int space2 = int.Parse(uiSpaceBuffs[1]);
          _tips.spacingX = space1;
          _tips.spacingY = space2;
        }
      } else {
        // Without parameters the portrait layout cannot be built, so the screen drops to old style
        // and hides the extra widgets.
        _isNewStyle = false;
        _tipsTitle.gameObject.SetActive(false);
        _nameBase.gameObject.SetActive(false);
        _name.gameObject.SetActive(false);
        _rarityBase.gameObject.SetActive(false);
      }
    } else {
        _tipsTitle.gameObject.SetActive(false);
        _nameBase.gameObject.SetActive(false);
        _name.gameObject.SetActive(false);
        _rarityBase.gameObject.SetActive(false);
    }    

    // Nothing to show when the built-in list is empty.
    if(0 >= _strArray.Length){
      return;
    }
    if(0 < _resStrArray.Length){
      // Random.Range with int arguments excludes the maximum, so any index from 0 to length-1 can
      // come up.
      _tipsNo = UnityEngine.Random.Range(0, _resStrArray.Length);
      Debug.Log("_tipsNo:" + _tipsNo);
      if(_isNewStyle){
        _tipsTitle.gameObject.SetActive(true);
        _tipsTitle.text = _resTitleArray[_tipsNo];
        _tips.text = _resStrArray[_tipsNo];
        if(ChacterType.Navi != _chacterType){
          // Builds the candidate character ids for the chosen type; one picked at random then
          // supplies the name, portrait, position and rarity.
          int[] targetArray = new int[]{};
          switch(_chacterType){
          case ChacterType.Friends_All:
            targetArray = new int[MasterData.mstCharacter.Count];
            MasterData.mstCharacter.Keys.CopyTo(targetArray,0);
            break;
          case ChacterType.Friends_Target:
            targetArray = new int[_chacterTargets.Count];
            for(int i = 0;_chacterTargets.Count > i; i++){
              targetArray[i] = _chacterTargets[i];
            }
            break;
          case ChacterType.Friends_Mask:
            // Sized as the master count minus the listed ids, filled with keys absent from the
            // list, and left as soon as it is full.
            targetArray = new int[MasterData.mstCharacter.Count - _chacterTargets.Count];
            int num = 0;
            foreach (KeyValuePair<int, MstCharacter> data in MasterData.mstCharacter) {
              int key = data.Key;
              bool flag = false;
              for(int i = 0;_chacterTargets.Count > i; i++){
                if(_chacterTargets[i] == key){
                  flag = true;
                  break;
                }
              }
              if(false == flag){
                targetArray[num] = key;
                num++;
              }
              if(targetArray.Length <= num){
                break;
              }
            }
            break;
          }
          int addNum = UnityEngine.Random.Range(0, targetArray.Length);
          int chacterNum = targetArray[addNum];

          // The portrait is the CHARA_PRF sprite for the chosen id, scaled uniformly by
          // _characterScale.
          _name.text = MasterData.mstCharacter[chacterNum].Name;
          _navi.sprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, chacterNum, true);
          _navi.transform.localScale = new Vector3(_characterScale, _characterScale, 1);
          int chacterSize = MasterData.mstCharacter[chacterNum].Size;
          // The portrait is anchored by its bottom edge: a sprite 2 units tall at scale 150 is 300
          // high, so it sits 150 above the base y for its Size.
          float chacterHeight = _navi.sprite.bounds.size.y * _characterScale;
          _navi.transform.localPosition = new Vector3(_chacterSizePositions[chacterSize].x, _chacterSizePositions[chacterSize].y + (chacterHeight / 2), _chacterSizePositions[chacterSize].z);

          _rarityBase.gameObject.SetActive(true);
          int rarity = MasterData.mstCharacter[chacterNum].Rarity;
          int cnt;
          for(cnt=0;rarity>cnt;cnt++){
            // Icons are centred on the rarity base with the first icon rightmost: rarity 3 with
            // spacing 20 places them at 20, 0 and -20.
            float rarityX = ((rarity - 1) - cnt - ((rarity - 1) / 2.0f)) * _raritySpace;
            // The rarity sprite is loaded once, from the chosen character's EventLimitBreakFlag,
            // and reused for every icon.
            if(null == _raritySprite){
              int rr = MasterData.mstCharacter[chacterNum].EventLimitBreakFlag;
              _raritySprite = ResourceManager.loadSprite(ResourceManager.FileType.RARITY_LOADING, rr, true);
            }

            if(_rarityArray.Length > cnt){
              _rarityArray[cnt].gameObject.SetActive(true);
              _rarityArray[cnt].sprite2D = _raritySprite;
              _rarityArray[cnt].MakePixelPerfect();
              _rarityArray[cnt].transform.localPosition = new Vector3(rarityX, 0, 0);
            } else {
              // Icons beyond the prepared array are cloned from the first one under the rarity
              // base, each drawn at a depth one above its index.
              GameObject rarityLv = NGUITools.AddChild(_rarityBase, _rarityArray[0].gameObject);
              rarityLv.GetComponent<UI2DSprite>().sprite2D = _raritySprite;
              rarityLv.GetComponent<UI2DSprite>().MakePixelPerfect();
              rarityLv.transform.localPosition = new Vector3(rarityX, 0, 0);
              rarityLv.GetComponent<UIWidget>().depth = cnt + 1;
            }
          }

          // Hides prepared icons left over when the rarity is lower than the array length.
          for(;_rarityArray.Length > cnt;cnt++){
            _rarityArray[cnt].gameObject.SetActive(false);
          }
        }
      } else {
        // Old style shows no title, so a title kept from a chunk split before new style was
        // switched off is folded back into the body as "title,body" once and then cleared.
        if(string.Empty != _resTitleArray[_tipsNo]){
          _resStrArray[_tipsNo] = _resTitleArray[_tipsNo] + "," + _resStrArray[_tipsNo];
          _resTitleArray[_tipsNo] = string.Empty;
        }
        _tipsTitle.gameObject.SetActive(false);
        _tips.text = _resStrArray[_tipsNo];
      }
    } else {
      // Built-in fallback: the tip text goes straight into the body label.
      _tipsNo = UnityEngine.Random.Range(0, _strArray.Length);
      _tips.text = _strArray[_tipsNo];
    }
  }

  void Update()
  {
    // Update runs every frame regardless of Time.timeScale, so the tap counter still drains while
    // endSet has paused the game.
    if (0 < _onPressCounter)
    {
      _onPressCounter--;
    }
  }

  /// <summary>
  /// A tap is a press followed by a release with no OnDragOut between. Once end() has marked the
  /// screen ready the tap closes it; before that it shows another tip.
  /// </summary>
  void OnPress(bool isDown)
  {
    if (0 < _onPressCounter)
    {
      return;
    }
    _onPressCounter = GameSettings.TAP_COUNT;

    // Calls on a copy that has not become the instance are ignored.
    if (null == _instance)
    {
      return;
    }
    if (isDown)
    {
      _onMouse = true;
      return;
    }
    if (_onMouse)
    {
      _onMouse = false;
      if (true == _onReady)
      {
        // The instance is cleared before the callback runs, so static calls from inside the
        // callback do nothing, and the callback runs at most once.
        _instance = null;
        if (null != _callBack)
        {
          _callBack();
          _callBack = null;
        }
        Destroy(transform.parent.gameObject);
        // Undoes the pause from endSet, then starts the battle bus if a BattleManager object
        // exists.
        Time.timeScale = 1f;
        // バトル開始
        if (GameObject.Find("BattleManager"))
        {
          GameObject.Find("BattleManager").GetComponent<BattleManager>().JapaliBusStart();
        }
      }
      else
      {
        // Cycling is skipped when the built-in list has at most one entry, whichever tip source is
        // in use.
        if (1 >= _strArray.Length)
        {
          return;
        }
        if(0 < _resStrArray.Length){
          // Steps forward by a random offset from 0 to length-2: with 5 tips and current index 3
          // the next is 3, 4, 0 or 1.
          _tipsNo = (_tipsNo + UnityEngine.Random.Range(0, _resStrArray.Length-1)) % _resStrArray.Length;
          if(_isNewStyle){
            _tipsTitle.gameObject.SetActive(true);
            _tipsTitle.text = _resTitleArray[_tipsNo];
            _tips.text = _resStrArray[_tipsNo];
          } else {
            if(string.Empty != _resTitleArray[_tipsNo]){
              _resStrArray[_tipsNo] = _resTitleArray[_tipsNo] + "," + _resStrArray[_tipsNo];
              _resTitleArray[_tipsNo] = string.Empty;
            }
            _tipsTitle.gameObject.SetActive(false);
            _tips.text = _resStrArray[_tipsNo];
          }
        } else {
          _tipsNo = (_tipsNo + UnityEngine.Random.Range(0, _strArray.Length-1)) % _strArray.Length;
          _tips.text = _strArray[_tipsNo];
        }
      }
    }
  }

  void OnDragOut()
  {
    _onMouse = false;
  }

  /// <summary>
  /// Called when loading is finished; with no live instance nothing happens.
  /// </summary>
  public static void end()
  {
    if (null == _instance)
    {
      return;
    }
    _instance.endSet();
  }
  /// <summary>
  /// Freezes game time, switches the character animation to wait and replaces the loading text with
  /// the ready text, so the next tap closes the screen.
  /// </summary>
  private void endSet()
  {
    Time.timeScale = 0f;
    _onReady = true;
    _anime.AnimationName = "wait";
    _loadingObj.SetActive(false);
    _readyObj.SetActive(true);
  }

  /// <summary>
  /// Stores the action run by the closing tap after end(); a later call replaces an earlier one,
  /// and with no instance it is dropped.
  /// </summary>
  public static void setCallBack(System.Action callBack)
  {
    if (null == _instance)
    {
      return;
    }
    _instance.setCB(callBack);
  }
  private void setCB(System.Action callBack)
  {
    _callBack = callBack;
  }
  /// <summary>
  /// Removes the screen at once without running the callback or resetting Time.timeScale.
  /// </summary>
  public static void destroy()
  {
    if (null == _instance)
    {
      return;
    }
    Destroy(_instance.transform.parent.gameObject);
    _instance = null;
  }
}
