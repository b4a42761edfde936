/*
 * Runs the resource download step. load walks the master pack list from _page, starts a download
 * for the first entry whose stored version is lower than its listed one, and stops there. Update
 * polls ResourceManager.loadPercent each frame, draws the pack count and a progress bar, and at
 * 100 records that entry's version, advances _page and calls load again. Negative values open a
 * retry dialog once. When load finds nothing left, it saves the highest version seen and then logs
 * in if a uuid is stored, or opens the registration scene if not.
 */
using UnityEngine;

public class UpdateControl : MonoBehaviour {
	
	
	WWWKit.WWWClient _connect;
	
	/// <summary>
	/// Index into mstPack of the pack being downloaded; load sets it to the pack count when none
	/// are left.
	/// </summary>
	int _page;
	int _maxVer;
	bool _isDialog;
	void Start() {
		_page = 0;
		_maxVer = ResourceVersionManager.getAllVersion();
		_isDialog = false;
		load();
	}
	
	void Update() {
		 UILabel upLabel =  GameObject.Find("UI Root/TransferWindow/Popup").transform.FindChild("dl_bg/UpLabel").GetComponent<UILabel>();
		 UI2DSprite progressSprite =  GameObject.Find("UI Root/TransferWindow/Popup").transform.FindChild("dl_bg/dl_gauge").GetComponent<UI2DSprite>();
		 // Past the last pack the bar is drawn full and nothing more is polled.
		 if (MasterData.mstResource.mstPack.Count <= _page) {
		 	upLabel.text = MasterData.mstResource.mstPack.Count.ToString() + "/" + MasterData.mstResource.mstPack.Count.ToString();
			progressSprite.width = 762;
			return;
		 }else {
		 	upLabel.text = _page.ToString() + "/" + MasterData.mstResource.mstPack.Count.ToString();
			// Finished packs count as 100 each plus the current percent. Example: 4 packs, _page 1
			// and 50 percent give 762 * 150 / 400 = 285.75, truncated to 285.
			progressSprite.width = (int)(762f * (_page * 100 + ResourceManager.loadPercent)/ (MasterData.mstResource.mstPack.Count * 100));
		}
		// The version is stored before load runs again, so load skips this entry as already
		// current.
		if (ResourceManager.loadPercent == 100) {
			string fileName = MasterData.mstResource.mstPack[_page].fileName;
			int type = MasterData.mstResource.mstPack[_page].type;
			int ver = MasterData.mstResource.mstPack[_page].ver;

			ResourceVersionManager.setVersion ((ResourceType)type, fileName, ver);
			_page++;
			
			load();
		}

		// _isDialog keeps a new dialog from opening every frame while the value stays negative;
		// the retry action clears it and restarts load from the current _page.
		if (ResourceManager.loadPercent == -1 && !_isDialog) {
			System.Action retryAction = () => {
				_isDialog = false;
				load();
			};
			CommonDialog.OpenFromText("ファイルのダウンロードに失敗しました","リトライ",retryAction);
			_isDialog = true;
			}
		if (ResourceManager.loadPercent == -2 && !_isDialog) {
			System.Action retryAction = () => {
				_isDialog = false;
				load();
			};
			CommonDialog.OpenFromText("ファイルの保存に失敗しました","リトライ",retryAction);
			_isDialog = true;
			}
		if (ResourceManager.loadPercent == -3 && !_isDialog) {
			System.Action retryAction = () => {
			_isDialog = false;
			load();
			};
			CommonDialog.OpenFromText("通信がタイムアウトしました。","リトライ",retryAction);
			_isDialog = true;
			}
	}
	
	void load() {
		// _maxVer takes the highest listed version among the entries checked. Across calls every
		// entry is checked before saveVersion runs.
		for (int i = _page; MasterData.mstResource.mstPack.Count > i; i++) {
			string fileName = MasterData.mstResource.mstPack[i].fileName;
			int type = MasterData.mstResource.mstPack[i].type;
			int ver = MasterData.mstResource.mstPack[i].ver;
			_maxVer = System.Math.Max(_maxVer, ver);

			if (ResourceVersionManager.getVersion((ResourceType)type, fileName) < ver) {
				// One download runs at a time, and _page points at it so Update can read its
				// progress and record its version.
				ResourceManager.resourceDlStart(this, fileName,type,ver, null);
				_page = i;
				return;
			}
		}
		_page = MasterData.mstResource.mstPack.Count;
		ResourceVersionManager.saveVersion(_maxVer);
		

		// An empty stored uuid sends the player to registration instead of login.
		string uuid = PlayerPrefs.GetString("uuid");
		if (0 < uuid.Length)
		{
			connectLogin();
		} else
		{
			SceneTransitionManager.LoadLevel("RegisterScene", true, true, true);
		}
	}
	
	void connectLogin() {
		Login login = gameObject.AddComponent<Login>();
		login.connectLogin();
    }
}
