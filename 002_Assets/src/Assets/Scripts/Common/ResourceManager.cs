/*
 * Downloads game resources from a versioned server address into the app's persistent data folder,
 * then loads them back from disk as textures, sprites, audio clips, scenario text and Spine
 * skeleton objects. Downloads run as coroutines on a caller-supplied MonoBehaviour. dlTask chooses
 * a URL and a save mode from the file extension, writes or unzips the payload under
 * SAVE_BASE_PATH() plus SAVE_PATH, and reports progress and result codes through loadPercent and
 * one shared callback. The loaders rebuild the same relative paths from enum types and ids and
 * keep their results in ResourceData dictionaries: textures per scene name, audio in a ten-slot
 * first-in-first-out cache, and Spine data keyed by character, costume and color or by type and
 * id. The release methods destroy those cached Unity objects and clear the dictionaries, and the
 * delete methods remove saved files and folders from disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class ResourceManager
{
    /// <summary>
    /// Fallback download root that getSaveType uses only when ConnectData.urlResource is empty; the
    /// version number and the relative file name are appended after it.
    /// </summary>
    private const string DL_URL = "http://dl.example/app/game/apptest/resources";

    //Android
    private const string ASSET_DL_URL = "asset/Android/";

    /// <summary>
    /// Folder under SAVE_BASE_PATH() that holds every saved resource. It must start and end with
    /// '/', because setFolder and the save methods split it on '/' and skip the first and last
    /// parts, and every loader here joins it directly between the base path and a relative file
    /// name.
    /// </summary>
    public static string SAVE_PATH = "/kemofure/resources/";

    /// <summary>
    /// Face sheet layout read by loadSpriteFace: three cells per row, each FACE_W by FACE_H pixels,
    /// with FACE_SPACE pixels between neighbouring cells.
    /// </summary>
    private const int FACE_SLICE_X_NUM = 3;
    private const int FACE_W = 206;
    private const int FACE_H = 156;
    private const int FACE_SPACE = 2;

    /// <summary>
    /// Capacity of the audio clip cache in loadAudioBundle. The path builders in loadTexture and
    /// loadTextureSlice also divide ids by this value to pick ten-id bucket folders, so changing it
    /// moves those paths too.
    /// </summary>
    private const int AUDIO_MAX_SIZE = 10;

    //コールバック
    static System.Action<int> _callBack;

    //ZIP展開先パス
    public static string SAVE_BASE_PATH()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Each value selects one relative path pattern in the switch of loadTexture(FileType, ...). A
    /// value without a case leaves fileName empty, the lookup then points at the SAVE_PATH folder
    /// itself, no bytes are read, and the loader returns null.
    /// </summary>
    public enum FileType {
        CHARA_PRF,              //プロフィール
        CHARA_STATUS,           //ステータス
        CHARA_ICON,             //アイコン
        CHARA_STA,              //立ち絵
        CHARA_RESULT,           //レジェンド発見時のキャラ立ち絵(フルカラー、背景があるやつ)
        CHARA_ADV,              //ADVの立ち絵
        CHARA_ADV_PRF,
        ITEM,                   //エンブレム
        ITEM_ACCESSORY,         //アクセサリー
        ITEM_ACCESSORY_MINI,    //アクセサリー・MINI
        ITEM_MINI,              //エンブレム・MINI
        ITEM_COSTUME,           //コスチューム
        ITEM_PRODUCT,           //商品
        MAP,                    //マップ
        MAP_SELECT_ICON,        //マップ上アイコン
        MAP_TERRAIN_ICON,       //地形アイコン
        MAP_SELECT_PANEL,
        MAP_ICON,               //マップアイコン
        ENEMY,                  //敵(カプセル)
        STATUS_BG,              //プレゼントを受け取るの時背景
        ADV_BG,                 //ADVの背景
        ADV_GUEST,              //ゲスト着ぐるみ
        MISSION_LIST,           //依頼リスト
        MISSION_BG,             //依頼開始時の背景
        MISSION_OBI,            //依頼開始時の帯
        MISSION_REWTITLE,       //依頼開始時のタイトル
        MISSION_REWARD,         //依頼開始時の報酬
        MISSION_REWARD_PANEL,   //依頼開始時の報酬パネル背景
        BUS,                    //バス
        BATTLE_BG_BACK,         //バトル背景・背面
        BATTLE_BG_FRONT,        //バトル背景・正面
        GROUP_ICON,             //グループアイコン
        BATTLE_GROUP_ICON,      //バトル用グループアイコン
        SHOP_BANNER,            //ショップのバナー画像
        SPECIFIC_ICON,          //本能解放のアイコン
        SCOUT_BUTTON,           //スカウトボタンの背景
        CHARA_CIRCLE_BASE,      //丸枠アイコンの背景
        CHARA_CIRCLE_FRAME,     //丸枠アイコンのフレーム
        CHARA_CIRCLE_RARE,      //丸枠アイコンのレアリティ
        RAID_TEXT_BASE,         //レイド進捗状況の背景
        RAID_TEXT,              //入り切り表示の文字
        RAID_PANEL,             //新着ライド用パネル
        RAID_BUTTON_DETAIL,     //詳細ボタン
        RAID_BUTTON_HELP,       //ヘルプボタン
        RAID_REW_ICON,          //レイド報酬アイコン
        RAID_PANEL_2,           //現在挑戦中パネル
        FOOT_NEW,               //フッターメニューのnew
        STATUS_CHANGE,          //クイックメニューのスキル強化アイコン
        HOME_ICON,              //ホーム画面右のアイコン
        FRIEND_NEW,             //フレンドメニューに出てるnewアイコン
        TUTORIAL_INSTRUCTION,   //チュトリアル説明書の数字
        PARTY_FILTER_TEXT,      //フィルター選択画面テキスト
        PARTY_FILTER_GROUND_TEXT, //フィルター選択画面テキスト(地形)
        PARTY_FILTER_GROUP_TEXT,  //フィルター選択画面テキスト(グループ)
        MISSION_CLEAR_BG,       //納品報酬背景
        MISSION_CLEAR_ICON,     //納品報酬アイコン
        LOGIN_BONUS_BOX,        //ログインボーナスのBOX
        BATTLE_GIMMICK,         //ギミックのやつ
        RARITY_32,              //レアリティ
        RARITY_60,              //レアリティ(60)
        RARITY_LOADING,         //レアリティ(ロード用)
        AREA_PANEL_ICON,        //マップパネル地形アイコン
    }

    /// <summary>
    /// Sheet-style images resolved by loadTextureSlice, where id3 picks the sheet number;
    /// loadSpriteFace always asks for sheet 1.
    /// </summary>
    public enum FileTypeSlice {
        CHARA_ADV,              //ADVの立ち絵
        ADV_GUEST,              //ゲスト着ぐるみ
    }

    //Spine
    public enum FileTypeSpine {
        ENEMY,                  //敵画像
        BUS,                    //バス画像
        ENEMY_SKILL,            //敵スキル画像
        BATTLE_WIN,             //バトルリザルト勝利演出
        LIMIT_BREAK,            //レベル解放演出
        RAID_IN_EFFECT,         //新着ライド出現演出
        DROP_BOX,               //ドロップボックス(3バージョン)
        RAID_IN_EFFECT_RARE,    //新着ライド演出[レア以上]
        FIELD_CHARA_EFFECT,     //フィールドボーナスのエフェクト
        CHARM_OK_EFFECT,        //チャームの「○」
        CHARM_NG_EFFECT,        //チャームの「×」
    }

    /// <summary>
    /// Resolved by loadVoice into an asset bundle path and a clip name, both of which go to
    /// loadAudioBundle with caching on.
    /// </summary>
    public enum FileTypeVoice {
        CHARA_VOICE,     //キャラクター音声
        GUIDE_VOICE,     //ガイド音声
    }

    /// <summary>
    /// Progress and result of the running download. It is 0 to 99 while bytes arrive, 100 after a
    /// successful save, -1 on a network error, -2 when nothing could be saved and -3 on timeout. It
    /// is shared by all downloads, so only one download should run at a time.
    /// </summary>
    public static int loadPercent{get; private set;}
    
    /// <summary>
    /// Starts one download as a coroutine on the given MonoBehaviour. typeId and ver only affect
    /// the URL chosen in getSaveType, and callBack receives the final loadPercent code once.
    /// </summary>
    public static void resourceDlStart(MonoBehaviour monoBehaviour, string fileName, int typeId, int ver, System.Action<int> callBack = null)
    {
        // Creates the SAVE_PATH folders before the coroutine starts, so that the per-file save
        // methods only need to add the subfolders below them.
        setFolder();
        // The callback is stored in a static field. A second call before the first download
        // finishes replaces it, so the first download's result would be sent to the second caller.
        _callBack = callBack;
        monoBehaviour.StartCoroutine(dlTask(fileName, typeId, ver));
    }

    private static bool setFolder()
    {
        // With a SAVE_PATH of "/p/q/", Split gives "", "p", "q", "" and the loop visits indexes 1
        // and 2 only, creating base/p and then base/p/q.
        string[] paramStr = SAVE_PATH.Split('/');
        string nextPath = SAVE_BASE_PATH();
        for (int i = 1; i < paramStr.Length - 1; i++)
        {
            nextPath = nextPath + "/" + paramStr[i];
            // File.Exists returns false for a folder, so CreateDirectory runs on every pass;
            // CreateDirectory leaves an existing folder untouched, so repeated calls are harmless.
            if (!File.Exists(nextPath))
            {
                Directory.CreateDirectory(nextPath);
            }
        }

        return true;
    }

    /// <summary>
    /// How a downloaded payload is written: Png re-encodes the decoded texture, Zip writes the
    /// archive and then extracts it, and Bundle writes the raw bytes.
    /// </summary>
    enum SaveType
    {
        Png,
        Zip,
        Bundle,
    }

    //読み込みプロセス
    private static IEnumerator dlTask(string fileName, int typeId, int ver)
    {
        // Reset first, so that a caller polling loadPercent does not see the 100 or the negative
        // code left by the previous download.
        loadPercent = 0;
        // Only the part after the last '.' is used to choose the save type. For "bgm/bgm01.zip"
        // the last part is "zip".
        string[] fileParams = fileName.Split('.');
        string baseUrl = string.Empty;
        // getSaveType also fills baseUrl through its out parameter, so the request URL is baseUrl
        // plus the unchanged relative fileName.
        SaveType type = getSaveType(fileParams, out baseUrl, typeId, ver);
        if(GameSettings.DEBUG_BUILD) Debug.Log("DL PATH : " + baseUrl + fileName);
        // The request starts at construction and the loop below only polls it once per frame.
        WWW resourceWWW = new WWW(baseUrl + fileName);

        //Timeout時間
        float startTime = Time.time;
        // Measured in Time.time seconds since the request started. A value of 0 or less turns the
        // timeout check off.
        float TimeoutT = 300.0f;
        bool isTimeout = false;

        while (!resourceWWW.isDone)
        {
            // With 300 seconds, a request still unfinished 300 seconds after starting is disposed
            // and the loop exits with isTimeout set, so the error and save branches below are
            // skipped.
            if (TimeoutT > 0.0f && Time.time - startTime >= TimeoutT)
            {
                if (null != resourceWWW && !isTimeout)
                {
                    // isTimeout guards against disposing twice; the break right after means the
                    // check only runs once anyway.
                    resourceWWW.Dispose();
                    isTimeout = true;
                }

                break;

            }
            // Progress is capped at 99 so that 100 is reported only after the file has been
            // written or unzipped, not merely received.
            loadPercent = Math.Min(99, (int)(resourceWWW.progress * 100));
            yield return null;
        }

        // Timeout is checked before the error string, so a disposed request always reports -3
        // rather than -1.
        if (isTimeout)
        {
            loadPercent = -3;
            if (_callBack != null) _callBack(loadPercent);
        }
        else if (!string.IsNullOrEmpty(resourceWWW.error))
        {
            loadPercent = -1;
            if (_callBack != null) _callBack(loadPercent);
        }
        else
        {
            bool success = false;
            switch (type)
            {
                case SaveType.Png:
                    // A null texture leaves success false, which reports -2.
                    if (null == resourceWWW.texture) break;
                    success = saveTexture(resourceWWW.texture, fileName);
                    break;

                case SaveType.Zip:
                    if (null == resourceWWW.bytes) break;
                    if (saveZipFile(resourceWWW, fileName))
                    {
                        // Only the name of the zip's immediate parent folder is used as the
                        // target. For "bgm/bgm01.zip", files is "bgm","bgm01.zip", so the archive
                        // is extracted into SAVE_PATH + "bgm". fileName must contain at least one
                        // '/', or files.Length - 2 is -1 and the index throws.
                        string[] files = fileName.Split('/');
                        string folderPath = files[files.Length - 2];
                        string zipFilePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;
                        string unzipPath = SAVE_BASE_PATH() + SAVE_PATH + folderPath;
                        // The archive is extracted from its saved copy and then deleted, so only
                        // the extracted files stay on disk.
                        ZipUtil.Unzip(zipFilePath, unzipPath);
                        deleteResourceOnce(SAVE_BASE_PATH() + SAVE_PATH + fileName);
                        success = true;
                    }
                    break;

                case SaveType.Bundle:
                    if (null == resourceWWW.bytes) break;
                    success = saveBundle(resourceWWW, fileName);
                    break;
            }

            // Exactly one callback call happens per download on every path through this coroutine,
            // each carrying the final loadPercent.
            if (success)
            {
                loadPercent = 100;
                if (_callBack != null) _callBack(loadPercent);
            }
            else
            {
                loadPercent = -2;
                if (_callBack != null) _callBack(loadPercent);
            }
        }

        yield return null;

    }

    /// <summary>
    /// webを保存
    /// </summary>
    /// <param name="www"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private static bool saveZipFile(WWW www, string fileName)
    {
        // Creates every folder level of the target path except the last part, which is the file
        // name. With SAVE_PATH "/p/q/" and fileName "a/b/c.zip", the parts are "", "p", "q", "a",
        // "b", "c.zip", and folders up to base/p/q/a/b are made.
        string[] paramStr = (SAVE_PATH + fileName).Split('/');
        string nextPath = SAVE_BASE_PATH();
        for (int i = 1; i < paramStr.Length - 1; i++)
        {
            nextPath = nextPath + "/" + paramStr[i];
            if (!File.Exists(nextPath))
            {
                Directory.CreateDirectory(nextPath);
            }
        }

        byte[] bytes = www.bytes;
        string jootystr = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        // The joined path always contains the base path, so the false branch is reached only if
        // that whole string is empty. File.WriteAllBytes replaces any older file of the same name.
        if (0 < jootystr.Length)
        {
            File.WriteAllBytes(jootystr, bytes);
            return true;

        }
        return false;
    }

    /// <summary>
    /// www.bytesを保存
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private static bool saveBundle(WWW www, string fileName)
    {
        string[] paramStr = (SAVE_PATH + fileName).Split('/');
        string nextPath = SAVE_BASE_PATH();
        for (int i = 1; i < paramStr.Length - 1; i++)
        {
            nextPath = nextPath + "/" + paramStr[i];
            if (!File.Exists(nextPath))
            {
                Directory.CreateDirectory(nextPath);
            }
        }

        byte[] bytes = www.bytes;
        string jootystr = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        if (0 < jootystr.Length)
        {
            File.WriteAllBytes(jootystr, bytes);
            return true;

        }
        return false;
    }

    /// <summary>
    /// www.textureを保存
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private static bool saveTexture(Texture2D tex, string fileName)
    {
        // Same folder creation as saveZipFile, with the final segment taken as the PNG file name.
        string[] paramStr = (SAVE_PATH + fileName).Split('/');
        string nextPath = SAVE_BASE_PATH();
        for (int i = 1; i < paramStr.Length - 1; i++)
        {
            nextPath = nextPath + "/" + paramStr[i];
            if (!File.Exists(nextPath))
            {
                Directory.CreateDirectory(nextPath);
            }
        }

        // The decoded texture is encoded back to PNG bytes and then destroyed on both return
        // paths, because only the file is kept; loaders create fresh textures from it.
        byte[] bytes = tex.EncodeToPNG();
        string jootystr = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        if (0 < jootystr.Length)
        {
            File.WriteAllBytes(jootystr, bytes);
            if (null != tex) UnityEngine.Object.Destroy(tex);
            return true;

        }
        if (null != tex) UnityEngine.Object.Destroy(tex);
        return false;
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static Sprite loadSprite(string fileName)
    {
        return loadSprite(fileName, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// pngファイルのバイナリ取得
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    static byte[] ReadPngFile(string path)
    {
        // Reads the whole file into memory. Any exception, such as a missing file or a folder
        // path, gives an empty array, and every caller treats length 0 as "not found" and returns
        // null.
        try
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader bin = new BinaryReader(fileStream);
            byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();
            return bytes;
        }
        catch
        {
            return new byte[0];
        }
    }

    public static Texture2D loadTexture(string fileName)
    {
        // Loads an image by its path relative to SAVE_PATH. The file is read before the cache is
        // checked, so a cached texture is returned only while its file still exists and is
        // non-empty.
        string filePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        byte[] byteTexture = ReadPngFile(filePath);
        if (0 < byteTexture.Length)
        {
            // テクスチャ生成
            string sceneName = Application.loadedLevelName;
            //シーン名が追加されていた場合
            if (ResourceData.loadedTextureData.ContainsKey(sceneName))
            {
                //ファイル名が追加されていた場合
                if (ResourceData.loadedTextureData[sceneName].ContainsKey(fileName)
                    && ResourceData.loadedTextureData[sceneName][fileName] != null)
                {
                    Debug.Log("ロード済み:" + fileName);
                    return ResourceData.loadedTextureData[sceneName][fileName];
                }
            }
            else
            {
                Debug.Log("シーン新規:" + sceneName);
                // The first texture loaded in a scene creates that scene's dictionary;
                // textureAllRelease later destroys and removes everything stored under that scene
                // name.
                ResourceData.loadedTextureData[sceneName] = new Dictionary<string, Texture2D>();
            }

            // LoadImage resizes the texture to the decoded image and replaces its contents, so the
            // requested 1×1 size does not limit the result.
            Texture2D resultTexture =  new Texture2D(1, 1, TextureFormat.RGBA4444, false);
            resultTexture.LoadImage(byteTexture);
            // This overload always caches under the current scene name and relative fileName. The
            // texture stays owned by the cache until textureAllRelease or textureOneRelease
            // destroys it.
            ResourceData.loadedTextureData[sceneName][fileName] = resultTexture;

            return resultTexture;
        }

        return null;
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static Sprite loadSprite(string fileName, Vector2 pivot)
    {
        // Builds a sprite covering the whole texture at 1 pixel per unit, so a 256×128 image
        // becomes a 256×128-unit sprite.
        Debug.Log("fileName:" + fileName);
        Texture2D tex = loadTexture(fileName);
        if (null != tex)
        {
            float PIXELS_PER_UNIT = 1f;
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot, PIXELS_PER_UNIT);
            sprite.texture.filterMode = FilterMode.Bilinear;
            if (null != sprite)
            {
                return sprite;
            }
        }
        Debug.Log("null");
        return null;
    }

    /// <summary>
    /// Maps a FileType and up to three ids to a relative path, then returns a texture from the
    /// per-scene cache or from disk. Unused ids are ignored by the chosen format string.
    /// </summary>
    static Texture2D loadTexture(FileType type, int id1, int id2, int id3, bool cache)
    {
        string fileName = string.Empty;
        switch (type)
        {
            case FileType.CHARA_PRF:
                fileName = string.Format("chara/chara_{0:00000}/prf_chara_{0:00000}.png", id1);
                break;
            case FileType.CHARA_STATUS:
                fileName = string.Format("chara/chara_{0:00000}/status_chara_{0:00000}.png", id1);
                break;
            case FileType.CHARA_ICON:
                fileName = string.Format("chara/chara_{0:00000}/ficon_{0:00000}.png", id1);
                break;
            case FileType.CHARA_STA:
                fileName = string.Format("chara/chara_{0:00000}/sta_chara_{0:00000}.png", id1);
                break;
			case FileType.CHARA_RESULT:
                fileName = string.Format("chara/chara_{0:00000}/result_chr_{0:00000}.png", id1);
				break;
            case FileType.CHARA_ADV:
                fileName = string.Format("chara/chara_{0:00000}/{0:00000}_{1:00}.png", id1, id2);
                break;
            case FileType.CHARA_ADV_PRF:
                fileName = string.Format("chara/chara_{0:00000}/prf_chara_{0:00000}.png", id1);
                break;
            case FileType.ITEM:
                // The bucket folder is the id divided by 10 and padded, followed by a literal 0.
                // For id1 = 1234, 1234/10 = 123 gives "item_01230", and the result is
                // "item/item_01230/item_01234.png".
                fileName = string.Format("item/item_{0:0000}0/item_{1:00000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ITEM_MINI:
                fileName = string.Format("item/item_{0:0000}0/item_mini_{1:00000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ITEM_ACCESSORY:
                fileName = string.Format("chara_item/chara_item_{0:0000}0/chara_item_{1:00000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ITEM_ACCESSORY_MINI:
                fileName = string.Format("chara_item/chara_item_{0:0000}0/chara_item_mini_{1:00000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ITEM_COSTUME:
                // The third format argument is the constant 1 and id2 is not used. For id1 = 501
                // and id3 = 2 the result is "cstm/cstm_item_00500/cstm_img_00501_1_2.png".
                fileName = string.Format("cstm/cstm_item_{0:0000}0/cstm_img_{1:00000}_{2:0}_{3:0}.png", 
                    id1 / AUDIO_MAX_SIZE, id1, 1, id3);
                break;
            case FileType.ITEM_PRODUCT:
                fileName = string.Format("item/product/product_{0:00000}.png", id1);
                break;
            case FileType.MAP:
                // The placeholder "{00:0}" refers to argument 0 with no padding, so id1 = 3 gives
                // "map/area_map/area_map3.jpg".
                fileName = string.Format("map/area_map/area_map{00:0}.jpg", id1);
                break;
            case FileType.MAP_SELECT_ICON:
                fileName = string.Format("map/area_map/area_icon{0:00}.png", id1);
                break;
            case FileType.MAP_TERRAIN_ICON:
                fileName = string.Format("common/common/area_Terrain{0:00}.png", id1);
                break;
            case FileType.AREA_PANEL_ICON:
                fileName = string.Format("map/area_map/area_Terrain{0:00}.png", id1);
                break;
            case FileType.MAP_SELECT_PANEL:
                fileName = string.Format("map/area_map/area_panel_base{0:00}.png", id1);
                break;
            case FileType.MAP_ICON:
                // Here the bucket uses two digits plus 0. id1 = 57 gives 57/10 = 5,
                // "map_icon_050", and the file "map_sym_icon_057.png".
                fileName = string.Format("map/map_icon_{0:00}0/map_sym_icon_{1:000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ENEMY:
                // The same seven-digit id names both the folder and the file. id1 = 1003456 gives
                // "enemy/enemy_mtn_1003456/enemy_img_1003456.png".
                fileName = string.Format("enemy/enemy_mtn_{0:0000000}/enemy_img_{0:0000000}.png", id1);
                break;
            case FileType.STATUS_BG:
                fileName = string.Format("status/status_bg_{0:0}/bg_{0:0}_{1:0}.png", id1, id2);
                break;
            case FileType.ADV_BG:
                fileName = string.Format("adv/adv_bg_{0:0000}0/adv_bg_{1:0}.jpg", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.ADV_GUEST:
                fileName = string.Format("adv/adv_guest_{0:0000}0/{1:00000}_{2:00}.png",
                    id1 / AUDIO_MAX_SIZE, id1, id2);
                break;
            case FileType.MISSION_LIST:
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_list.png", id1, id2);
                break;
            case FileType.MISSION_BG:
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_bg.png", id1, id2);
                break;
            case FileType.MISSION_OBI:
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_obi.png", id1, id2);
                break;
            case FileType.MISSION_REWTITLE:
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_rewtitle.png", id1, id2);
                break;
            case FileType.MISSION_REWARD:
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_reward.png", id1, id2);
                break;
            case FileType.MISSION_REWARD_PANEL:
                // This builds the same path as MISSION_REWTITLE, so both types share one file and
                // one cache entry.
                fileName = string.Format("mission/ev_{0:0000}/ev_{0:0000}_{1:00}_rewtitle.png", id1, id2);
                break;
            case FileType.BUS:
                fileName = string.Format("bus/bus_{0:0000}0/jbus_{1:00000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.BATTLE_BG_BACK:
                // id1 picks the folder and prefix, id2 is padded to four digits and id3 is
                // unpadded. For 2, 15, 1 the result is
                // "battle/battlebg2/battlebg2_0015_1_back.png".
                fileName = string.Format("battle/battlebg{0:0}/battlebg{0:0}_{1:0000}_{2:0}_back.png",id1, id2, id3);
                break;
            case FileType.BATTLE_BG_FRONT:
                fileName = string.Format("battle/battlebg{0:0}/battlebg{0:0}_{1:0000}_{2:0}_front.png", id1, id2, id3);
                break;
            case FileType.GROUP_ICON:
                fileName = string.Format("group/group_icon_{0:00}0/icon_glp_{1:000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.BATTLE_GROUP_ICON:
                fileName = string.Format("group/group_icon_{0:00}0/battle_icon_glp_{1:000}.png", id1 / AUDIO_MAX_SIZE, id1);
                break;
            case FileType.SHOP_BANNER:
                fileName = string.Format("shop/shop_banner/shop_banner_{0:0}.png", id1);
                break;
            case FileType.SPECIFIC_ICON:
                fileName = string.Format("specific/specific_icon/specific_icon_{0:0}.png", id1);
                break;
            case FileType.SCOUT_BUTTON:
                fileName = string.Format("scout/scout/btn_scout_{0:0}.png", id1);
                break;
            case FileType.CHARA_CIRCLE_BASE:
                fileName = string.Format("chara/circle/circle_icon_base_{0:0}_{1:0}.png", id1, id2);
                break;
            case FileType.CHARA_CIRCLE_FRAME:
                fileName = string.Format("chara/circle/circle_icon_frame_{0:0}_{1:0}.png", id1, id2);
                break;
            case FileType.CHARA_CIRCLE_RARE:
                fileName = string.Format("chara/circle/ficon_rare_{0:0}/ficon_rare_{1:0}.png", id1, id2);
                break;
            case FileType.RAID_TEXT:
                fileName = string.Format("raid/raid/raid_super_text0{0:0}.png", id1);
                break;
            case FileType.RAID_TEXT_BASE:
                fileName = string.Format("raid/raid/raid_super_base{0:0}.png", id1);
                break;
            case FileType.RAID_PANEL:
                fileName = string.Format("raid/raid/raid_panel_base0{0:0}.png", id1);
                break;
            case FileType.RAID_PANEL_2:
                fileName = string.Format("raid/raid/raidquest_banner_{0:0}.png", id1);
                break;
            case FileType.RAID_BUTTON_DETAIL:
                fileName = "raid/raid/raid_button_detail.png";
                break;
            case FileType.RAID_BUTTON_HELP:
                fileName = string.Format("raid/raid/raid_button_help{0:0}.png", id1);
                break;
            case FileType.RAID_REW_ICON:
                fileName = string.Format("raid/raid/raid_Rew_icon{0:0}.png", id1);
                break;
            case FileType.FOOT_NEW:
                fileName = "common/common/foot_new.png";
                break;
            case FileType.STATUS_CHANGE:
                fileName = string.Format("battle/battle_main/skill_status_{0:0}.png", id1);
                break;
            case FileType.HOME_ICON:
                fileName = string.Format("home/home_icon/home_icon_{0:0}.png", id1);
                break;
            case FileType.FRIEND_NEW:
                fileName = "common/common/friend_new.png";
                break;
            case FileType.TUTORIAL_INSTRUCTION:
                fileName = string.Format("Tutorial/Instruction/Tutorial_Instruction_{0:00}.png", id1);
                break;
            case FileType.PARTY_FILTER_TEXT:
                fileName = string.Format("party/filter/popup_button_text{0:00}.png", id1);
                break;
            case FileType.PARTY_FILTER_GROUND_TEXT:
                fileName = string.Format("party/filter/popup_button_fldtext{0:00}.png", id1);
                break;
            case FileType.PARTY_FILTER_GROUP_TEXT:
                fileName = string.Format("party/filter/popup_button_glptext{0:00}.png", id1);
                break;
            case FileType.MISSION_CLEAR_BG:
                fileName = string.Format("mission/clearDraw/clearDraw_Bg.png");
                break;
            case FileType.MISSION_CLEAR_ICON:
                fileName = string.Format("mission/clearDraw/clearDraw_Icon_{0:0}.png", id1);
                break;
            case FileType.LOGIN_BONUS_BOX:
                fileName = string.Format("common/box/lb_box{0:0}.png", id1);
                break;
            case FileType.BATTLE_GIMMICK:
                fileName = string.Format("battle/battle_main/field_gimmick_{0:0}.png", id1);
                break;
            case FileType.RARITY_32:
                fileName = string.Format("status/rarity32/rarity_{0:0}.png", id1);
                break;
            case FileType.RARITY_60:
                fileName = string.Format("status/rarity60/rarity_{0:0}.png", id1);
                break;
            case FileType.RARITY_LOADING:
                fileName = string.Format("battle/battle_main/lod_rarity{0:0}.png", id1);
                break;
        }

        // Unlike the string overload, this one checks the cache before reading the file, so a
        // cached texture is returned even if its file has since been deleted.
        string filePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        Debug.Log(filePath);

        //シーン名を取得
        string sceneName = Application.loadedLevelName;
        
        //シーン名が追加されていた場合
        if (ResourceData.loadedTextureData.ContainsKey(sceneName))
        {
            //ファイル名が追加されていた場合
            if (ResourceData.loadedTextureData[sceneName].ContainsKey(fileName)
                && ResourceData.loadedTextureData[sceneName][fileName] != null)
            {
                // A cached texture is returned even when cache is false, because the flag only
                // controls whether a freshly loaded texture is stored.
                return ResourceData.loadedTextureData[sceneName][fileName];
            }
        }
        else
        {
            Debug.Log("シーン新規:" + Application.loadedLevelName);
            // The scene dictionary is created even when cache is false, so textureAllRelease
            // always finds the scene afterwards.
            ResourceData.loadedTextureData[sceneName] = new Dictionary<string, Texture2D>();
        }

        byte[] bytes = ReadPngFile(filePath);
        if (0 < bytes.Length)
        {
            Texture2D preTexture = new Texture2D(1, 1, TextureFormat.RGBA4444, false);
            preTexture.LoadImage(bytes);
            
            // With cache false, the returned texture is not tracked, and the caller must destroy
            // it; textureAllRelease will not.
            if(cache)
            {
                ResourceData.loadedTextureData[sceneName][fileName] = preTexture;
                Debug.Log("保持変数に格納:" + fileName + ":値:" + ResourceData.loadedTextureData[sceneName][fileName]);
            }
            return preTexture;
        }
        return null;
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite loadSprite(FileType type, int id, bool cache = true)
    {
        // These overloads fill in ids of 0 and a centered pivot, then all reach the six-argument
        // loadSprite.
        return loadSprite(type, id, 0, 0, new Vector2(0.5f, 0.5f), cache);
    }
    public static Sprite loadSprite(FileType type, int id1, int id2, bool cache = true)
    {
        return loadSprite(type, id1, id2, 0, new Vector2(0.5f, 0.5f), cache);
    }

    public static Sprite loadSprite(FileType type, int id1, int id2, int id3, bool cache = true)
    {
        return loadSprite(type, id1, id2, id3, new Vector2(0.5f, 0.5f), cache);
    }

    public static Sprite loadSprite(FileType type, int id, Vector2 pivot, bool cache = true)
    {
        return loadSprite(type, id, 0, 0, pivot, cache);
    }
    public static Sprite loadSprite(FileType type, int id1, int id2, Vector2 pivot, bool cache = true)
    {
        return loadSprite(type, id1, id2, 0, pivot, cache);
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Sprite loadSprite(FileType type, int id1, int id2, int id3, Vector2 pivot, bool cache = true)
    {
        
        Texture2D tex = loadTexture(type, id1, id2, id3, cache);
        if (null != tex)
        {
            float PIXELS_PER_UNIT = 1f;
            // Only CHARA_PRF uses 100 pixels per unit; every other type, including CHARA_ADV_PRF
            // with the same file, uses 1. A 400-pixel-wide image is therefore 4 units wide for
            // CHARA_PRF and 400 units otherwise.
            if(type == FileType.CHARA_PRF) PIXELS_PER_UNIT = 100f;
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot, PIXELS_PER_UNIT);
            sprite.texture.filterMode = FilterMode.Bilinear;
            if (null != sprite)
            {
                return sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Path builder and loader for sheet images. It always stores the result in the per-scene
    /// cache, with no flag to skip caching.
    /// </summary>
    static Texture2D loadTextureSlice(FileTypeSlice type, int id1, int id2, int id3)
    {
        string fileName = string.Empty;
        switch (type)
        {
            case FileTypeSlice.CHARA_ADV:
                // id1 = 12, id2 = 3 and id3 = 1 give "chara/chara_00012/00012_03_01.png".
                fileName = string.Format("chara/chara_{0:00000}/{0:00000}_{1:00}_{2:00}.png", id1, id2, id3);
                break;
            case FileTypeSlice.ADV_GUEST:
                fileName = string.Format("adv/adv_guest_{0:0000}0/{1:00000}_{2:00}_{3:00}.png",
                    id1 / AUDIO_MAX_SIZE, id1, id2, id3);
                break;
        }

        //現在のシーン名を取得
        Debug.Log("現在のシーン:" + Application.loadedLevelName);
        string sceneName = Application.loadedLevelName;

        //シーン名が追加されていた場合
        if (ResourceData.loadedTextureData.ContainsKey(sceneName))
        {
            //ファイル名が追加されていた場合
            if (ResourceData.loadedTextureData[sceneName].ContainsKey(fileName)
                && ResourceData.loadedTextureData[sceneName][fileName] != null)
            {
                Debug.Log("ロード済み:" + fileName);
                return ResourceData.loadedTextureData[sceneName][fileName];
            }
        }
        else
        {
            ResourceData.loadedTextureData[sceneName] = new Dictionary<string, Texture2D>();
        }

        // The cache is checked before the file is read, as in the FileType overload.
        string filePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        byte[] bytes = ReadPngFile(filePath);
        if (0 < bytes.Length)
        {
            // テクスチャ生成
            Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA4444, false);
            tex.LoadImage(bytes);
            ResourceData.loadedTextureData[sceneName][fileName] = tex;

            return tex;
        }

        return null;
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Sprite loadSpriteSlice(FileTypeSlice type, int id1, int id2, int id3, Rect rect)
    {
        // Defaults the pivot to the center of the cut rectangle.
        return loadSpriteSlice(type, id1, id2, id3, rect, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Sprite loadSpriteSlice(FileTypeSlice type, int id1, int id2, int id3, Rect rect, Vector2 pivot)
    {
        Texture2D tex = loadTextureSlice(type, id1, id2, id3);
        if (null != tex)
        {
            // rect is in texture pixels here, unlike the string overload, and the sprite uses 100
            // pixels per unit.
            float PIXELS_PER_UNIT = 100f;
            Sprite sprite = Sprite.Create(tex, rect, pivot, PIXELS_PER_UNIT);
            sprite.texture.filterMode = FilterMode.Bilinear;
            if (null != sprite)
            {
                return sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// カードフェイスの読込
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id1"></param>
    /// <param name="id2"></param>
    /// <param name="faceId"></param>
    /// <param name="pivot"></param>
    /// <returns></returns>
    public static Sprite loadSpriteFace(FileTypeSlice type, int id1, int id2, int faceId, Vector2 pivot)
    {
        // Always loads sheet 1 and cuts one face cell from it. faceId counts from 1, left to right
        // and then top to bottom.
        Texture2D tex = loadTextureSlice(type, id1, id2, 1);
        if (null != tex)
        {
            // 切り取る
            int slideX = ((faceId - 1) % FACE_SLICE_X_NUM);
            int slideY = ((faceId - 1) / FACE_SLICE_X_NUM);
            // For faceId = 5: slideX = 4 % 3 = 1 and slideY = 4 / 3 = 1, so px = 1 × (206 + 2) =
            // 208.
            int px = slideX * (FACE_W + FACE_SPACE);
            // Texture y counts up from the bottom, so rows are measured down from the top edge.
            // For slideY = 1 on a 1024-pixel-high sheet, py = 1024 − (2 × 158 − 2) = 710, and the
            // cut is (208, 710, 206, 156).
            int py = tex.height - (((1 + slideY) * (FACE_H + FACE_SPACE)) - FACE_SPACE);
            // Only the cell's origin is range-checked. faceId = 0 gives slideX = −1 % 3 = −1 and
            // px = −208, so null is returned.
            if (0 > px || 0 > py || tex.width < px || tex.height < py)
            {
                return null;
            }

            float PIXELS_PER_UNIT = 1f;
            Sprite sprite = Sprite.Create(tex, new Rect(px, py, FACE_W, FACE_H), pivot, PIXELS_PER_UNIT);
            sprite.texture.filterMode = FilterMode.Bilinear;

            if (null != sprite)
            {
                return sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static Sprite loadSpriteSlice(string fileName, Rect rect)
    {
        return loadSpriteSlice(fileName, rect, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 画像取得(シーン開始時に呼び出すように 何回も呼び出すと落ちます)
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static Sprite loadSpriteSlice(string fileName, Rect rect, Vector2 pivot)
    {
        Debug.Log("fileName:" + fileName);
        Texture2D tex = loadTexture(fileName);
        if (null != tex)
        {
            float PIXELS_PER_UNIT = 1f;
            // rect is given as fractions of the texture size. On a 512×256 texture, rect (0, 0.5,
            // 0.5, 0.5) becomes the pixel rectangle (0, 128, 256, 128).
            Sprite sprite = Sprite.Create(tex, new Rect(tex.width * rect.x, tex.height * rect.y, tex.width * rect.width, tex.height * rect.height), pivot, PIXELS_PER_UNIT);
            sprite.texture.filterMode = FilterMode.Bilinear;
            if (null != sprite)
            {
                return sprite;
            }
        }
        Debug.Log("null");

        return null;
    }

    /// <summary>
    /// 音をロードする(事前に読み込み必要)
    /// キャッシュファイルをAssetのResourcesフォルダに入れておきます
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static void loadAudio(MonoBehaviour monoBehaviour, string packName, string fileName, System.Action<AudioClip> callBack)
    {
        // Passes stackFlag false, so the clip is handed to callBack without entering the audio
        // cache; a clip already cached under fileName is still returned from the cache.
        monoBehaviour.StartCoroutine(loadAudioBundle(packName, fileName, callBack, false));
        
    }

    /// <summary>
    /// BGM
    /// </summary>
    /// <param name="monoBehaviour"></param>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public static void loadBgm(MonoBehaviour monoBehaviour, int id, System.Action<AudioClip> callBack)
    {
        // id = 3 loads bundle "bgm/bgm03.unity3d" and the asset named "bgm03".
        string packName = string.Format("bgm/bgm{0:00}.unity3d", id);
        string fileName = string.Format("bgm{0:00}", id);
        monoBehaviour.StartCoroutine(loadAudioBundle(packName, fileName, callBack, false));
    }
    
    /// <summary>
    /// 音ロードプロセス(事前に読み込み必要)
    /// </summary>
    /// <param name="packName"></param>
    /// <param name="fileName"></param>
    /// <param name="callBack"></param>
    /// <param name="stackFlag"></param>
    /// <returns></returns>
    private static IEnumerator loadAudioBundle(string packName, string fileName, System.Action<AudioClip> callBack, bool stackFlag = true)
    {
        string filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + packName;
        
        using (WWW www = new WWW(filePath))
        {
            while (!www.isDone)
            {
                yield return null;
            }

            //登録済みだった場合
            if (ResourceData.audioData.ContainsKey(fileName))
            {
                // The cache is checked only after the local request finishes, and a hit is
                // returned even if that request failed. callBack must not be null, since every
                // branch calls it directly.
                callBack(ResourceData.audioData[fileName]);
            }
            else if (www.error == null)
            {
                AssetBundle bundle = null;
                bundle = www.assetBundle;
                // If the bundle has no asset of that name, or it is not an AudioClip, audio is
                // null and null is still passed to callBack and, when caching, stored.
                AudioClip audio = bundle.Load(fileName) as AudioClip;

                // stackFlag false hands the clip over uncached; true keeps it in
                // ResourceData.audioData for later calls.
                if (!stackFlag)
                {
                    Debug.Log("BGMの場合");
                    callBack(audio);
                }
                else
                {
                    Debug.Log("効果音の場合");
                    //最大サイズよりも小さかったら
                    if (ResourceData.audioData.Count < AUDIO_MAX_SIZE)
                    {
                        // audioDataKey records insertion order, so the oldest key is always at the
                        // front of the queue.
                        ResourceData.audioDataKey.Enqueue(fileName);
                        ResourceData.audioData[fileName] = audio;
                        callBack(audio);
                    }
                    //最大サイズよりも大きかったら
                    else
                    {
                        // Evicts first in, first out. With 10 clips cached, the 11th load dequeues
                        // the oldest key, destroys its clip, removes it, and then stores the new
                        // one, keeping the count at 10.
                        string key = ResourceData.audioDataKey.Dequeue() as string;
                        AudioClip oldClip = ResourceData.audioData[key] as AudioClip;
                        UnityEngine.Object.DestroyImmediate(oldClip, true);
                        ResourceData.audioData.Remove(key);

                        ResourceData.audioDataKey.Enqueue(fileName);
                        ResourceData.audioData[fileName] = audio;
                        callBack(audio);
                    }
                }
                // Unload(false) drops the bundle but keeps the loaded clip alive for the caller
                // and the cache.
                bundle.Unload(false);
            }
            else
            {
                // Reached when the local bundle could not be read and nothing was cached under
                // fileName.
                callBack(null);
            }
        }
        
        yield return null;
    }
    
    /// <summary>
    /// ボイスをロードする(事前に読み込み必要)
    /// キャッシュファイルをAssetのResourcesフォルダに入れておきます
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static void loadVoice(MonoBehaviour monoBehaviour, FileTypeVoice type, int id1, int id2, System.Action<AudioClip> callBack)
    {
        string packName = string.Empty;
        // The clip name is always both ids. id1 = 2 and id2 = 345 give "00002_0345".
        string fileName = string.Format("{0:00000}_{1:0000}", id1, id2);

        switch (type)
        {
            case FileTypeVoice.CHARA_VOICE:
                packName = string.Format("chara/voice_{0:00000}.unity3d", id1);
                break;
            case FileTypeVoice.GUIDE_VOICE:
                // Guide voices are grouped a hundred per bundle. id2 = 345 gives 345/100 = 3, so
                // the pack is "guide_voice/guide_voice_00002_0300.unity3d".
                packName = string.Format("guide_voice/guide_voice_{0:00000}_{1:00}00.unity3d", id1, (id2 / 100));
                break;
        }
        
        monoBehaviour.StartCoroutine(loadAudioBundle(packName, fileName, callBack, true));
    }

    /// <summary>
    /// シナリオファイルを読み込み
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string loadSenarioScript(string fileName)
    {
        // Returns the whole text of a saved scenario file, or an empty string when it does not
        // exist.
        string filePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;
        
        FileInfo file;

        if (File.Exists(filePath))
        {
            Debug.Log("found " + filePath);
            file = new FileInfo(filePath);
        }
        else
        {
            Debug.Log("file not found " + SAVE_BASE_PATH() + filePath);
            return string.Empty;
        }

        // StreamReader decodes as UTF-8 by default and honours a byte-order mark if present.
        StreamReader sr = new StreamReader(file.OpenRead());
        string strBuf = string.Empty;

        // Peek is -1 on an empty file, so strBuf stays empty; otherwise ReadToEnd consumes
        // everything in the first pass and the loop ends.
        while(sr.Peek() != -1)
        {
            strBuf = sr.ReadToEnd();
        }
        sr.Close();

        return strBuf;
    }

    /// <summary>
    /// シナリオファイルが存在ヲ確認
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static bool foundSenarioScript(string fileName)
    {
        string filePath = SAVE_BASE_PATH() + SAVE_PATH + fileName;

        if (File.Exists(filePath))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the folder tree below SAVE_PATH but keeps SAVE_PATH itself.
    /// </summary>
    public static void DeleteDirectory()
    {
        string dicPath = SAVE_BASE_PATH();
        dicPath += SAVE_PATH;

        //embレベルでの処理で削除
        DeleteDirectory(dicPath);
    }

    /// <summary>
    /// Recurses depth-first, so each folder's subfolders are emptied of folders before the folder
    /// itself is deleted by its parent's call.
    /// </summary>
    public static void DeleteDirectory(string filePath)
    {
        //ディレクトリの中のファイルリストを取得
        string[] files = Directory.GetDirectories(filePath);
        for (int i = 0; files.Length > i; i++)
        {
            //次の階層のディレクトリリストを取得
            string nextPath = files[i];
            //再帰
            DeleteDirectory(nextPath);
        }

        //ディレクトリの中のファイルリストを取得
        string[] filesPath = Directory.GetDirectories(filePath);
        // Directory.Delete without the recursive flag removes only empty folders and throws
        // IOException otherwise. Files must already be gone, for example through DeleteResource,
        // before this succeeds.
        for (int i = 0; filesPath.Length > i; i++)
        {
            //次の階層のディレクトリリストを取得
            string nextPath = filesPath[i];
            Debug.Log("nextPath_2:" + nextPath);
            //再帰
            Directory.Delete(nextPath);
        }
    }

    /// <summary>
    /// 保存した資源を削除　アセットのインストールがないと削除されません
    /// 
    /// インストール時にしているので基本使いません
    /// </summary>
    public static void DeleteResource()
    {
        // Deletes every saved file below SAVE_PATH while keeping the folder structure.
        string dicPath = SAVE_BASE_PATH();
        dicPath += SAVE_PATH;

        //embレベルでの処理で削除
        DeleteResource(dicPath);
    }

    /// <summary>
    /// Handles subfolders first, then the files directly in filePath, so every file at any depth is
    /// removed.
    /// </summary>
    public static void DeleteResource(string filePath)
    {
        //ディレクトリの中のファイルリストを取得
        string[] dirs = Directory.GetDirectories(filePath);
        for (int i = 0; dirs.Length > i; i++)
        {
            //次の階層のディレクトリリストを取得
            string nextPath = dirs[i];
            //再帰
            DeleteResource(nextPath);
        }

        //ディレクトリの中のファイルリストを取得
        string[] files = Directory.GetFiles(filePath);
        for (int i = 0; files.Length > i; i++)
        {
            //次の階層のファイルリストを取得
            string nextPath = files[i];
            File.Delete(nextPath);
        }
    }

    /// <summary>
    /// ファイル削除
    /// </summary>
    /// <param name="filePath"></param>
    public static void deleteResourceOnce(string filePath)
    {
        // Used after extraction in dlTask to drop the downloaded archive.
        File.Delete(filePath);
    }

    /// <summary>
    /// Builds the base URL and picks the save mode from the parts of the file name split on '.'.
    /// </summary>
    private static SaveType getSaveType(string[] param, out string baseUrl, int typeId, int ver)
    {
        // ConnectData.urlResource must not be null, since its Length is read; an empty value
        // selects DL_URL.
        if (0 < ConnectData.urlResource.Length)
        {
            baseUrl = ConnectData.urlResource + "/";
        }
        else
        {
            baseUrl = DL_URL + "/";
        }

        // With ver = 5 the URL becomes root + "/5/", and dlTask appends the relative fileName.
        baseUrl = baseUrl + ver.ToString() + "/";

        // The extension comparison is case-sensitive and needs at least one dot, so "icon.PNG" or
        // a name without a dot falls through to Bundle.
        if (2 <= param.Length && "png" == param[param.Length - 1])
        {
            //画像
            return SaveType.Png;
        }

        // Zip archives are fetched from the version folder directly, except for typeId 3, 6, 15
        // and 17, which add ASSET_DL_URL.
        if (2 <= param.Length && "zip" == param[param.Length - 1])
        {
            //音源
            if (typeId == 3 || typeId == 6 || typeId == 15 || typeId == 17)
            {
                //Androidアセット保管
                baseUrl = baseUrl + ASSET_DL_URL;
            }
            return SaveType.Zip;
        }

        // Any other extension is saved as raw bundle bytes from the ASSET_DL_URL subfolder.
        baseUrl = baseUrl + ASSET_DL_URL;
        return SaveType.Bundle;
    }

    /// <summary>
    /// キャラクターユニットのキャッシュ ※ 単純なキャッシュのみ、プレビュー使いません
    /// </summary>
    /// <param name="monoBehaviour"></param>
    /// <param name="id"></param>
    /// <param name="cosId"></param>
    /// <param name="colorId"></param>
    /// <param name="callBack"></param>
    public static void loadCharacterCache(MonoBehaviour monoBehaviour, int id, int cosId, int colorId, System.Action<GameObject> callBack)
    {
        // サイズ取得
        int size = MasterData.mstCharacter[id].Size;
        // cacheOnly true makes the coroutine store or keep the data and answer with callBack(null)
        // instead of building a GameObject.
        monoBehaviour.StartCoroutine(loadCharacterUnitBundle(id, cosId, size, colorId, false, callBack, true));
    }

    /// <summary>
    /// キャラクターのユニットを取得する
    /// </summary>
    /// <param name="monoBehaviour"></param>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public static void loadCharacterUnit(MonoBehaviour monoBehaviour, int id, int cosId, int colorId, System.Action<GameObject> callBack)
    {
        // サイズ取得
        int size = MasterData.mstCharacter[id].Size;
        // Normal units are cached only if they belong to the active deck; see
        // loadCharacterUnitBundle.
        monoBehaviour.StartCoroutine(loadCharacterUnitBundle(id, cosId, size, colorId, false, callBack, false));
    }

    /// <summary>
    /// スカウト結果のユニットを取得する
    /// </summary>
    /// <param name="monoBehaviour"></param>
    /// <param name="id"></param>
    /// <param name="cosId"></param>
    /// <param name="colorId"></param>
    /// <param name="callBack"></param>
    public static void loadSupporterUnit(MonoBehaviour monoBehaviour, int id, int cosId, int colorId, System.Action<GameObject> callBack)
    {
        // サイズ取得
        int size = MasterData.mstCharacter[id].Size;
        // Supporter units use their own cache, which is not trimmed against the deck.
        monoBehaviour.StartCoroutine(loadCharacterUnitBundle(id, cosId, size, colorId, true, callBack, false));
    }

    /// <summary>
    /// キャラクター画像読込
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static IEnumerator loadCharacterUnitBundle(
        int id , int cosId, int size, int colorId, bool isSupporter, System.Action<GameObject> callBack,
        bool cacheOnly = false
        )
    {
        // Fresh holder objects are created on each call and are filled only when the bundles are
        // loaded from disk.
        AtlasAsset charaAtlasData = ScriptableObject.CreateInstance<AtlasAsset>();
        AtlasAsset effectAtlasData = ScriptableObject.CreateInstance<AtlasAsset>();
        AtlasAsset costumeAtlasData = ScriptableObject.CreateInstance<AtlasAsset>();
        SkeletonDataAsset animeData = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        TextAsset cosAtlas = null;
        TextAsset charaAtlas = null;
        TextAsset efAtlas = null;

        Material mat = null;
        Material efmat = null;
        Material cosMat = null;

        //キャラデータ
        string filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("chara/chara_{0:00000}/chara_{0:00000}.unity3d", id);
        bool isLoad = false;

        /// 所属してるキャラかどうか
        /// 所属中のキャラのものは維持するが、それ以外は削除する
        /// 

        // アクティブなデッキの番号を取得する
        int activeDeckNo = UserData.trnUserBasic.activeDeckNo;
        Debug.Log("SpineData activeDeckNo:" + activeDeckNo);
        // デッキからキャラクターIDを取得する
        Debug.Log("SpineData characterIdList:" + UserData.trnUserDeck[activeDeckNo].characterIdList);
        // characterIdList is comma-separated user character ids. Empty entries are skipped below,
        // and any other non-numeric entry makes int.Parse throw.
        string[] deckIds = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
        List<string> saveIds = new List<string>();

        // Cache key of five-digit character id, five-digit costume id and one-digit color. id 12,
        // cosId 340 and colorId 2 give "00012003402".
        string saveId = string.Format("{0:00000}{1:00000}{2:0}", id, cosId, colorId);
        Debug.Log("[loadCharacterUnitBundle] ① saveId:" + saveId);

        // サポートキャラの場合
        if (isSupporter)
        {
            // キャッシュ済みならばロード済み
            if (ResourceData._loadedSupporterAnimeData.ContainsKey(saveId))
            {
                Debug.Log("SpineData ロード済 ID:" + id);

                // キャッシュのみの場合はなにも行わない
                if (cacheOnly)
                {
                    callBack(null);
                }
                else
                {
                    // スケルトンアニメーション生成
                    GameObject unitObject = new GameObject();
                    // Adding SkeletonAnimation to an inactive object defers its Awake until
                    // SetActive(true), by which time the data asset and the "wait" animation are
                    // set.
                    unitObject.SetActive(false);
                    SkeletonAnimation anime = unitObject.AddComponent<SkeletonAnimation>();
                    anime.skeletonDataAsset = ResourceData._loadedSupporterAnimeData[saveId];
                    anime.loop = true;
                    // These arrays are emptied on the shared cached data asset, so every object
                    // built from that asset sees the same change.
                    anime.skeletonDataAsset.fromAnimation = new string[0];
                    anime.skeletonDataAsset.toAnimation = new string[0];
                    anime.Reset();
                    anime.AnimationName = "wait";
                    unitObject.SetActive(true);

                    callBack(unitObject);
                }


                //  ロード判定をtrue
                isLoad = true;
            }
        }
        // 通常キャラクターの場合
        else
        {
            // 編成に登録されているキャラクターのＩＤを取得する
            for (int i = 0; i < deckIds.Length; i++)
            {
                // Skips empty slots such as the middle entry of "3,,7".
                if (deckIds[i] != string.Empty)
                {
                    int charaId = int.Parse(deckIds[i]);
                    int mstId = UserData.trnUserCharacter[charaId].mstId;
                    int costumeId = UserData.trnUserCharacter[charaId].equipCostumeId;
                    // デフォルトを設定
                    int mstCostumeId = 0;
                    int color = 0;

                    // 着ぐるみがあれば
                    if (costumeId != 0)
                    {
                        // An equipped costume supplies its master id and color; without one both
                        // stay 0, matching the saveId of a unit loaded with cosId 0 and colorId 0.
                        mstCostumeId = UserData.trnUserCostume[costumeId].mstId;
                        color = UserData.trnUserCostume[costumeId].color;
                    }
                    // Same key format as saveId, so the deck members can be compared directly with
                    // cache keys.
                    string savedId = string.Format("{0:00000}{1:00000}{2:0}", mstId, mstCostumeId, color);
                    Debug.Log("savedId:" + savedId);


                    saveIds.Add(savedId);
                }
            }

            // ロード済みの要素をリストで囲む
            List<string> keyList = new List<string>(ResourceData._loadedCharacterAnimeData.Keys);
            // The keys are copied to a list first so entries can be removed while iterating. Every
            // cached normal unit that is not in the active deck is destroyed and removed on each
            // non-supporter call.
            foreach (string key in keyList)
            {
                // 所属しているキャラクターの中に含まれていない要素は削除を行う
                if (!saveIds.Contains(key))
                {
                    animeDataDestroy(ResourceData._loadedCharacterAnimeData[key]);
                    ResourceData._loadedCharacterAnimeData.Remove(key);
                }
            }

            // キャッシュ済みならばロード済み
            if (ResourceData._loadedCharacterAnimeData.ContainsKey(saveId))
            {
                Debug.Log("SpineData ロード済 ID:" + id);

                // キャッシュのみの場合はなにも行わない
                if (cacheOnly)
                {
                    callBack(null);
                }
                else
                {
                    // スケルトンアニメーション生成
                    GameObject unitObject = new GameObject();
                    unitObject.SetActive(false);
                    SkeletonAnimation anime = unitObject.AddComponent<SkeletonAnimation>();
                    anime.skeletonDataAsset = ResourceData._loadedCharacterAnimeData[saveId];
                    anime.loop = true;
                    anime.skeletonDataAsset.fromAnimation = new string[0];
                    anime.skeletonDataAsset.toAnimation = new string[0];
                    anime.Reset();
                    anime.AnimationName = "wait";
                    unitObject.SetActive(true);

                    callBack(unitObject);
                }


                //  ロード判定をtrue
                isLoad = true;
            }
        }

        //  キャッシュされていない場合にロードを行う
        if (!isLoad)
        {
            // The character bundle is always loaded on a miss; the costume bundle below is opened
            // only when cosId is not 0.
            using (WWW www = new WWW(filePath))
            {
                while (!www.isDone)
                {
                    yield return null;
                }

                if (www.error == null)
                {
                    Debug.Log("SpineData 新規ロード ID:" + id);
                    AssetBundle bundle = www.assetBundle;
                    
                    //temp　キャラデータ
                    mat = bundle.Load(string.Format("chara_mtn_{0:00000}.png", id)) as Material;
                    efmat = bundle.Load(string.Format("chara_mtn_{0:00000}_ef.png", id)) as Material;

                    charaAtlas = bundle.Load(string.Format("chara_mtn_{0:00000}.atlas", id)) as TextAsset;
                    efAtlas = bundle.Load(string.Format("chara_mtn_{0:00000}_ef.atlas", id)) as TextAsset;
                    //コスチュームが着ていない場合
                    if (cosId == 0)
                    {
                       // With no costume equipped, the default costume atlas and material come
                       // from the character bundle, using the character id, the size from master
                       // data and color 0.
                       cosAtlas = bundle.Load(string.Format("cstm_{0:00000}_{1}_0.atlas", id, size)) as TextAsset;
                       cosMat = bundle.Load(string.Format("cstm_{0:00000}_{1}_0.png", id, size)) as Material;
                    }
                    animeData.skeletonJSON = bundle.Load(string.Format("chara_mtn_{0:00000}.json", id)) as TextAsset;
                    if (animeData.skeletonJSON != null)
                    {
                        Debug.Log("animeData.skeletonJSON正常:" + animeData.skeletonJSON);
                    }
                    // Unload(false) keeps the loaded materials and text assets alive after the
                    // bundle is dropped.
                    bundle.Unload(false);
                }
            }
            
            //コスチュームを着ている場合
            if (cosId != 0 && null != mat)
            {
                // The costume bundle is keyed by cosId alone, while the asset names inside it
                // combine cosId, size and colorId. cosId 340, size 2 and colorId 1 give
                // "cstm_00340_2_1.atlas".
                string filePathCos = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("cstm/cstm_{0:00000}.unity3d", cosId);

                using (WWW www = new WWW(filePathCos))
                {
                    while (!www.isDone)
                    {
                        yield return null;
                    }

                    if (www.error == null)
                    {
                        AssetBundle bundle = www.assetBundle;

                        //コスチュームデータ
                        cosAtlas = bundle.Load(string.Format("cstm_{0:00000}_{1}_{2}.atlas", cosId, size, colorId))
                            as TextAsset;
                        cosMat = bundle.Load(string.Format("cstm_{0:00000}_{1}_{2}.png", cosId, size, colorId))
                            as Material;

                        bundle.Unload(false);
                    }
                }
            }

            // コスチューム情報がロードされていれば
            if (null != cosMat)
            {
                // Success requires the costume material; without it the whole unit fails with
                // callBack(null) even if the character parts loaded.
                charaAtlasData.atlasFile = charaAtlas;
                charaAtlasData.materials = new Material[1];
                charaAtlasData.materials[0] = mat;

                effectAtlasData.atlasFile = efAtlas;
                effectAtlasData.materials = new Material[1];
                effectAtlasData.materials[0] = efmat;

                costumeAtlasData.atlasFile = cosAtlas;
                costumeAtlasData.materials = new Material[1];
                costumeAtlasData.materials[0] = cosMat;

                // The atlas order is fixed: 0 is the character, 1 the effect and 2 the costume.
                animeData.atlasAssets = new AtlasAsset[3];
                animeData.atlasAssets[0] = charaAtlasData;
                animeData.atlasAssets[1] = effectAtlasData;
                animeData.atlasAssets[2] = costumeAtlasData;

                // サポートキャラかどうか
                if (isSupporter)
                {
                    // Supporters are always cached, while normal units are cached only if their
                    // key matches a deck member. A non-deck unit is built but its data is not
                    // kept.
                    ResourceData._loadedSupporterAnimeData[saveId] = animeData;
                }
                else if (saveIds.Contains(saveId))
                {
                    Debug.Log("SpineData パーティ所属中キャラ:" + id);
                    ResourceData._loadedCharacterAnimeData[saveId] = animeData;
                }

                // キャッシュのみ
                if (cacheOnly)
                {
                    callBack(null);
                }
                else
                {
                    // スケルトンアニメーション生成
                    GameObject unitObject = new GameObject();
                    unitObject.SetActive(false);
                    SkeletonAnimation anime = unitObject.AddComponent<SkeletonAnimation>();
                    anime.skeletonDataAsset = animeData;
                    anime.loop = true;
                    anime.skeletonDataAsset.fromAnimation = new string[0];
                    anime.skeletonDataAsset.toAnimation = new string[0];
                    anime.Reset();
                    anime.AnimationName = "wait";
                    unitObject.SetActive(true);

                    callBack(unitObject);
                }
            }
            else
            {
                // Also reached after a failed character bundle load, because mat then stays null
                // and the costume material is never loaded.
                callBack(null);
            }
        }

        yield return null;
    }

    /// <summary>
    /// スパインオブジェクトを読み込む
    /// </summary>
    /// <param name="monoBehaviour"></param>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public static void loadSpine(MonoBehaviour monoBehaviour, FileTypeSpine type, int id, System.Action<GameObject> callBack)
    {
        // callBack receives the built GameObject, or null if the bundle cannot be read.
        monoBehaviour.StartCoroutine(loadSpineBundle(type, id, callBack));
    }

    private static IEnumerator loadSpineBundle(FileTypeSpine type, int id, System.Action<GameObject> callBack)
    {
        //スケルトンオブジェクト生成
        GameObject unitObject = new GameObject();
        // The GameObject is created up front and destroyed again on the failure path.
        AtlasAsset atlasData = new AtlasAsset();
        SkeletonDataAsset animeData = new SkeletonDataAsset();

        //atlasファイルの生成
        TextAsset atlas = null;
        List<Material> materialArray = new List<Material>();

        string filePath = string.Empty;
        string matFilePath = string.Empty;
        string atlasFilePath = string.Empty;
        string jsonFilePath = string.Empty;
        
        switch (type)
        {
            case FileTypeSpine.ENEMY:
                // Enemy ids from 1000000 to 1999999 share a pack: the hundred-thousands digit is
                // dropped. id 1203456 gives 1000000 + 3456 = 1003456, so the bundle and JSON use
                // 1003456 while the texture and atlas keep 1203456.
                int packId = id;
                //自然以外の場合
                if (packId / 1000000 == 1)
                {
                    packId = packId / 1000000 * 1000000 + packId % 100000;
                }
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("enemy/enemy_mtn_{0:0000000}/enemy_mtn_{0:0000000}.unity3d", packId);
                matFilePath = string.Format("enemy_mtn_{0:0000000}.png", id);
                atlasFilePath = string.Format("enemy_mtn_{0:0000000}.atlas", id);
                jsonFilePath = string.Format("enemy_mtn_{0:0000000}.json", packId);
                break;
            case FileTypeSpine.BUS:
                Debug.Log("FileTypeSpine.BUS");
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("bus/bus_00001.unity3d");
                // Only ids 1 and 2 set asset names; any other id leaves them empty, and the loads
                // below return null.
                switch(id)
                {
                    case 1:
                        matFilePath = "bus_up.png";
                        atlasFilePath = "bus_up.atlas";
                        jsonFilePath = "bus_up_front.json";
                        break;
                    case 2:
                        matFilePath = "bus_up.png";
                        atlasFilePath = "bus_up.atlas";
                        jsonFilePath = "telop.json";
                        break;
                }
                break;
            case FileTypeSpine.ENEMY_SKILL:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/enemy_{0:0000000}_skill.unity3d", id);
                matFilePath = string.Format("enemy_skill_{0:0000000}.png", id);
                atlasFilePath = string.Format("enemy_skill_{0:0000000}.atlas", id);
                jsonFilePath = string.Format("enemy_skill_{0:0000000}.json", id);
                break;
            case FileTypeSpine.BATTLE_WIN:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/battle_win.unity3d");
                // The format strings have no placeholder, so id is ignored. BATTLE_WIN sets no
                // material name, because its materials are collected with LoadAll below.
                atlasFilePath = string.Format("battle_win.atlas", id);
                jsonFilePath = string.Format("battle_win.json", id);
                break;
            case FileTypeSpine.LIMIT_BREAK:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("limitbreak/limitbreak.unity3d");
                // id 1 to 6 selects the skeleton JSON; every id shares the same texture and atlas.
                switch (id)
                {
                    case 1:
                        jsonFilePath = string.Format("break2.json");
                        break;
                    case 2:
                        jsonFilePath = string.Format("break.json");
                        break;
                    case 3:
                        jsonFilePath = string.Format("light_front2.json");
                        break;
                    case 4:
                        jsonFilePath = string.Format("light_front.json");
                        break;
                    case 5:
                        jsonFilePath = string.Format("light_bg2.json");
                        break;
                    case 6:
                        jsonFilePath = string.Format("light_bg.json");
                        break;
                }
                matFilePath = string.Format("chara_break.png");
                atlasFilePath = string.Format("chara_break.atlas");
                break;
            case FileTypeSpine.RAID_IN_EFFECT:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("raid/alert_effect.unity3d");
                atlasFilePath = string.Format("siren.atlas");
                jsonFilePath = string.Format("siren.json");
                matFilePath = string.Format("siren.png");
                break;
            case FileTypeSpine.RAID_IN_EFFECT_RARE:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("raid/alert_effect_rare.unity3d");
                atlasFilePath = string.Format("siren_rare.atlas");
                jsonFilePath = string.Format("siren_rare.json");
                matFilePath = string.Format("siren_rare.png");
                break;
            case FileTypeSpine.DROP_BOX:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/drop_box_3ver.unity3d");
                atlasFilePath = string.Format("drop_box_3ver.atlas");
                jsonFilePath = string.Format("drop_box_3ver.json");
                matFilePath = string.Format("drop_box_3ver.png");
                break;
            case FileTypeSpine.FIELD_CHARA_EFFECT:
                string[] fileList = new string[]{ "good_field", "very_good_field", "bad_field", "very_bad_field", "night"};
                // id indexes the five entries 0 to 4; any other id throws IndexOutOfRangeException
                // before anything loads.
                string fileName = fileList[id];

                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/battle_main/" + fileName + ".unity3d");
                atlasFilePath = string.Format(fileName + ".atlas");
                jsonFilePath = string.Format(fileName + ".json");
                matFilePath = string.Format(fileName + ".png");
                break;
            case FileTypeSpine.CHARM_OK_EFFECT:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/battle_main/charmOK.unity3d");
                atlasFilePath = string.Format("charmOK.atlas");
                jsonFilePath = string.Format("charmOK.json");
                matFilePath = string.Format("charmOK.png");
                break;
            case FileTypeSpine.CHARM_NG_EFFECT:
                filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + string.Format("battle/battle_main/charmNG.unity3d");
                atlasFilePath = string.Format("charmNG.atlas");
                jsonFilePath = string.Format("charmNG.json");
                matFilePath = string.Format("charmNG.png");
                break;
        }

        // The cache key is the type name plus id, for example "ENEMY-1203456".
        bool isLoad = false;

        //保持キーの生成
        string fileKey = type.ToString() + "-" + id.ToString();

        //バトル、グローバル敵以外でキャッシュされていたらロードしない
        if (type == FileTypeSpine.ENEMY && ResourceData._loadedOtherAnimeData.ContainsKey(fileKey))
        {
            //スケルトンアニメーション生成
            unitObject.SetActive(false);
            // Only ENEMY reads the cache. The reused data asset is shared, and no animation name
            // is set here or in the fresh path.
            SkeletonAnimation anime = unitObject.AddComponent<SkeletonAnimation>();
            anime.skeletonDataAsset = ResourceData._loadedOtherAnimeData[fileKey];
            anime.loop = true;
            anime.skeletonDataAsset.fromAnimation = new string[0];
            anime.skeletonDataAsset.toAnimation = new string[0];
            anime.Reset();
            unitObject.SetActive(true);
            callBack(unitObject);
            isLoad = true;
        }

        if (!isLoad)
        {
            using (WWW www = new WWW(filePath))
            {
                Debug.Log("ファイルパス = " + filePath);
                while (!www.isDone)
                {
                    yield return null;
                }
                if (www.error == null)
                {
                    Debug.Log("www.error == null");
                    AssetBundle bundle = www.assetBundle;
                    //勝利演出のみ2枚テクスチャがあるためループする
                    if (type == FileTypeSpine.BATTLE_WIN || type == FileTypeSpine.ENEMY)
                    {
                        // BATTLE_WIN and ENEMY take every Material in the bundle, so an atlas
                        // spanning several textures gets all its pages.
                        UnityEngine.Object[] ob = bundle.LoadAll();
                        for (int i = 0; i < ob.Length; i++)
                        {
                            if (ob[i].GetType() == typeof(Material))
                            {
                                materialArray.Add(ob[i] as Material);
                            }
                        }
                        atlas = bundle.Load(atlasFilePath) as TextAsset;
                        animeData.skeletonJSON = bundle.Load(jsonFilePath) as TextAsset;
                    }
                    else
                    {
                        Debug.Log("その他");
                        // Other types load exactly one material by name.
                        materialArray.Add(bundle.Load(matFilePath) as Material);
                        atlas = bundle.Load(atlasFilePath) as TextAsset;
                        animeData.skeletonJSON = bundle.Load(jsonFilePath) as TextAsset;
                    }
                    bundle.Unload(false);
                }
                else
                {
                    Debug.Log("callback NULL");
                    // Failure gives callBack(null) and destroys the unused GameObject before
                    // ending the coroutine.
                    callBack(null);
                    UnityEngine.Object.Destroy(unitObject);
                    yield break;
                }
            }

            atlasData.atlasFile = atlas;
            // The materials are copied in bundle order into the single atlas asset.
            atlasData.materials = new Material[materialArray.Count];

            for (int i = 0; i < materialArray.Count; i++)
            {
                atlasData.materials[i] = materialArray[i];
            }

            animeData.atlasAssets = new AtlasAsset[1];
            animeData.atlasAssets[0] = atlasData;

            //スケルトンアニメーション生成
            unitObject.SetActive(false);
            SkeletonAnimation anime = unitObject.AddComponent<SkeletonAnimation>();
            anime.skeletonDataAsset = animeData;
            anime.loop = true;
            anime.skeletonDataAsset.fromAnimation = new string[0];
            anime.skeletonDataAsset.toAnimation = new string[0];
            anime.Reset();
            unitObject.SetActive(true);
            // Every type writes its data to the cache, replacing any earlier entry, though only
            // ENEMY ever reads it back; spineObjectRelease checks this cache to decide whether to
            // keep the data.
            ResourceData._loadedOtherAnimeData[fileKey] = animeData;
            callBack(unitObject);
        }

        yield return null;
    }

    /// <summary>
    /// テクスチャを全て破棄
    /// </summary>
    public static void textureAllRelease(string sceneName)
    {
        // Destroys every cached texture of the named scene and removes the scene entry, after
        // which loaders in that scene load from disk again.
        Debug.Log("textureAllRelease scenename:" + sceneName);
        if (ResourceData.loadedTextureData == null)
        {
            Debug.Log("loadedTextureData is null!!");
            return;
        }

        if (ResourceData.loadedTextureData.ContainsKey(sceneName))
        {
            foreach (KeyValuePair<string, Texture2D> loadedTextureName in ResourceData.loadedTextureData[sceneName])
            {
                // The texture is destroyed while the dictionary is only read, then Clear runs
                // after the loop, so the enumeration is not disturbed.
                Texture2D.Destroy(ResourceData.loadedTextureData[sceneName][loadedTextureName.Key]);
            }
            ResourceData.loadedTextureData[sceneName].Clear();
            ResourceData.loadedTextureData.Remove(sceneName);
        }
    }

    /// <summary>
    /// テクスチャを破棄
    /// </summary>
    public static void textureOneRelease(string sceneName, Sprite sprite)
    {
        if (ResourceData.loadedTextureData == null)
        {
            return;
        }

        //シーン名が追加されていた場合
        if (ResourceData.loadedTextureData.ContainsKey(sceneName))
        {
            //ファイル名が追加されていたら
            foreach (KeyValuePair<string, Texture2D> loadedTextureName in ResourceData.loadedTextureData[sceneName])
            {
                // Matches by texture reference, so sprite must be non-null whenever the scene has
                // an entry; sprites cut from one cached texture all match the same entry.
                if(sprite.texture == loadedTextureName.Value)
                {
                    Texture2D.Destroy(loadedTextureName.Value);
                    ResourceData.loadedTextureData[sceneName].Remove(loadedTextureName.Key);
                    // Returning right after Remove avoids continuing an enumeration over a changed
                    // dictionary, which would throw InvalidOperationException.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// スパインオブジェクトの破棄
    /// </summary>
    /// <param name="obj"></param>
    public static void spineObjectRelease(GameObject obj)
    {
        // Destroys a Spine object built by the loaders. Data still held in the character or other
        // caches is left intact; otherwise its materials, textures, mesh, JSON, atlases and data
        // asset are destroyed too.
        Debug.Log("--- spine release ---");
        Debug.Log("--- delete object is " + obj.name + " ---");
        SkeletonAnimation anime = obj.GetComponent<SkeletonAnimation>();
        //ロード済み放置から削除されたものだったら削除する
        if (ResourceData._loadedCharacterAnimeData.ContainsValue(anime.skeletonDataAsset)
            || ResourceData._loadedOtherAnimeData.ContainsValue(anime.skeletonDataAsset))
        {
            // Detaching the shared data asset before destroying the object keeps the cached
            // materials and JSON usable by other objects built from it.
            anime.skeletonDataAsset = null;
            UnityEngine.Object.Destroy(obj);
        }
        else
        {
            //---------------------------
            // scelton情報を取得し、そこからマテリアルを参照できるように格納
            //--------------------------
            SkeletonDataAsset skeltonData = anime.skeletonDataAsset;
            // Collects every material of every atlas so their textures and the materials
            // themselves can be destroyed.
            List<Material> materialArray = new List<Material>();
            for (int i = 0; i < skeltonData.atlasAssets.Length; i++)
            {
                for (int j = 0; j < skeltonData.atlasAssets[i].materials.Length; j++)
                {
                    materialArray.Add(skeltonData.atlasAssets[i].materials[j]);
                }
            }

            //---------------------------
            //atlasAssetsオブジェクトの中にあるマテリアルリストを破棄
            //--------------------------
            for (int i = 0; i < materialArray.Count; i++)
            {
                if (materialArray[i].mainTexture != null)
                {
                    UnityEngine.Object.Destroy(materialArray[i].mainTexture);
                    materialArray[i].mainTexture = null;
                }
                if (materialArray[i] != null)
                {
                    UnityEngine.Object.Destroy(materialArray[i]);
                    materialArray[i] = null;
                }
            }

            //---------------------------
            // meshRendererの破棄
            //--------------------------
            UnityEngine.MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
            // Reading materials gives this renderer its own material instances; their textures and
            // the instances are destroyed here.
            Material[] meshRendererMaterials = meshRenderer.materials;
            for (int i = 0; i < meshRendererMaterials.Length; i++)
            {
                if (meshRendererMaterials[i].mainTexture != null)
                {
                    UnityEngine.Object.Destroy(meshRendererMaterials[i].mainTexture);
                    meshRendererMaterials[i].mainTexture = null;
                }
                if (meshRendererMaterials[i] != null)
                {
                    UnityEngine.Object.Destroy(meshRendererMaterials[i]);
                    meshRendererMaterials[i] = null;
                }
            }

            Material[] sharedMaterials = obj.renderer.materials;
            for (int i = 0; i < sharedMaterials.Length; i++)
            {
                if (sharedMaterials[i] != null)
                {
                    UnityEngine.Object.Destroy(sharedMaterials[i]);
                    sharedMaterials[i] = null;
                }
            }

            //---------------------------
            // meshFilterオブジェクトの破棄
            //--------------------------
            UnityEngine.MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
            // Only the mesh instance of this object's MeshFilter is destroyed.
            if (meshFilter != null)
            {
                UnityEngine.Object.Destroy(meshFilter.mesh);
                meshFilter.mesh = null;
            }

            //---------------------------
            //skeltonDataのJSONを破棄
            //--------------------------
            TextAsset skeltonJSON = skeltonData.skeletonJSON;
            if (skeltonJSON != null)
            {
                UnityEngine.Object.Destroy(skeltonJSON);
                skeltonJSON = null;
            }

            //---------------------------
            // atlasAssetsオブジェクトの中にあるatlasFileをリストに格納
            //--------------------------
            List<TextAsset> atlasArray = new List<TextAsset>();
            // The atlas text assets are destroyed only on this path; animeDataDestroy leaves them
            // in place.
            for (int i = 0; i < skeltonData.atlasAssets.Length; i++)
            {
                atlasArray.Add(skeltonData.atlasAssets[i].atlasFile);
            }

            if (atlasArray != null)
            {
                for (int i = 0; i < atlasArray.Count; i++)
                {
                    UnityEngine.Object.Destroy(atlasArray[i]);
                    atlasArray[i] = null;
                }
            }

            //---------------------------
            // skeltonオブジェクトの破棄
            //--------------------------
            if (skeltonData != null)
            {
                // The data asset is destroyed last, after everything reached through it has been
                // collected.
                UnityEngine.Object.Destroy(skeltonData);
                skeltonData = null;
            }

            // オブジェクトを破棄
            UnityEngine.Object.Destroy(obj);
        }
    }

    /// <summary>
    /// キャラアニメデータを破棄
    /// </summary>
    public static void characterAnimeDataRelease()
    {
        // Destroys the materials, textures and JSON of every cached normal unit, then empties the
        // cache so later loads read from disk.
        foreach (KeyValuePair<string, SkeletonDataAsset> skeltonData in ResourceData._loadedCharacterAnimeData)
        {
            animeDataDestroy(skeltonData.Value);
        }

        ResourceData._loadedCharacterAnimeData.Clear();

    }

    /// <summary>
    /// サポーターのアニメデータを破棄
    /// </summary>
    public static void supporterAnimeDataRelease()
    {
        // Same clean-up for supporter units.
        foreach (KeyValuePair<string, SkeletonDataAsset> skeltonData in ResourceData._loadedSupporterAnimeData)
        {
            animeDataDestroy(skeltonData.Value);
        }

        ResourceData._loadedSupporterAnimeData.Clear();

    }

    /// <summary>
    /// その他のアニメデータを破棄
    /// </summary>
    public static void otherAnimeDataRelease()
    {
        // Same clean-up for the Spine data cached by loadSpineBundle.
        foreach(KeyValuePair<string, SkeletonDataAsset> skeltonData in ResourceData._loadedOtherAnimeData)
        {
            animeDataDestroy(skeltonData.Value);
        }
        
        ResourceData._loadedOtherAnimeData.Clear();
    }

    /// <summary>
    /// アニメデータを破棄
    /// </summary>
    /// <param name="skeltonData"></param>
    public static void animeDataDestroy(SkeletonDataAsset skeltonData)
    { 
        //---------------------------
        // atlasAssetsオブジェクトの中にあるマテリアルリストを破棄
        //--------------------------
        List<Material> materialArray = new List<Material>();
        // Gathers the materials of all atlases, up to three per unit from loadCharacterUnitBundle.
        for(int i = 0; i < skeltonData.atlasAssets.Length; i++)
        {
            for(int j = 0; j < skeltonData.atlasAssets[i].materials.Length; j++)
            {
                materialArray.Add(skeltonData.atlasAssets[i].materials[j]);
            }
        }
        
        for (int i = 0; i < materialArray.Count; i++)
        {
            // Entries can be null, for example when a bundle had no effect material and efmat
            // stayed null, so those are skipped.
            if (materialArray[i] == null)
            {
                continue;
            }
            if (materialArray[i].mainTexture != null)
            {
                UnityEngine.Object.Destroy(materialArray[i].mainTexture);
                materialArray[i].mainTexture = null;
            }
            if (materialArray[i] != null)
            {
                UnityEngine.Object.Destroy(materialArray[i]);
                materialArray[i] = null;
            }
        }
        
        //---------------------------
        // skeltonDataのjsonを破棄
        //--------------------------
        TextAsset skeltonJSON = skeltonData.skeletonJSON;
        // Only the JSON text asset is destroyed here; the atlas text assets and the
        // SkeletonDataAsset object stay in place.
        if (skeltonJSON != null)
        {
            UnityEngine.Object.Destroy(skeltonJSON);
            skeltonJSON = null;
        }
    }

    /// <summary>
    /// 各地で読み込んでいるリソースをチェック
    /// </summary>
    public static void dlResourceCheck()
    {
        // The 24 top-level folders the loaders read from, matched case-sensitively on
        // case-sensitive file systems, which is why "Tutorial" keeps its capital letter as in the
        // tutorial path.
        string[] BaseFolderName = new string[]{
        "adv",
        "battle",
        "bgm",
        "bus",
        "chara",
        "chara_item",
        "common",
        "cstm",
        "enemy",
        "group",
        "guide_voice",
        "home",
        "item",
        "limitbreak",
        "map",
        "mission",
        "notice",
        "party",
        "raid",
        "scout",
        "shop",
        "specific",
        "status",
        "Tutorial"};

        // Stops at the first missing folder, so resetVersion is called at most once per check.
        for (int i = 0; i < BaseFolderName.Length; i++)
        {
            // 読み込みに使うフォルダーが存在しなければバージョンを0にする
            if (!Directory.Exists(SAVE_BASE_PATH() + SAVE_PATH + BaseFolderName[i]))
            {
                ResourceVersionManager.resetVersion();
                break;
            }
        }
    }
}
