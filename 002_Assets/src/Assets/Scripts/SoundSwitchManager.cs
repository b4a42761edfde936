/*
 * Static entry points that forward to the SoundManager component on the scene object named
 * SoundManager, building resource paths from short names or IDs on the way. The object is looked
 * up by name and cached. Because Unity reports a destroyed object as equal to null, a destroyed
 * cache entry is looked up again. When no such object exists, each call does nothing, returns
 * false or returns null.
 */
using System;
using UnityEngine;

public class SoundSwitchManager
{
		private static GameObject soundManager;
		private static Action<UnityEngine.AudioClip> jp;

		// BGMファイル名で再生
		// Androidでのstreamファイルはoggをロードできないので、共通して対応済みのUnityResourceManagerを使用
		public static void playBGM (string fileName, MonoBehaviour monoBehaviour, bool loop = true)
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if (soundManager) {
						soundManager.GetComponent<SoundManager>().playDLResourceBGM(fileName, monoBehaviour, loop);
				}

		}

		public static void playBGM (AudioClip audio, bool loop = true)
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if (soundManager) {
						soundManager.GetComponent<SoundManager>().playAudioBGM(audio, loop);
				}

		}

		//BGMが再生中か
		public static bool isPlayingBGM()
		{
				if (null == soundManager)
				{
						soundManager = GameObject.Find("SoundManager");
				}
				if (soundManager)
				{
						return soundManager.GetComponent<SoundManager>().isPlayingBGM ();
				}
				return false;
		}

		// SEファイル名で再生
		public static void playSE (SoundManager.SE seId)
		{
				playSE ((int)seId);
		}

		public static void playSE (int seId)
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if (soundManager) {
						// IDs are zero-padded to two digits: 5 loads Audio/SE/SE_05, while 100
						// loads Audio/SE/SE_100.
						soundManager.GetComponent<SoundManager>().playSE ("Audio/SE/SE_" + String.Format("{0:00}", seId));
				}
		
		}

		public static void playVoiceSingle (string fileName)
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				string folderPath = "Audio/VOICE/";
				if (soundManager) {
						soundManager.GetComponent<SoundManager>().playVoiceSingle (folderPath + fileName);
				}
		}
	
		public static void playVoicePut (string fileName)
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if(String.IsNullOrEmpty(fileName)){
					Debug.Log("file name が null です");
					return;
				}
				if (soundManager) {
						// キャラ音声と案内音声をファイル名から判定して再生
						System.Action<AudioClip> callback = (audio) => {
							soundManager.GetComponent<SoundManager>().playVoicePut(audio);
						};
						// Expects a name ending in one separator character and four digits. For
						// "1001_0003" the id is 1001 and the sequence is 3. Non-numeric parts make
						// int.Parse throw, as does a name shorter than five characters.
						int      charaId       = int.Parse(fileName.Substring(0, fileName.Length-5));
						int seq = int.Parse (fileName.Substring (fileName.Length - 4));
						// IDs below 7000 load character voices; 7000 and above load guide voices.
						if (7000 > charaId) {
								ResourceManager.loadVoice (soundManager.GetComponent<SoundManager> (), ResourceManager.FileTypeVoice.CHARA_VOICE, charaId, seq, callback);
						} else {
								ResourceManager.loadVoice (soundManager.GetComponent<SoundManager> (), ResourceManager.FileTypeVoice.GUIDE_VOICE, charaId, seq, callback);
						}
				}
		}

		public static void stopVoiceSingle ()
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if (soundManager) {
						soundManager.GetComponent<SoundManager>().stopVoiceSingle ();
				}
		}
	
		// SoundManagerの取得
		public static SoundManager getSoundManager ()
		{
				if (null == soundManager) {
						soundManager = GameObject.Find ("SoundManager");
				}
				if (soundManager) {
						return soundManager.GetComponent<SoundManager>();
				}
				return null;
		}
}
