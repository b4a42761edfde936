/*
 * Central audio player that owns one looping BGM source, a pool of ten sound-effect sources, a
 * pool of ten voice sources, and one dedicated source each for single SE and single voice
 * playback, all added to this game object by init. The first Awake to run initialises the instance
 * found by FindObjectOfType and keeps it across scene loads, and any later copy destroys itself.
 * The setters keep volumes between 1 and 100, or -1 for mute; the values are saved in PlayerPrefs
 * and divided by VOLME_MAX when applied. Pool-based play methods take the first idle source, and
 * _playBgmPath lets a BGM request for the track already recorded be skipped.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	// BGM
	public enum BGM {
		TITLE = 0
	};
	// フェード種別
	public enum FADE {
		In  = 0,
		Out = 1
	};
	// SE
	public enum SE {
		DONE                    = 1,
		CANCEL                  = 2,
		SLIDE                   = 3,
		CLOSE                   = 4,
		CHARACTER_LVUP          = 5,
		CHARACTER_LIMIT_BREAK   = 6,
		CHARACTER_EQUIP_CHANGE  = 8,
		BUS_START               = 9,
		BUY                     = 14,
		STUMP                   = 16,
		RADIO_ON                = 17,
		WAVE_START1             = 18,
		WAVE_START2             = 19,
		ATTACK_BLOW1            = 20,
		ATTACK_BLOW2            = 21,
		ATTACK_BLOW3            = 22,
		ATTACK_SLASH1           = 23,
		ATTACK_SLASH2           = 24,
		ATTACK_SLASH3           = 25,
		ATTACK_SLASH4           = 26,
		ATTACK_THROW1           = 27,
		ATTACK_THROW2           = 28,
		ATTACK_THROW3           = 29,
		ATTACK_THRUST1          = 30,
		ATTACK_THRUST2          = 31,
		ATTACK_THRUST3          = 32,
		ATTACK_TAIL1            = 33,
		ATTACK_TAIL2            = 34,
		SKILL_ROAR1             = 35,
		SKILL_ROAR2             = 36,
		ATTACK_SOUND_WAVE1	 	= 37,
		ATTACK_SOUND_WAVE2	 	= 38,
		ATTACK_SOUND_WAVE3	 	= 39,
		ATTACK_SOUND_WAVE4	 	= 40,
		ATTACK_RECOVERY			= 41,
		SKILL_RECOVERY1			= 42,
		SKILL_RECOVERY2			= 43,
		SKILL_POISON			= 44,
		SKILL_STATUS_UP			= 45,
		SKILL_STATUS_DOWN		= 46,
		SKILL_STACK1			= 47,
		SKILL_STACK2			= 48,
		BATTLE_PANEL_SLIDE		= 49,
		BATTLE_SKILL_MAX		= 50,
		BATTLE_SKILL			= 51,
		BOSS_SKILL_FLAME		= 56,
		BOSS_SKILL_BOMB			= 57,
		BOSS_SKILL_THUNDER		= 58,
		BOSS_SKILL_POISON		= 59,
		BOSS_SKILL_TORNADO		= 60,
		BOSS_SKILL_ICE			= 61,
		BOSS_SKILL_ROAR1		= 62,
		BOSS_SKILL_ROAR2		= 63,
		BOSS_KO1				= 64,
		BOSS_KO2				= 65,
		BOX_OPEN1				= 66,
		BOX_OPEN2				= 67,
		BATTLE_GOLD_GET			= 68,
		BATTLE_RANK_UP			= 69,
		BATTLE_KEMO_RANK_UP		= 70,
		BATTLE_RASH				= 71,
		BATTLE_DAMAGE1			= 72,
		BATTLE_DAMAGE2			= 73,
		BATTLE_DAMAGE3			= 74,
		BATTLE_LOSE				= 77,
		BATTLE_EXP_UP			= 78,
		BATTLE_USER_LVUP		= 79,
		MISSION_CLEAR			= 80,
		RAID_POP				= 82,
		RAID_CALL				= 83,
		SLIDE2					= 84,
		BATTLE_FRIEND			= 85,
		BUS_LVUP				= 86,
		BATTLE_SKILL_EFFECT		= 87
	};
	// 音声
	public enum VOICE {
		TEST = 0,
	}

	private const int   SOUND_ON   = 0;
	private const int   SOUND_OFF  = 1;

	/// <summary>
	/// Set by the first Awake; any later SoundManager whose Awake finds it already set destroys its
	/// own game object.
	/// </summary>
	protected static SoundManager m_instance;

	private int     _mute;
	public AudioClip _bgm;
	private AudioSource _bgmSource;
	private int     _playBgmId                   = -1;
	private int     _bgmVolme                    = 0;
	private float   _fadeOut                     = 0f;
	private string	_playBgmPath					 = null;

	public  AudioClip _se;
	/// <summary>
	/// Ten sources let up to ten effects overlap. A further play request while all ten are playing
	/// is not played.
	/// </summary>
	private AudioSource[] _seSource              = new AudioSource[10];
	private int     _seVolme                     = 0;
	/// <summary>
	/// The initial value is replaced in init by a component added to this object.
	/// </summary>
	private AudioSource _singleSeSource          = new AudioSource();

	public AudioClip _voice;
	private AudioSource[] _voiceSource           = new AudioSource[10];
	private int     _voiceVolume                 = 0;
	private AudioSource _singleVoiceSource       = new AudioSource();

	/// <summary>
	/// Stored by the setters in place of any requested volume of 0 or below.
	/// </summary>
	public static  int VOLME_MUTE                = -1;
	public static  int VOLME_MAX                 = 100;

	/// <summary>
	/// Extra factor applied only to BGM: the default 35 becomes 0.35 × 0.8 = 0.28.
	/// </summary>
	public static float VOLME_RATE_BGM             = 0.8f;


	private void  Awake() {
		// These defaults apply only when no value was saved yet: BGM 35, SE 50 and voice 100.
		_bgmVolme                                     = PlayerPrefs.GetInt ("bgmVolme", 35);
		_seVolme                                      = PlayerPrefs.GetInt ("seVolme", 50);
		_voiceVolume                                  = PlayerPrefs.GetInt ("voiceVolume", 100);

		if(m_instance == null) {
			Debug.Log("init!!");
			// Also marks the instance to survive scene loads, through init.
			m_instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
			m_instance.init();
		} else {
			Destroy(this.gameObject);
		}

		// Writing the values back makes sure the keys exist, which bgmReset relies on because it
		// reads without a default.
		PlayerPrefs.SetInt ("bgmVolme", _bgmVolme);
		PlayerPrefs.SetInt ("seVolme", _seVolme);
		PlayerPrefs.SetInt ("voiceVolume", _voiceVolume);
	} 

	/// <summary>
	/// Creates every AudioSource the class uses. It must run before any play, stop or volume
	/// method, since they all dereference these sources.
	/// </summary>
	private void init() {
		DontDestroyOnLoad(gameObject);
		
		// 音声関連をsoundManagerにゲームオブジェクトに追加
		// BGM用
		_bgmSource                              = this.gameObject.AddComponent<AudioSource>();
		_bgmSource.loop                         = true;
		// A pan level of 0 makes the source play as 2D, unaffected by its position relative to the
		// listener.
		_bgmSource.panLevel                     = 0;
		_bgmSource.volume                       = ((float)_bgmVolme / (float)VOLME_MAX) * VOLME_RATE_BGM;

		// SE用
		for(int cnt=0;cnt<_seSource.Length;cnt++){
			_seSource[cnt]                      = this.gameObject.AddComponent<AudioSource>();
			_seSource[cnt].panLevel             = 0;
			_seSource[cnt].volume               = (float)_seVolme / (float)VOLME_MAX;
		}
		
		// 音声用
		for(int cnt=0;cnt<_voiceSource.Length;cnt++){
			_voiceSource[cnt]                   = this.gameObject.AddComponent<AudioSource>();
			_voiceSource[cnt].panLevel          = 0;
			_voiceSource[cnt].volume            = (float)_voiceVolume / (float)VOLME_MAX;
		}
		
		// 音声用
		_singleVoiceSource                      = this.gameObject.AddComponent<AudioSource>();
		_singleVoiceSource.panLevel             = 0;
		_singleVoiceSource.volume               = (float)_voiceVolume / (float)VOLME_MAX;

		// SE単独用
		_singleSeSource                         = this.gameObject.AddComponent<AudioSource>();
		_singleSeSource.panLevel                = 0;
		_singleSeSource.volume                  = (float)_voiceVolume / (float)VOLME_MAX;

		// 再生中のIDを初期化
		_playBgmPath							= string.Empty;
		_playBgmId                              = -1;
	}

	/// <summary>
	/// BGMを再生開始します。
	/// </summary>
	/// <param name="path">path</param>
	public void playBGM(string path) {

		// A request for the path already recorded is ignored, so repeating the call does not
		// restart the track. stopBgm clears the record so the same path can start again.
		if (_playBgmPath != path){
			// 念のためにAduioClipを解放
			if(_bgmSource.clip){
				_bgmSource.clip = null;
			}

			// BGMの読み込み
			_bgm                                          = Resources.Load (path) as AudioClip;
			_bgmSource.Stop();
			_bgmSource.clip                               = _bgm;
			// 再生
			_bgmSource.Play();
			_playBgmPath = path;

			// BGMスピードを調整(初期 1.0)
			setBGMPitch(1.0f);
		}
	}

	/// <summary>
	/// BGMが再生中か
	/// </summary>
	public bool isPlayingBGM() {

		return _bgmSource.isPlaying;

	}

	// ResourceManager用
	public void playDLResourceBGM(string path,MonoBehaviour monoBehaviour, bool loop=true){

		// Only the last path segment is used, as both the bundle name and the asset name:
		// "Audio/BGM/title" requests bgm/title.unity3d with asset title. A trailing slash leaves
		// an empty last segment, and the call returns.
		string[] seprs=path.Split('/');
		if(seprs.Length==0 || string.Empty==seprs[seprs.Length-1])
			return;

		if (_playBgmPath != seprs[seprs.Length-1]){
			// Runs when the load finishes. A clip starts playing with the requested loop flag,
			// while a null clip stops BGM and clears the recorded name.
			System.Action<AudioClip> callback = (audio) => {
				if(null!=audio){
					playBGM(audio,loop);
				}else{
					stopBgm();
				}
			};
			ResourceManager.loadAudio (monoBehaviour, "bgm/"+ seprs[seprs.Length-1]+ ".unity3d",seprs[seprs.Length-1], callback);
			// Recorded before the load completes, so a second request for the same name while
			// loading is ignored.
			_playBgmPath = seprs[seprs.Length-1];
		}
	}
	
	/// <summary>
	///  ロード済みの音声データをBGMとして再生する
	/// </summary>
	public void playAudioBGM(AudioClip bgm, bool loop=true){

		// Skips the restart when a clip with the same name is already recorded as playing.
		if (_playBgmPath == bgm.name)
			return;

		_playBgmPath = bgm.name;
		playBGM (bgm, loop);
	}

	/// <summary>
	///  ロード済みの音声データをBGMとして再生する
	/// </summary>
	private void playBGM(AudioClip bgm, bool loop=true) {
		// 念のためにAduioClipを解放
		if(_bgmSource.clip){
			_bgmSource.clip									= null;
		}

		// BGMの読み込み
		_bgm                                                = bgm;
		// Stopping before swapping clips ends the old track at once. Looping comes from the caller
		// here, whereas playBGM(string) keeps the looping set in init.
		_bgmSource.Stop();
		_bgmSource.clip 	                                = _bgm;
		_bgmSource.loop                                     = loop;
		// 再生
		_bgmSource.Play();
	
		setBGMPitch(1.0f);
	}

	/// <summary>
	/// BGMを停止します。
	/// </summary>
	public void stopBgm() {

		// Clearing the recorded path lets a later playBGM or playDLResourceBGM start the same
		// track again.
		_playBgmId		= -1;
		_playBgmPath	= string.Empty;
		_bgmSource.Stop();
		_bgmSource.clip     = null;
	}

	/// <summary>
	/// BGM音量を設定
	/// </summary>
	/// <param name="bgmVolme">0 ~ 100</param>
	public void setBgmVolme(int bgmVolme) {
		// Zero or negative input becomes VOLME_MUTE, and larger values are capped. For example,
		// 150 is stored as 100, giving a source volume of 0.8, and 50 gives 0.5 × 0.8 = 0.4.
		if(0 >= bgmVolme) {
			_bgmVolme                              = VOLME_MUTE;
		} else {
			_bgmVolme							   = Mathf.Min(VOLME_MAX, bgmVolme);
		}
		// Saved immediately, so bgmReset and the next Awake see the new value.
		PlayerPrefs.SetInt("bgmVolme", _bgmVolme);
		_bgmSource.volume                          = ((float)_bgmVolme / (float)VOLME_MAX) * VOLME_RATE_BGM;
	}

	public int getBgmVolme() {
		return _bgmVolme;
	}

	/// <summary>
	/// BGMをフェードアウトします。
	/// </summary>
	public bool bgmFadeOut() {
		// Meant to be called once per frame until it returns true. _fadeOut accumulates elapsed
		// time, so each step grows: after one second of calls, each call removes 0.005 × 1 × 0.8 =
		// 0.004. The method returns true once the volume is no longer above 0.
		if(_bgmSource.volume > 0) {
			_fadeOut += Time.deltaTime;
			_bgmSource.volume -= 0.005f * _fadeOut * VOLME_RATE_BGM;
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// BGM設定を元に戻します。
	/// </summary>
	public void bgmReset() {
		// Restores the saved volume after a fade; the key exists because Awake writes it.
		_bgmVolme                                       = PlayerPrefs.GetInt("bgmVolme");
		_bgmSource.volume                               = ((float)_bgmVolme / (float)VOLME_MAX) * VOLME_RATE_BGM;
	}

	/// <summary>
	/// SEを再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playSE(string path) {
		_se                                             = Resources.Load (path) as AudioClip;
		for(int cnt=0;cnt<_seSource.Length;cnt++){
			// Takes the first source that is not playing. If all ten are busy, the effect is not
			// played.
			if(! _seSource[cnt].isPlaying){
				// 念のためにAduioClipを解放
				if(_seSource[cnt].clip){
					_seSource[cnt].clip = null;
				}
				_seSource[cnt].loop                     = false;
				_seSource[cnt].clip                     = _se;
				// 再生
				_seSource[cnt].Play();
				// 再生中に音量を変更する対応
				_seSource[cnt].volume                   = (float)_seVolme / (float)VOLME_MAX;
				return;
			}
		}
	}

	/// <summary>
	/// ResourceManagerで読み込んだSEを再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playDLResourceSE(string path, MonoBehaviour monoBehaviour) {
		if (_playBgmPath != path){
			string[] seprs=path.Split('/');
			if(seprs.Length==0 || string.Empty==seprs[seprs.Length-1])
				return;
			
			// Once the clip arrives it uses the same first-idle selection as playSE. A null clip
			// plays nothing.
			System.Action<AudioClip> callback = (audio) => {
				if(null!=audio){
					_se= audio;
					for(int cnt=0;cnt<_seSource.Length;cnt++){
						if(! _seSource[cnt].isPlaying){
							// 念のためにAduioClipを解放
							if(_seSource[cnt].clip){
								_seSource[cnt].clip = null;
							}
							_seSource[cnt].clip                     = _se;
							// 再生
							_seSource[cnt].Play();
							// 再生中に音量を変更する対応
							_seSource[cnt].volume                   = (float)_seVolme / (float)VOLME_MAX;
							return ;
						}
					}
				} 
			};
			// Loaded from the bgm/ bundle folder like playDLResourceBGM, with the last path
			// segment as both bundle and asset name.
			ResourceManager.loadAudio (monoBehaviour, "bgm/"+ seprs[seprs.Length-1]+ ".unity3d",seprs[seprs.Length-1], callback);
		}
	}

	/// <summary>
	/// SEを再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playSELoop(string path) {
		_se                                             = Resources.Load (path) as AudioClip;
		for(int cnt=0;cnt<_seSource.Length;cnt++){
			if(! _seSource[cnt].isPlaying){
				// 念のためにAduioClipを解放
				if(_seSource[cnt].clip){
					_seSource[cnt].clip = null;
				}
				// A looping source keeps playing until stopSE, so each call keeps one of the ten
				// pool slots busy.
				_seSource[cnt].loop                     = true;
				_seSource[cnt].clip                     = _se;
				// 再生
				_seSource[cnt].Play();
				// 再生中に音量を変更する対応
				_seSource[cnt].volume                   = (float)_seVolme / (float)VOLME_MAX;
				return ;
			}
		}
	}

	/// <summary>
	/// SE単独再生を開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playSePutLoop(string path) {
		_se                                             = Resources.Load (path) as AudioClip;
		// Uses the dedicated single SE source and replaces whatever it is playing, rather than
		// looking for an idle one.
		if(_se != null) {
			// 念のためにAduioClipを解放
			if(_singleSeSource.clip){
				_singleSeSource.clip                    = null;
			}
			_singleSeSource.loop                        = true;
			_singleSeSource.clip                        = _se;
			// 再生
			_singleSeSource.Play();
			// 再生中に音量を変更する対応
			_singleSeSource.volume                      = (float)_seVolme / (float)VOLME_MAX;
		} else {
			Debug.Log("AudioClip is null!!");
		}
	}

	/// <summary>
	/// 再生中の全てのSEを停止します。
	/// </summary>
	public void stopSE() {
		// Stops and clears all ten pooled SE sources and the single SE source, which ends loops
		// started by playSELoop and playSePutLoop.
		for(int cnt=0;cnt<_seSource.Length;cnt++){
			_seSource[cnt].Stop();
			_seSource[cnt].clip                         = null;
			_singleSeSource.Stop();
			_singleSeSource.clip                        = null;
		}
	}

	/// <summary>
	/// SE音量を設定
	/// </summary>
	/// <param name="seVolme">0 ~ 100</param>
	public void setSeVolme(int seVolme) {
		if(0 >= seVolme) {
			_seVolme                               = VOLME_MUTE;
		} else {
			_seVolme							   = Mathf.Min(VOLME_MAX, seVolme);
		}
		PlayerPrefs.SetInt("seVolme", _seVolme);
		// Only the pooled sources are updated here. The single SE source takes the new volume the
		// next time playSePutLoop starts it.
		for(int cnt=0;cnt<_seSource.Length;cnt++){
			_seSource[cnt].panLevel                               = 0;
			_seSource[cnt].volume                   = (float)_seVolme / (float)VOLME_MAX;
		}
	}

	public int getSeVolme() {
		return _seVolme;
	}

	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playVoice(string path) {
		_voice                                  = Resources.Load (path) as AudioClip;
		if(_voice != null) {
			// A clip that loads goes to the first idle source of the ten voice sources. If all are
			// busy, the voice is not played.
			for(int cnt=0;cnt<_voiceSource.Length;cnt++){
				if(! _voiceSource[cnt].isPlaying){
					// 念のためにAduioClipを解放
					if(_voiceSource[cnt].clip){
						_voiceSource[cnt].clip 			= null;
					}
					_voiceSource[cnt].clip              = _voice;
					// 再生
					_voiceSource[cnt].Play();
					// 再生中に音量を変更する対応
					_voiceSource[cnt].volume            = (float)_voiceVolume / (float)VOLME_MAX;
					return ;
				}
			}
		} else {
			Debug.Log("AudioClip is null!!");
		}
	}

	// シングル再生
	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playVoiceSingle(string path) {
		_voice                                      = Resources.Load (path) as AudioClip;
		if(_voice != null) {
			// Unlike playVoicePut, a request that arrives while the single source is still playing
			// is ignored rather than interrupting it.
			if(! _singleVoiceSource.isPlaying){
				// 念のためにAduioClipを解放
				if(_singleVoiceSource.clip){
					_singleVoiceSource.clip         = null;
				}
				_singleVoiceSource.clip             = _voice;
				// 再生
				_singleVoiceSource.Play();
				// 再生中に音量を変更する対応
				_singleVoiceSource.volume           = (float)_voiceVolume / (float)VOLME_MAX;
			}
		} else {
			Debug.Log("AudioClip is null!!");
		}
	}
	
	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="voice">AudioClip</param>
	public void playVoiceSingle(AudioClip voice) {
		// Same rule as the path overload: the call is ignored while the single voice source is
		// playing.
		if(! _singleVoiceSource.isPlaying){
			// 念のためにAduioClipを解放
			if(_singleVoiceSource.clip){
				_singleVoiceSource.clip         = null;
			}
			_singleVoiceSource.clip             = voice;
			// 再生
			_singleVoiceSource.Play();
			// 再生中に音量を変更する対応
			_singleVoiceSource.volume           = (float)_voiceVolume / (float)VOLME_MAX;
		}
	}
	
	/// <summary>
	/// 音声再生中かをチェックします。
	/// </summary>
	public bool playVoiceSingleIsPlay() {
		return _singleVoiceSource.isPlaying;
	}

	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="path">Path.</param>
	public void playVoicePut(string path) {
		_voice                                      = Resources.Load (path) as AudioClip;
		// The loaded clip replaces whatever the single voice source is playing; no idle check is
		// made.
		if(_voice != null) {
			// 念のためにAduioClipを解放
			if(_singleVoiceSource.clip){
				_singleVoiceSource.clip             = null;
			}
			_singleVoiceSource.clip                 = _voice;
			// 再生
			_singleVoiceSource.Play();
			// 再生中に音量を変更する対応
			_singleVoiceSource.volume               = (float)_voiceVolume / (float)VOLME_MAX;
		} else {
			Debug.Log("AudioClip is null!!");
		}
	}
	
	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="voice">AudioClip</param>
	public void playVoice(AudioClip voice) {
		// Takes the first idle pooled source. The voice is not played when all ten are busy.
		for(int cnt=0;cnt<_voiceSource.Length;cnt++){
			if(! _voiceSource[cnt].isPlaying){
				// 念のためにAduioClipを解放
				if(_voiceSource[cnt].clip){
					_voiceSource[cnt].clip 			= null;
				}
				_voiceSource[cnt].clip              = voice;
				// 再生
				_voiceSource[cnt].Play();
				// 再生中に音量を変更する対応
				_voiceSource[cnt].volume            = (float)_voiceVolume / (float)VOLME_MAX;
				return ;
			}
		}
	}
	
	/// <summary>
	/// 音声を再生開始します。
	/// </summary>
	/// <param name="voice">AudioClip</param>
	public void playVoicePut(AudioClip voice) {
		// 念のためにAduioClipを解放
		if(_singleVoiceSource.clip){
			_singleVoiceSource.clip             = null;
		}
		// Replaces the current single voice at once, even in the middle of playback.
		_voice                                  = voice;
		_singleVoiceSource.clip                 = _voice;
		// 再生
		_singleVoiceSource.Play();
		// 再生中に音量を変更する対応
		_singleVoiceSource.volume               = (float)_voiceVolume / (float)VOLME_MAX;
	}
	
	/// <summary>
	/// 音声再生を停止します。
	/// </summary>
	public void stopVoiceSingle() {
		// Stops only when a clip is assigned. The clip is then cleared so a later clip check sees
		// the source as empty.
		if(_singleVoiceSource.clip){
			_singleVoiceSource.Stop();
			_singleVoiceSource.clip         = null;
		}
	}

	/// <summary>
	/// 音声をフェードアウト
	/// </summary>
	public void fadeOut() {
		// Fades the single voice source out over 2 seconds. playVoicePut and playVoiceSingle set
		// the volume again after Play, so the next voice after a fade is audible.
		StartCoroutine (fadeAudio (2.0f, FADE.Out));
	}

	/// <summary>
	/// フェードイン・フェードアウトの実行関数
	/// </summary>
	/// <param name="timer">フェード時間（秒）の指定</param>
	/// <param name="fadeType">フェードインかフェードアウトの指定（FADEを参照）</param>
	private IEnumerator fadeAudio(float timer, FADE fadeType) {
		// Start and end come from the volume at the moment the fade begins: with 0.6 and FADE.Out,
		// the volume goes from 0.6 to 0.
		float currentVolume = _singleVoiceSource.volume;
		float start = fadeType == FADE.In ? 0.0f : currentVolume;
		float end = fadeType == FADE.In ? currentVolume : 0.0f;
		float i = 0.0f;
		// i runs from 0 to 1 over the given number of seconds. With a timer of 2, step is 0.5, and
		// a 1/60 s frame advances i by about 0.0083.
		float step = 1.0f / timer;

		while(i <= 1.0f) {
			i += step * Time.deltaTime;
			// Mathf.Lerp clamps i to 1, so the last pass lands exactly on end.
			_singleVoiceSource.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
	}

	/// <summary>
	/// 音声再生中
	/// </summary>
	public bool isPlaying() {
		// Same check as playVoiceSingleIsPlay; the pooled voice sources are not consulted.
		if(_singleVoiceSource.isPlaying){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 音声再生を停止します。
	/// </summary>
	public void stopVoice() {
		// Stops only the ten pooled voice sources; the single voice source is stopped by
		// stopVoiceSingle.
		for(int cnt=0;cnt<_voiceSource.Length;cnt++){
			_voiceSource[cnt].Stop();
			_voiceSource[cnt].clip                      = null;
		}
	}

	/// <summary>
	/// 音声音量を設定
	/// </summary>
	/// <param name="voiceVolume">0 ~ 100</param>
	public void setVoiceVolume(int voiceVolume) {
		// Same clamping as setBgmVolme but without the BGM factor: 80 gives 0.8 on every pooled
		// voice source and on the single voice source.
		if(0 >= voiceVolume) {
			_voiceVolume                            = VOLME_MUTE;
		} else {
			_voiceVolume							= Mathf.Min(VOLME_MAX, voiceVolume);
		}
		PlayerPrefs.SetInt("voiceVolume", _voiceVolume);
		for(int cnt=0;cnt<_voiceSource.Length;cnt++){
			_voiceSource[cnt].panLevel              = 0;
			_voiceSource[cnt].volume                = (float)_voiceVolume / (float)VOLME_MAX;
		}
		// シングル音声音量変更
		_singleVoiceSource.volume                   = (float)_voiceVolume / (float)VOLME_MAX;
	}

	public int getVoiceVolume() {
		return _voiceVolume;
	}

	private void releaseAudioClip(AudioClip clip) {
	}

	/// <summary>
	/// A pitch of 1.0 is normal speed, and both playBGM overloads reset it to 1.0 when a track
	/// starts.
	/// </summary>
	public void setBGMPitch(float pitch){
		_bgmSource.pitch = pitch;
	}
}
