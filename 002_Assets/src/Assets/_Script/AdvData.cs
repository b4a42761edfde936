/*
 * Holds a parsed adventure script as per-page tables, one dictionary per attribute keyed by page
 * number. A parser fills it through the set methods and the player reads it back page by page
 * through the get methods. Scalar attributes keep the last value set for a page, list attributes
 * append one entry per call, and nested tables map page, then slot id, to a value. Each page-keyed
 * getter answers a missing page with a fixed default (empty string, -1, false, null, zero vector
 * or empty list) instead of throwing. Composite setters split comma-separated strings across
 * several tables, and item positions depend on the order of the item file calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Plain container with no validation; page numbers serve only as dictionary keys, so sparse or
/// negative page numbers are stored like any others.
/// </summary>
public class AdvData
{
    /// <summary>
    /// A page key stays absent from each table until that table's setter runs for the page, which
    /// is what lets the getters return a default.
    /// </summary>
    private Dictionary<int, string> _title = new Dictionary<int, string>();
    private Dictionary<int, string> _sceneTitle = new Dictionary<int, string>();
    private Dictionary<int, string> _bgFileName = new Dictionary<int, string>();
    /// <summary>
    /// The four background color channels are kept separately, and each getter returns -1 for an
    /// unset page, so a caller can tell an unset channel from an explicit 0.
    /// </summary>
    private Dictionary<int, int> _bgAlphaColor = new Dictionary<int, int>();
    private Dictionary<int, int> _bgRedColor = new Dictionary<int, int>();
    private Dictionary<int, int> _bgGreenColor = new Dictionary<int, int>();
    private Dictionary<int, int> _bgBlueColor = new Dictionary<int, int>();
    private Dictionary<int, string> _musicFileName = new Dictionary<int, string>();
    /// <summary>
    /// The three sound effect lists are filled by independent setters; entry i of each list refers
    /// to the same effect only if the parser calls all three once per effect, in the same order.
    /// </summary>
    private Dictionary<int, List<string>> _seFileName = new Dictionary<int, List<string>>();
    private Dictionary<int, List<int>> _seOccurrencePoint = new Dictionary<int, List<int>>();
    private Dictionary<int, List<SE_TYPE>> _seType = new Dictionary<int, List<SE_TYPE>>();
    private Dictionary<int, string> _voiceFileName = new Dictionary<int, string>();
    private Dictionary<int, int> _effectId = new Dictionary<int, int>();
    private Dictionary<int, string> _crossFadeImageName = new Dictionary<int, string>();
    private Dictionary<int, int> _frameType = new Dictionary<int, int>();
    private Dictionary<int, string> _movieFileName = new Dictionary<int, string>();
    private Dictionary<int, string> _talkerName = new Dictionary<int, string>();
    // 話者を表示する位置を0:中央、1:左、2:右で指定
    private Dictionary<int, Dictionary<int, string>> _talkerNameWithPosition = new Dictionary<int, Dictionary<int, string>>();
    private Dictionary<int, string> _mainText = new Dictionary<int, string>();
    // ページ数、キャラ(Sprite)のレイヤー番号、キャラ名
    private Dictionary<int, Dictionary<int, string>> _position = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Fade frames are stored per page and per slot id, using the same slot ids as setPosition.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> _fadeInFrame = new Dictionary<int, Dictionary<int, int>>();
    private Dictionary<int, Dictionary<int, int>> _fadeOutFrame = new Dictionary<int, Dictionary<int, int>>();
    // どっちのキャラが動くのかを判断するフラグ
    private Dictionary<int, Dictionary<int, bool>> _activePictureFlg = new Dictionary<int, Dictionary<int, bool>>();
    private Dictionary<int, Dictionary<int, string>> _live2DModelName = new Dictionary<int, Dictionary<int, string>>();
    private Dictionary<int, List<string>> _live2DTextureName = new Dictionary<int, List<string>>();
    /// <summary>
    /// The file, position, priority, loop and play point lists stay aligned by index through
    /// setSpriteStudio, while the type and occurrence point lists grow only through their own
    /// setters.
    /// </summary>
    private Dictionary<int, List<string>> _spriteStudioFileName = new Dictionary<int, List<string>>();
    private Dictionary<int, List<int>> _spriteStudioOccurrencePoint = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioType = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioHorizontalPosition = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioVerticalPosition = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioPriority = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioPlayPoint = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _spriteStudioLoop = new Dictionary<int, List<int>>();
    private Dictionary<int, string> _spineFilename = new Dictionary<int, string>();
    private Dictionary<int, string> _spineAnimationName = new Dictionary<int, string>();
    /// <summary>
    /// Spine offset per page; an unset page reads back as a zero vector.
    /// </summary>
    private Dictionary<int, Vector3> _spineAnimationCoordinate = new Dictionary<int, Vector3>();
    private Dictionary<int, bool> _spineLoop = new Dictionary<int, bool>();

    // 一定時間で自動でページ送りするかどうかのフラグ
    private Dictionary<int, bool> _autoNextFlg = new Dictionary<int, bool>();
    // ページ送りの時間を指定（秒数。1の場合は1秒後にページ送り）
    private Dictionary<int, int> _autoNextFrame = new Dictionary<int, int>();

    // 選択肢
    private Dictionary<int, Dictionary<int, string>> _choise = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Move-position keys are stored per page and slot id, while the table below is keyed by the
    /// key string alone, across all pages.
    /// </summary>
    private Dictionary<int, Dictionary<int, string>> _movePositionKey = new Dictionary<int, Dictionary<int, string>>();
    private Dictionary<string, int> _existMovePositionKeyNum = new Dictionary<string, int>();

    // キャラ画像：[表情] [ページ]  通常が1、喜びが2、悲しみが3、怒りが4
    private Dictionary<int, Dictionary<int, int>> _faceType = new Dictionary<int, Dictionary<int, int>>();
    // 見た目の種類：[衣装種類][ページ]  通常が0、外出用が1、限定が2
    private Dictionary<int, Dictionary<int, int>> _mienType = new Dictionary<int, Dictionary<int, int>>();

    // 「」の中での話者が、一人称でしゃべっているかどうか
    private Dictionary<int, bool> _oneSelfFlg = new Dictionary<int, bool>();
    // 「」で囲まれた中に話者が付く設定か否か
    private Dictionary<int, bool> _nameFlg = new Dictionary<int, bool>();
    // 演出を行う際に、フェードイン、フェードアウトさせるときにフェードアウトしてからフェードインするか、フェードアウトフレームとフェードインフレームが重なるかをページ単位で保持
    private Dictionary<int, bool> _typeFlag = new Dictionary<int, bool>();
    // 次のページへ移る前の待ち時間
    private Dictionary<int, int> _waitFrame = new Dictionary<int, int>();

    // アイテム画像のロード用
    private Dictionary<int, List<string>> _itemFile = new Dictionary<int, List<string>>();
    /// <summary>
    /// Item entries for a page: each is created by setItemFile with position -1 and later given a
    /// position by setItemPosition, in the same order.
    /// </summary>
    private Dictionary<int, List<ItemParams>> _itemData = new Dictionary<int, List<ItemParams>>();
    private Dictionary<int, int> _itemPosition = new Dictionary<int, int>();
    private Dictionary<int, string> _mailCharaImage = new Dictionary<int, string>();
    /// <summary>
    /// One flat list for all pages; each entry carries its own pageNo, and getObjectEffects filters
    /// the list on every call.
    /// </summary>
    private List<ObjectEffect> _objectEffects = new List<ObjectEffect>();

    /// <summary>
    /// Page-level fade frames, separate from the per-slot _fadeInFrame and _fadeOutFrame tables
    /// above.
    /// </summary>
    private Dictionary<int, int> _frameFadeIn = new Dictionary<int, int>();
    private Dictionary<int, int> _frameFadeOut = new Dictionary<int, int>();

    /// <summary>
    /// Value type, so changing a stored entry means writing a whole new struct back into the list,
    /// as setItemPosition does.
    /// </summary>
    public struct ItemParams
    {
        public int position;
        public string fileName;
    }

    /// <summary>
    /// Set only through setMaxPage; it is not derived from the pages actually stored.
    /// </summary>
    private int _maxPage;
    /// <summary>
    /// Cursor into the item list of the page most recently initialized by setItemFile; it resets to
    /// 0 only when a page's item list is first created.
    /// </summary>
    private int _itemParamsIndex; // 玄関用の暫定

    /// <summary>
    /// The tables are created by their field initializers, so a new instance answers every getter
    /// with its default.
    /// </summary>
    public AdvData()
    {
        _maxPage = 0;
    }

    //	TitleAPI
    public string getTitle(int pageNo) { if (!_title.ContainsKey(pageNo)) { return string.Empty; } return _title[pageNo]; }
    /// <summary>
    /// Like the other single-value getters, this checks ContainsKey and then uses the indexer, so
    /// an absent page returns the default rather than throwing KeyNotFoundException.
    /// </summary>
    public string getSceneTitle(int pageNo) { if (!_sceneTitle.ContainsKey(pageNo)) { return string.Empty; } return _sceneTitle[pageNo]; }

    //	BackGroundImageAPI
    public string getBgFileName(int pageNo) { if (!_bgFileName.ContainsKey(pageNo)) { return string.Empty; } else { return _bgFileName[pageNo]; } }
    /// <summary>
    /// Values are returned exactly as the parser stored them; nothing here clamps them to a 0–255
    /// range.
    /// </summary>
    public int getBgAlphaColor(int pageNo) { if (!_bgAlphaColor.ContainsKey(pageNo)) { return -1; } else { return _bgAlphaColor[pageNo]; } }
    public int getBgRedColor(int pageNo) { if (!_bgRedColor.ContainsKey(pageNo)) { return -1; } else { return _bgRedColor[pageNo]; } }
    public int getBgGreenColor(int pageNo) { if (!_bgGreenColor.ContainsKey(pageNo)) { return -1; } else { return _bgGreenColor[pageNo]; } }
    public int getBgBlueColor(int pageNo) { if (!_bgBlueColor.ContainsKey(pageNo)) { return -1; } else { return _bgBlueColor[pageNo]; } }

    //	MusicAPI
    public string getMusicFileName(int pageNo) { if (!_musicFileName.ContainsKey(pageNo)) { return string.Empty; } return _musicFileName[pageNo]; }
    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller's changes alter this object's data;
    /// null means the page has no sound effect.
    /// </summary>
    public List<string> getSeFileName(int pageNo) { if (!_seFileName.ContainsKey(pageNo)) { return null; } return _seFileName[pageNo]; }
    public List<int> getSeOccurrencePoint(int pageNo) { if (!_seOccurrencePoint.ContainsKey(pageNo)) { return null; } return _seOccurrencePoint[pageNo]; }
    public List<SE_TYPE> getSeType(int pageNo) { if (!_seType.ContainsKey(pageNo)) { return null; } return _seType[pageNo]; }
    /// <summary>
    /// Voice names come back with every space removed, e.g. a stored "v 01 a" is returned as
    /// "v01a"; the stored value keeps its spaces.
    /// </summary>
    public string getVoiceFileName(int pageNo)
    {
        if (!_voiceFileName.ContainsKey(pageNo)) { return string.Empty; }
        string bak = advStrErasure(_voiceFileName[pageNo], " ");
        return bak;
    }

    //	EffectAPI
    public int getEffect(int pageNo) { if (!_effectId.ContainsKey(pageNo)) { return -1; } else { return _effectId[pageNo]; } }
    /// <summary>
    /// An empty string means no cross-fade image was set for the page.
    /// </summary>
    public string getCrossFadeImage(int pageNo) { if (!_crossFadeImageName.ContainsKey(pageNo)) { return string.Empty; } else { return _crossFadeImageName[pageNo]; } }
    /// <summary>
    /// -1 marks a page with no frame type, the same sentinel getEffect uses.
    /// </summary>
    public int getFrameType(int pageNo) { if (!_frameType.ContainsKey(pageNo)) { return -1; } else { return _frameType[pageNo]; } }

    //	MovieAPI
    public string getMovieFileName(int pageNo) { if (!_movieFileName.ContainsKey(pageNo)) { return string.Empty; } else { return _movieFileName[pageNo]; } }

    //	関数名不明API
    public string getPosition(int pageNo, int id) { if (!_position.ContainsKey(pageNo) || !_position[pageNo].ContainsKey(id)) { return string.Empty; } return _position[pageNo][id]; }
    /// <summary>
    /// Both the page and the slot id must be present; a missing page or id gives -1, which cannot
    /// be told apart from a stored -1.
    /// </summary>
    public int getFadeInFrame(int pageNo, int id) { if (!_fadeInFrame.ContainsKey(pageNo) || !_fadeInFrame[pageNo].ContainsKey(id)) { return -1; } return _fadeInFrame[pageNo][id]; }
    public int getFadeOutFrame(int pageNo, int id) { if (!_fadeOutFrame.ContainsKey(pageNo) || !_fadeOutFrame[pageNo].ContainsKey(id)) { return -1; } return _fadeOutFrame[pageNo][id]; }
    /// <summary>
    /// Returns the live inner dictionary for the page, or null; unlike the other two-key getters,
    /// it takes no id.
    /// </summary>
    public Dictionary<int, bool> getActivePictureFlg(int pageNo) { if (!_activePictureFlg.ContainsKey(pageNo)) return null; return _activePictureFlg[pageNo]; }

    //	Live2DAPI
    public string getLive2DModelName(int pageNo, int id) { if (!_live2DModelName.ContainsKey(pageNo) || !_live2DModelName[pageNo].ContainsKey(id)) return string.Empty; return _live2DModelName[pageNo][id]; }
    /// <summary>
    /// Null if no texture was added; otherwise the textures are in the order setLive2DTextureName
    /// was called.
    /// </summary>
    public List<string> getLive2DTextureName(int pageNo) { if (!_live2DTextureName.ContainsKey(pageNo)) return null; return _live2DTextureName[pageNo]; }

    //	SpriteStudioAPI
    public List<string> getSpriteStudioFileName(int pageNo) { if (!_spriteStudioFileName.ContainsKey(pageNo)) return new List<string>(); return _spriteStudioFileName[pageNo]; }
    public string getSpineFileName(int pageNo) { if (!_spineFilename.ContainsKey(pageNo)) return string.Empty; return _spineFilename[pageNo]; }
    public string getSpineAnimationName(int pageNo) { if (!_spineAnimationName.ContainsKey(pageNo)) return string.Empty; return _spineAnimationName[pageNo]; }
    /// <summary>
    /// Returns a zero vector for a page with no Spine offset, which looks the same as an explicit
    /// offset of 0,0,0.
    /// </summary>
    public Vector3 getSpineAnimationCoordinate(int pageNo) { if (!_spineAnimationCoordinate.ContainsKey(pageNo)) return new Vector3(); return _spineAnimationCoordinate[pageNo]; }
	/// <summary>
	/// False when no loop flag was stored for the page.
	/// </summary>
	public bool getSpineLoop(int pageNo) { if (!_spineLoop.ContainsKey(pageNo)) { return false; } return _spineLoop[pageNo]; }
    /// <summary>
    /// Unlike getSpriteStudioFileName, which returns a new empty list for an unknown page, these
    /// Sprite Studio getters return null, so callers must check each result.
    /// </summary>
    public List<int> getSpriteStudioOccurrencePoint(int pageNo) { if (!_spriteStudioOccurrencePoint.ContainsKey(pageNo)) return null; return _spriteStudioOccurrencePoint[pageNo]; }
    public List<int> getSpriteStudioType(int pageNo) { if (!_spriteStudioType.ContainsKey(pageNo)) return null; return _spriteStudioType[pageNo]; }
    public List<int> getSpriteStudioHorizontalPosition(int pageNo) { if (!_spriteStudioHorizontalPosition.ContainsKey(pageNo)) return null; return _spriteStudioHorizontalPosition[pageNo]; }
    public List<int> getSpriteStudioVerticalPosition(int pageNo) { if (!_spriteStudioVerticalPosition.ContainsKey(pageNo)) return null; return _spriteStudioVerticalPosition[pageNo]; }
    public List<int> getSpriteStudioPriority(int pageNo) { if (!_spriteStudioPriority.ContainsKey(pageNo)) return null; return _spriteStudioPriority[pageNo]; }
    public List<int> getSpriteStudioPlayPoint(int pageNo) { if (!_spriteStudioPlayPoint.ContainsKey(pageNo)) return null; return _spriteStudioPlayPoint[pageNo]; }
    public List<int> getSpriteStudioLoop(int pageNo) { if (!_spriteStudioLoop.ContainsKey(pageNo)) return null; return _spriteStudioLoop[pageNo]; }

    //	TextAPI
    public string getTalkerName(int pageNo) { if (!_talkerName.ContainsKey(pageNo)) { return string.Empty; } return _talkerName[pageNo]; }
    /// <summary>
    /// The inner dictionary is keyed by the display position described at its field; null when no
    /// speaker position was set for the page.
    /// </summary>
    public Dictionary<int, string> getTalkerNameWithPosition(int pageNo) { if (!_talkerNameWithPosition.ContainsKey(pageNo)) { return null; } return _talkerNameWithPosition[pageNo]; }
    public string getMainText(int pageNo) { if (!_mainText.ContainsKey(pageNo)) { return string.Empty; } return _mainText[pageNo]; }

    //	TimeAPI
    public bool getAutoNextFlg(int pageNo) { if (!_autoNextFlg.ContainsKey(pageNo)) { return false; } return _autoNextFlg[pageNo]; }
    /// <summary>
    /// -1 when no auto-advance time was set; this is separate from getAutoNextFlg, which defaults
    /// to false.
    /// </summary>
    public int getAutoNextFrame(int pageNo) { if (!_autoNextFrame.ContainsKey(pageNo)) { return -1; } return _autoNextFrame[pageNo]; }

    //	関数名不明API
    public string getChoise(int pageNo, int id) { if (!_choise.ContainsKey(pageNo) || !_choise[pageNo].ContainsKey(id)) { return string.Empty; } return _choise[pageNo][id]; }
    /// <summary>
    /// Empty string for a missing page or slot id.
    /// </summary>
    public string getMovePositionKey(int pageNo, int id) { if (!_movePositionKey.ContainsKey(pageNo) || !_movePositionKey[pageNo].ContainsKey(id)) { return string.Empty; } return _movePositionKey[pageNo][id]; }
    /// <summary>
    /// Looked up by the key string alone, across all pages; -1 when the key was never registered.
    /// </summary>
    public int getExistMovePositionKey(string movePositionKey) { if (!_existMovePositionKeyNum.ContainsKey(movePositionKey)) { return -1; } return _existMovePositionKeyNum[movePositionKey]; }
    /// <summary>
    /// Outer key is the page and inner key the slot id, the order setFaceType writes them in; -1
    /// for a missing page or slot.
    /// </summary>
    public int getFaceType(int pageNo, int id) { if (!_faceType.ContainsKey(pageNo) || !_faceType[pageNo].ContainsKey(id)) return -1; return _faceType[pageNo][id]; }
    public int getMienType(int pageNo, int id) { if (!_mienType.ContainsKey(pageNo) || !_mienType[pageNo].ContainsKey(id)) return -1; return _mienType[pageNo][id]; }
    public bool getOneSelfFlg(int pageNo) { if (!_oneSelfFlg.ContainsKey(pageNo)) return false; return _oneSelfFlg[pageNo]; }
    public bool getNameFlg(int pageNo) { if (!_nameFlg.ContainsKey(pageNo)) return false; return _nameFlg[pageNo]; }
    public bool getTypeFlag(int pageNo) { if (!_typeFlag.ContainsKey(pageNo)) return false; return _typeFlag[pageNo]; }
    public int getWaitFrame(int pageNo) { if (!_waitFrame.ContainsKey(pageNo)) return -1; return _waitFrame[pageNo]; }
    /// <summary>
    /// Returns the last value passed to setMaxPage, or 0 for a fresh instance.
    /// </summary>
    public int getMaxPage() { return _maxPage; }

    public List<string> getItemFile(int pageNo) { if (!_itemFile.ContainsKey(pageNo)) return null; return _itemFile[pageNo]; }
    public int getItemPosition(int pageNo) { if (!_itemPosition.ContainsKey(pageNo)) return -1; return _itemPosition[pageNo]; }
    /// <summary>
    /// Returns the live list of item entries; an entry still has position -1 until its
    /// setItemPosition call has run.
    /// </summary>
    public List<ItemParams> getItemData(int pageNo) { if (!_itemData.ContainsKey(pageNo)) return null; return _itemData[pageNo]; }
    /// <summary>
    /// Empty string when no mail character image was set for the page.
    /// </summary>
    public string getMailCharacter(int pageNo) { if (!_mailCharaImage.ContainsKey(pageNo)) return string.Empty; return _mailCharaImage[pageNo]; }
    /// <summary>
    /// Scans every stored effect on each call, so the cost grows with the total number of effects
    /// across all pages.
    /// </summary>
    public List<ObjectEffect> getObjectEffects(int pageNo)
    {
        // Stays null until a match is found, so a page without effects yields null rather than an
        // empty list.
        List<ObjectEffect> effect = null;
        for (int i = 0; i < _objectEffects.Count; i++)
        {
            if (_objectEffects[i].pageNo == pageNo)
            {
                if (effect == null) { effect = new List<ObjectEffect>(); }
                // Matches keep the order in which setObjectEffect stored them.
                effect.Add(_objectEffects[i]);
            }
        }
        return effect;
    }

    //		以下、アドベンチャーパートでの文字列結合用
    public string advStrErasure(string targetStr, string SearchStr)
    {
        // Removes every occurrence of SearchStr by splitting on it and concatenating the pieces;
        // e.g. "a b  c" with " " splits into "a", "b", "", "c" and joins to "abc".
        string tar = string.Empty;
        // StringSplitOptions.None keeps empty pieces, which add nothing when concatenated; a null
        // targetStr throws NullReferenceException here.
        string[] temp = targetStr.Split(new string[] { SearchStr }, System.StringSplitOptions.None);
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] != SearchStr)
            {
                tar += temp[i];
            }
        }
        return tar;
    }

    //	以下、スクリプト文のパース用メソッド
    //	BgRedColorAPI
    public void setBgRedColor(int pageNo, int bgRedColor) { _bgRedColor[pageNo] = bgRedColor; }
    //	BgGreenColorAPI
    public void setBgGreenColor(int pageNo, int bgGreenColor) { _bgGreenColor[pageNo] = bgGreenColor; }
    //	BgBlueColorAPI
    public void setBgBlueColor(int pageNo, int bgBlueColor) { _bgBlueColor[pageNo] = bgBlueColor; }
    //	BgmFileNameAPI
    public void setMusicFileName(int pageNo, string musicFileName) { _musicFileName[pageNo] = musicFileName; }
    //	SeFileNameAPI
    public void setSeFileName(int pageNo, string seFileName)
    {
        // Creates the page's list on first use; later calls append, so the same name added twice
        // is stored as two entries.
        if (!_seFileName.ContainsKey(pageNo))
        {
            _seFileName[pageNo] = new List<string>();
        }
        _seFileName[pageNo].Add(seFileName);
    }
    //	SeOccurrencePointAPI
    public void setSeOccurrencePoint(int pageNo, int seOccurrencePoint)
    {
        // Same create-then-append pattern; the order of the calls defines the index that pairs
        // this value with a file name.
        if (!_seOccurrencePoint.ContainsKey(pageNo))
        {
            _seOccurrencePoint[pageNo] = new List<int>();
        }
        _seOccurrencePoint[pageNo].Add(seOccurrencePoint);
    }
    //	SeTypeAPI
    public void setSeType(int pageNo, SE_TYPE seType)
    {
        // Appended in call order, like the other sound effect lists.
        if (!_seType.ContainsKey(pageNo))
        {
            _seType[pageNo] = new List<SE_TYPE>();
        }
        _seType[pageNo].Add(seType);
    }
    //	VoiceFileNameAPI
    public void setVoiceFileName(int pageNo, string voiceFileName) { _voiceFileName[pageNo] = voiceFileName; }
    //	EffectAPI
    public void setEffect(int pageNo, int effectId) { _effectId[pageNo] = effectId; }
    //	CrossFadeImageAPI
    public void setCrossFadeImage(int pageNo, string crossFadeImageName) { _crossFadeImageName[pageNo] = crossFadeImageName; }
    //	FrameTypeAPI
    public void setFrameType(int pageNo, int frameType) { _frameType[pageNo] = frameType; }
    //	TalkerNameAPI
    public void setTalkerName(int pageNo, string talkerName) { _talkerName[pageNo] = talkerName; }
    //	TalkerNameWithPositionAPI
    public void setTalkerNameWithPosition(int pageNo, int position, string talkerName)
    {
        // Creates the inner table on first use; a second name for the same position replaces the
        // first.
        if (!_talkerNameWithPosition.ContainsKey(pageNo)) { _talkerNameWithPosition[pageNo] = new Dictionary<int, string>(); }
        _talkerNameWithPosition[pageNo][position] = talkerName;
    }
    //	MainTextAPI
    public void setMainText(int pageNo, string mainText) { _mainText[pageNo] = mainText; }
    //	MovieFileNameAPI
    public void setMovieFileName(int pageNo, string movieName) { _movieFileName[pageNo] = movieName; }

    //	関数名不明API
    public void setPosition(int pageNo, int id, string charaName)
    {
        // The first slot for a page builds a new inner dictionary, later slots are added to it,
        // and a repeated id overwrites its name.
        if (!_position.ContainsKey(pageNo))
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();

            dict[id] = charaName;
            _position[pageNo] = dict;
        }
        else
        {
            _position[pageNo][id] = charaName;
        }
    }
    /// <summary>
    /// Same create-or-update pattern as setPosition: all ids for one page share one inner
    /// dictionary.
    /// </summary>
    public void setFadeInFrame(int pageNo, int id, int fadeInFrame)
    {
        if (!_fadeInFrame.ContainsKey(pageNo))
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict[id] = fadeInFrame;
            _fadeInFrame[pageNo] = dict;
        }
        else
        {
            _fadeInFrame[pageNo][id] = fadeInFrame;
        }
    }
    public void setFadeOutFrame(int pageNo, int id, int fadeOutFrame)
    {
        if (!_fadeOutFrame.ContainsKey(pageNo))
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict[id] = fadeOutFrame;
            _fadeOutFrame[pageNo] = dict;
        }
        else
        {
            _fadeOutFrame[pageNo][id] = fadeOutFrame;
        }
    }
    /// <summary>
    /// Flags for several ids on one page end up in the single dictionary that getActivePictureFlg
    /// returns.
    /// </summary>
    public void setActivePictureFlg(int pageNo, int id, bool activePictureFlg)
    {
        if (!_activePictureFlg.ContainsKey(pageNo))
        {
            Dictionary<int, bool> dict = new Dictionary<int, bool>();
            dict[id] = activePictureFlg;
            _activePictureFlg[pageNo] = dict;
        }
        else
        {
            _activePictureFlg[pageNo][id] = activePictureFlg;
        }
    }

    // Live2DAPI
    public void setLive2DModelName(int pageNo, int id, string live2DCharaName)
    {
        // A repeated id on the same page replaces the earlier model name.
        if (!_live2DModelName.ContainsKey(pageNo))
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            dict[id] = live2DCharaName;
            _live2DModelName[pageNo] = dict;
        }
        else
        {
            _live2DModelName[pageNo][id] = live2DCharaName;
        }
    }
    public void setLive2DTextureName(int pageNo, string live2DTextureName)
    {
        // Texture names accumulate per page in call order; they take no id, so this table does not
        // tie them to a model slot.
        if (!_live2DTextureName.ContainsKey(pageNo))
        {
            List<string> texture = new List<string>();
            texture.Add(live2DTextureName);
            _live2DTextureName[pageNo] = texture;
        }
        else
        {
            _live2DTextureName[pageNo].Add(live2DTextureName);
        }
    }

    // SpriteStudioAPI
    // 戦闘演出 -- NOTE:スプライトスタジオの場合、複数個同時に同一場面で再生できない
    public void setSpriteStudioFileName(int pageNo, string spriteStudioFileName)
    {
        // Each call appends a file; when entries are added through setSpriteStudio, the entries at
        // the same index in the other Sprite Studio lists belong to it.
        if (!_spriteStudioFileName.ContainsKey(pageNo))
        {
            List<string> file = new List<string>();
            file.Add(spriteStudioFileName);
            _spriteStudioFileName[pageNo] = file;
        }
        else
        {
            _spriteStudioFileName[pageNo].Add(spriteStudioFileName);
        }
    }

    // Spine
    public void setSpineFileName(int pageNo, string spineFileName) { _spineFilename[pageNo] = spineFileName; }
    /// <summary>
    /// The Spine file and animation name are single values per page, so a second Spine entry on the
    /// same page replaces the first.
    /// </summary>
    public void setSpineAnimationName(int pageNo, string spineAnimationName) { _spineAnimationName[pageNo] = spineAnimationName; }
    //x, y, Zには誤差修正値を入れる(スプライトスタジオ側の位置が数ピクセルずれる場合の補正をここに)
    public void setSpineCoordinate(int pageNo, float x, float y, float z) { _spineAnimationCoordinate[pageNo] = new Vector3(x, y, z); }
	/// <summary>
	/// Stored per page; getSpineLoop reads false when this was never called.
	/// </summary>
	public void setSpineLoop(int pageNo, bool isLoop) { _spineLoop[pageNo] = isLoop; }

    /// <summary>
    /// Grows only through this setter; setSpriteStudio does not append here, so its indices can
    /// differ from those of the file list.
    /// </summary>
    public void setSpriteStudioOccurrencePoint(int pageNo, int spriteStudioOccurrencePoint)
    {
        if (!_spriteStudioOccurrencePoint.ContainsKey(pageNo))
        {
            List<int> occ = new List<int>();
            occ.Add(spriteStudioOccurrencePoint);
            _spriteStudioOccurrencePoint[pageNo] = occ;
        }
        else
        {
            _spriteStudioOccurrencePoint[pageNo].Add(spriteStudioOccurrencePoint);
        }
    }
    /// <summary>
    /// Like the occurrence point list, this is filled only by direct calls, not by setSpriteStudio.
    /// </summary>
    public void setSpriteStudioType(int pageNo, int spriteStudioType)
    {
        if (!_spriteStudioType.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(spriteStudioType);
            _spriteStudioType[pageNo] = val;
        }
        else
        {
            _spriteStudioType[pageNo].Add(spriteStudioType);
        }
    }
    public void setSpriteStudioHorizontalPosition(int pageNo, int spriteStudioHorizontalPosition)
    {
        if (!_spriteStudioHorizontalPosition.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(spriteStudioHorizontalPosition);
            _spriteStudioHorizontalPosition[pageNo] = val;
        }
        else
        {
            _spriteStudioHorizontalPosition[pageNo].Add(spriteStudioHorizontalPosition);
        }
    }
    public void setSpriteStudioVerticalPosition(int pageNo, int spriteStudioVerticalPosition)
    {
        if (!_spriteStudioVerticalPosition.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(spriteStudioVerticalPosition);
            _spriteStudioVerticalPosition[pageNo] = val;
        }
        else
        {
            _spriteStudioVerticalPosition[pageNo].Add(spriteStudioVerticalPosition);
        }
    }
    public void setSpriteStudioPriority(int pageNo, int spriteStudioPriority)
    {
        if (!_spriteStudioPriority.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(spriteStudioPriority);
            _spriteStudioPriority[pageNo] = val;
        }
        else
        {
            _spriteStudioPriority[pageNo].Add(spriteStudioPriority);
        }
    }
    /// <summary>
    /// setSpriteStudio appends 0 here for each animation it parses.
    /// </summary>
    public void setSpriteStudioPlayPoint(int pageNo, int spriteStudioPlayPoint)
    {
        if (!_spriteStudioPlayPoint.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(spriteStudioPlayPoint);
            _spriteStudioPlayPoint[pageNo] = val;
        }
        else
        {
            _spriteStudioPlayPoint[pageNo].Add(spriteStudioPlayPoint);
        }
    }
    /// <summary>
    /// -1 is the value setSpriteStudio stores when no loop count is given.
    /// </summary>
    public void setSpriteStudioLoop(int pageNo, int loopNum)
    {
        if (!_spriteStudioLoop.ContainsKey(pageNo))
        {
            List<int> val = new List<int>();
            val.Add(loopNum);
            _spriteStudioLoop[pageNo] = val;
        }
        else
        {
            _spriteStudioLoop[pageNo].Add(loopNum);
        }
    }

    // AutoNextAPI
    public void setAutoNextFlg(int pageNo, bool autoNextFlg) { _autoNextFlg[pageNo] = autoNextFlg; }
    /// <summary>
    /// Stored as given; the field comment describes it in seconds, and no conversion happens here.
    /// </summary>
    public void setAutoNextFrame(int pageNo, int autoNextFrame) { _autoNextFrame[pageNo] = autoNextFrame; }

    // 選択肢API
    public void setChoise(int pageNo, int id, string choiseStr)
    {
        // Same create-or-update pattern: choices for one page share one dictionary, and a repeated
        // id replaces its text.
        if (!_choise.ContainsKey(pageNo))
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            dict[id] = choiseStr;
            _choise[pageNo] = dict;
        }
        else
        {
            _choise[pageNo][id] = choiseStr;
        }
    }

    public void setMovePositionKey(int pageNo, int id, string movePositionKey)
    {
        if (!_movePositionKey.ContainsKey(pageNo))
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            dict[id] = movePositionKey;
            _movePositionKey[pageNo] = dict;
        }
        else
        {
            _movePositionKey[pageNo][id] = movePositionKey;
        }
    }

    /// <summary>
    /// Overwrites any earlier number for the same key string, whatever page it came from.
    /// </summary>
    public void setExistMovePositionKeyNum(string movePositionKey, int existMovePositionKeyNum)
    {
        _existMovePositionKeyNum[movePositionKey] = existMovePositionKeyNum;
    }


    /// <summary>
    /// Outer key is the page and inner key the slot id; a repeated id on a page replaces its face
    /// type.
    /// </summary>
    public void setFaceType(int pageNo, int id, int faceType)
    {
        if (!_faceType.ContainsKey(pageNo))
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict[id] = faceType;
            _faceType[pageNo] = dict;
        }
        else
        {
            _faceType[pageNo][id] = faceType;
        }
    }

    public void setMienType(int pageNo, int id, int mienType)
    {
        if (!_mienType.ContainsKey(pageNo))
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict[id] = mienType;
            _mienType[pageNo] = dict;
        }
        else
        {
            _mienType[pageNo][id] = mienType;
        }
    }

    public void setOneSelfFlg(int pageNo, bool oneSelfFlg) { _oneSelfFlg[pageNo] = oneSelfFlg; }
    public void setNameFlg(int pageNo, bool nameFlg) { _nameFlg[pageNo] = nameFlg; }
    public void setTypeFlag(int pageNo, bool typeFlag) { _typeFlag[pageNo] = typeFlag; }
    /// <summary>
    /// Overwrites the page's wait; getWaitFrame returns -1 for pages never set.
    /// </summary>
    public void setWaitFrame(int pageNo, int waitFrame) { _waitFrame[pageNo] = waitFrame; }

    /// <summary>
    /// Overwrites the stored value; it is not checked against the pages actually stored.
    /// </summary>
    public void setMaxPage(int page) { _maxPage = page; }

    /// <summary>
    /// The first call for a page creates its list and resets the shared cursor to 0, so every
    /// position for that page must be set before the items of another page are started.
    /// </summary>
    public void setItemFile(int page, string itemFileName)
    {
        if (!_itemData.ContainsKey(page))
        {
            Debug.Log("set item file init!!!");
            _itemData[page] = new List<ItemParams>();
            _itemParamsIndex = 0;
        }
        ItemParams data;
        // -1 marks an item whose position has not been set yet.
        data.position = -1;
        data.fileName = itemFileName;
        // Entries are appended, so the order of the file calls decides which entry each later
        // setItemPosition call fills.
        _itemData[page].Add(data);
    }

    /// <summary>
    /// Fills the entry at the cursor and then advances it; e.g. after setItemFile(5,"a") and
    /// setItemFile(5,"b"), calling setItemPosition(5,2) then setItemPosition(5,7) gives "a"
    /// position 2 and "b" position 7. A call for a page without items is ignored.
    /// </summary>
    public void setItemPosition(int page, int position)
    {
        if (_itemData.ContainsKey(page))
        {
            // More position calls than item files for a page index past the end of the list and
            // throw ArgumentOutOfRangeException.
            ItemParams data;
            Debug.Log("set file name:" + _itemData[page][_itemParamsIndex].fileName);
            data.fileName = _itemData[page][_itemParamsIndex].fileName;
            data.position = position;
            // Writes back a new struct because a struct element of a list cannot be changed in
            // place through the indexer.
            _itemData[page][_itemParamsIndex] = data;

            _itemParamsIndex++;
        }
    }

    /// <summary>
    /// One image name per page; a later call replaces it.
    /// </summary>
    public void setMailCharacter(int page, string fileName)
    {
        _mailCharaImage[page] = fileName;
    }

    /// <summary>
    /// Parses "name,x,y,duration,repeatCount"; only the name is required, and missing fields keep
    /// the defaults set below. The ref string is only read.
    /// </summary>
    public void setObjectEffect(int pageNo, ref string effect)
    {
        // file_name,x,y,duration
        string[] tokens = effect.Split(new char[] { ',' });

        ObjectEffect val = new ObjectEffect();

        // tokens[0] always exists, because Split returns at least one element, even for an empty
        // string.
        val.objectName = tokens[0];
        val.pageNo = pageNo;
        val.x = 0.0f;
        val.y = 0.0f;
        val.duration = 0;
        // -1 is the repeat count used when no fifth field is given.
        val.repeatCount = -1;

        // x and y use the invariant culture, so "1.5" parses the same on any locale, while the
        // integer fields use the current culture; a malformed number throws FormatException.
        // Example: "door,1.5,2,30" gives x 1.5, y 2, duration 30 and repeatCount -1.
        if (tokens.Length >= 2) { val.x = float.Parse(tokens[1], CultureInfo.InvariantCulture); }
        if (tokens.Length >= 3) { val.y = float.Parse(tokens[2], CultureInfo.InvariantCulture); }
        if (tokens.Length >= 4) { val.duration = int.Parse(tokens[3]); }
        if (tokens.Length >= 5) { val.repeatCount = int.Parse(tokens[4]); }

        // Effects for all pages share this one list.
        _objectEffects.Add(val);
    }

    /// <summary>
    /// Parses "file,h,v,priority,loop" and appends one entry to each of the file, horizontal,
    /// vertical, priority, loop and play point lists, keeping them aligned by index.
    /// </summary>
    public void setSpriteStudio(int pageNo, string animation)
    {
        // Empty input adds nothing, so no list grows and the indices stay aligned; null input
        // throws NullReferenceException.
        if (animation.Length <= 0) { return; }
        string[] tokens = animation.Split(new char[] { ',' });

        setSpriteStudioFileName(pageNo, tokens[0]);
        // The two coordinates are read only as a pair: with "file,100" the 100 is ignored and both
        // positions become 0.
        if (tokens.Length >= 3)
        {
            setSpriteStudioHorizontalPosition(pageNo, int.Parse(tokens[1]));
            setSpriteStudioVerticalPosition(pageNo, int.Parse(tokens[2]));
        }
        else
        {
            setSpriteStudioHorizontalPosition(pageNo, 0);
            setSpriteStudioVerticalPosition(pageNo, 0);
        }
        // Example: "fx,100,200,3" gives position 100,200, priority 3, loop -1 and play point 0.
        if (tokens.Length >= 4)
        {
            setSpriteStudioPriority(pageNo, int.Parse(tokens[3]));
        }
        else
        {
            setSpriteStudioPriority(pageNo, 0);
        }
        if (tokens.Length >= 5)
        {
            setSpriteStudioLoop(pageNo, int.Parse(tokens[4]));
        }
        else
        {
            setSpriteStudioLoop(pageNo, -1);
        }
        // The play point always starts at 0 for entries added here.
        setSpriteStudioPlayPoint(pageNo, 0);
    }
    /// <summary>
    /// Parses "file,animation"; both fields are required.
    /// </summary>
    public void setSpineAnimation(int pageNo, string animation)
    {
        Debug.Log("setSpineAnim" + animation);
        // Empty input stores nothing.
        if (animation.Length <= 0) { return; }
        string[] tokens = animation.Split(new char[] { ',' });
        Debug.Log("tokens[0]" + tokens[0]);
        // Input without a comma has no tokens[1], so this line throws IndexOutOfRangeException
        // before anything is stored.
        Debug.Log("tokens[1]" + tokens[1]);

        // Only the file and animation name are set here; the offset and loop come from their own
        // setters.
        setSpineFileName(pageNo, tokens[0]);
        setSpineAnimationName(pageNo, tokens[1]);
    }

    /// <summary>
    /// Page-level fade frames; -1 when unset, and independent of the per-slot getFadeInFrame and
    /// getFadeOutFrame.
    /// </summary>
    public int getFrameFadeIn(int pageNo) { if (!_frameFadeIn.ContainsKey(pageNo)) { return -1; } return _frameFadeIn[pageNo]; }
    public int getFrameFadeOut(int pageNo) { if (!_frameFadeOut.ContainsKey(pageNo)) { return -1; } return _frameFadeOut[pageNo]; }
    public void setFrameFadeIn(int pageNo, int fadeInFrame) { _frameFadeIn[pageNo] = fadeInFrame; }
    public void setFrameFadeOut(int pageNo, int fadeOutFrame) { _frameFadeOut[pageNo] = fadeOutFrame; }

    /// <summary>
    /// These setters overwrite any earlier value for the same page, like the other scalar setters.
    /// </summary>
    public void setTitle(int pageNo, string title) { _title[pageNo] = title; }
    public void setSceneTitle(int pageNo, string sceneTitle) { _sceneTitle[pageNo] = sceneTitle; }
    public void setBgFileName(int pageNo, string bgFileName) { _bgFileName[pageNo] = bgFileName; }
    public void setBgAlphaColor(int pageNo, int bgAlphaColor) { _bgAlphaColor[pageNo] = bgAlphaColor; }
}
