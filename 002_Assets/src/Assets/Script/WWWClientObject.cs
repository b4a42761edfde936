#if UNITY_ANDROID
#define WITH_ANDROID
#endif

using System;
using System.Net;
using System.Threading;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using WWWKit;

/*
 * Http(user-agent)
 * WWWKit.WWWClient.RESPONSE_GZIP GZIP変換
 * WWWKit.WWWClient.CONECT_CODE 暗号化
 * GameSettings.DEBUG_LOG デバックログ出力
 * GameSettings.APP_VER アプリのバージョン
 * GameSettings.ValidateUniqId ユーザーID
 * GameSettings.Cookie クッキー
 * 
 * params varchar app_ver
 * params varchar resource_ver
 * params varchar data_rev
*/

public class WWWClientObject : MonoBehaviour
{
	private const int MAX_RETRY_COUNT = 5;

	private const string ERROR_TEMP_TEXT = "通信に失敗しました。\n通信環境の良いところで再度お試し下さい";

	#region フィールド

	private int _retryCount;
	private WWWKit.WWWClient _wwwClient;
	private string _url;
	private Thread connectThread;

	private enum CLIENT_STATUS { None, Connecting, Succes, Error, DataSave, DataLoad, };

	private CLIENT_STATUS _status;
	private string _text;
	private Dictionary<string, string> _param = new Dictionary<string, string>();
	private System.Net.WebException _ex;
	private bool _destroyFlg;
	private bool _gzipFlg;
	private byte[] _gzipData;

	//セッションを保持し続けるためのクッキー。プロパティに格納する
	static CookieContainer _cc = new CookieContainer();

	#endregion
	#region ユニティコールバック

	private void Awake()
	{
		_status = CLIENT_STATUS.None;
	}

	// Update is called once per frame
	void Update()
	{
		if (_status == CLIENT_STATUS.DataSave)
		{
			//マスター保存完了待ち
			if (MasterData.getLoadDataRevision() == MasterData.getDataRevision())
			{
				Debug.Log("セーブ完了");
				if (_wwwClient._success)
				{
					_wwwClient.callOnSuccess();
				}
				if (_destroyFlg)
				{
					_wwwClient.destroyLoadingMask();
				}
				GameObject.Destroy(this.gameObject);
			}
			return;
		}
		else if (_status == CLIENT_STATUS.DataLoad)
		{
			if (!MasterData.loadFlg && MasterData.loadEndFlg)
			{
				Debug.Log("ロード完了");
				if (_wwwClient._success)
				{
					_wwwClient.callOnSuccess();
				}
				if (_destroyFlg)
				{
					_wwwClient.destroyLoadingMask();
				}
				GameObject.Destroy(this.gameObject);
			}
			return;
		}
		else if (_status == CLIENT_STATUS.Succes)
		{	
			Debug.Log("before _text:" + _text);
			if ( _gzipFlg )
			{
				_gzipFlg = false;
				_text = GZIPutil.decompress(_gzipData);
			}

			if (WWWKit.WWWClient.CONECT_CODE) {
				Debug.Log("connect decode");
				_text = ConnectCode.decode(_text);
			}
			Debug.Log("url:" + _url);
			Debug.Log("Done:" + _text);

			_wwwClient.connectOnDone(LitJson.JsonMapper.ToObject(_text));
			Debug.Log("connectType:" + _wwwClient.connectType);
			//マスターデータ保存処理を行う
			if (_wwwClient.connectType == GameSettings.ApiType.Home
			    && MasterData.getLoadDataRevision() != MasterData.getDataRevision())
			{
				_status = CLIENT_STATUS.DataSave;
				Debug.Log("保存開始");
				StartCoroutine(MasterData.saveMasterData());
			}
			else if (_wwwClient._loginEnd)
			{
				_status = CLIENT_STATUS.DataLoad;
				Debug.Log("取り出し開始");
				StartCoroutine(MasterData.loadMasterData());
			}
			else
			{
				if (_wwwClient._success)
				{
					_wwwClient.callOnSuccess();
				}
				if (_destroyFlg)
				{
					_wwwClient.destroyLoadingMask();
				}
				GameObject.Destroy(this.gameObject);
			}
			return;
		}
		else if (_status == CLIENT_STATUS.Error)
		{
			_wwwClient.destroyLoadingMask();
			if (_ex != null)
			{
				Debug.Log("ExStatus:" + _ex.Status);
				Debug.Log("Error:Message: " + _ex.Message);
				if(_ex.Status == WebExceptionStatus.Timeout)
				{
					Debug.Log("TimeOut");
					_wwwClient.connectTimeOut();
				}
				else
				{
					Error e = new Error(-1, ERROR_TEMP_TEXT);
					_wwwClient.connectError(e);					
				}
			}
			else
			{
				Error e = new Error(-1, ERROR_TEMP_TEXT);
				_wwwClient.connectError(e);				
			}

			GameObject.Destroy(this.gameObject);
			return;
		}
	}
	#endregion
	#region メソッド

	public void connectSet(WWWKit.WWWClient wwwClient, string url, Dictionary<string, string> param, bool destroyFlg = true)
	{
		Debug.Log("connect Set");
		_wwwClient = wwwClient;
		_url = url;
		_param = param;
		_destroyFlg = destroyFlg;

		Debug.Log("connect Thread set");
		_retryCount = 0;
		connectThread = new Thread(connect);
		Debug.Log("connect Start");
		_status = CLIENT_STATUS.Connecting;
		connectThread.Start();
	}

	private void connect()
	{
		bool retry = false;

		HttpWebResponse response = null;

		try
		{
			Debug.Log("connect start:" + _url);
				
			string postBuilder = string.Empty;
			foreach (string key in _param.Keys)
			{
				var param = _param[key];
				postBuilder += string.Format("{0}={1}&", key, param);
			}
	
			Debug.Log("connect Post data Encoding");

			byte[] postData = System.Text.Encoding.UTF8.GetBytes(postBuilder);

			Debug.Log("connect http Create");

			//アプリケーションがポスト送信するための処理
			var request = (HttpWebRequest)WebRequest.Create(_url);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = postData.Length;
			var userAgent = request.UserAgent;

			#if UNITY_IOS
			userAgent = "iOS";
			#elif WITH_ANDROID
			userAgent = "Android";
			#else
			userAgent = "Unity";
			#endif
	
			request.UserAgent = userAgent;
			request.MaximumAutomaticRedirections = 5;

			Debug.Log("connect Set Cookie");
			//クッキーをセットする
			request.CookieContainer = _cc;

			Debug.Log("connect Set Headers");
			//ヘッダー情報をセット
			request.Headers.Set("app_ver", GameSettings.APP_VER);
			request.Headers.Set("resource_ver", ResourceVersionManager.getAllVersion().ToString());
			request.Headers.Set("data_rev", MasterData.getLoadDataRevision().ToString());

			if (WWWKit.WWWClient.RESPONSE_GZIP) {
				request.Headers.Set("response_zip", ConnectData.zipFlg.ToString());
			}

			
			foreach (var key in request.Headers.Keys)
			{
				Debug.Log(key + ":" + request.Headers.Get((string)key));
			}
			Debug.Log("connect Set Timeout");

			request.Timeout = 300000;//サーバから応答があるまで、5分間待つ。
			//post送信
			Debug.Log("connect Set Post Data");

			using (var reqStream = request.GetRequestStream())
				reqStream.Write(postData, 0, postData.Length);
			Debug.Log("connect Get Response");				

			//HttpWebURequestのGetResponse()メソッドで、サーバからのレスポンスを受け取る。
			response = (HttpWebResponse)request.GetResponse();

			bool gzipFlg = false;
			int resonseSize = 0;
			//レスポンスヘッダの解析
			foreach (var key in response.Headers.Keys)
			{
				Debug.Log("key:" + key);
				Debug.Log("Value:" + response.Headers.Get((string)key));

				//セッション管理用のクッキーの取得
				if ("Set-Cookie".Equals((string)key))
				{
					var rowHeaderValue = response.Headers.Get((string)key);
					var header = rowHeaderValue.Split(new char[] { ',' });
					if (1 < header.Length)
					{
						//[0]ユーザーIDのクッキー(httpOnlyモードではないのでゲーム起動時に適切なユーザーデータを読み込みに行く)
						//[1]最初のセッション保持用のクッキー
						GameSettings.Cookie = header[1].Split(new char[] { ';' })[0];
						GameSettings.ValidateUniqId = header[0].Split(new char[] { ';' })[0];
						Debug.Log("Cookie: set");
						Debug.Log("ValidateUniqId: set");
					}
				}

				if ("Content-Encoding".Equals((string)key))
				{
					if (0 <= response.Headers.Get((string)key).IndexOf("gzip"))
					{
						gzipFlg = true;
					}
				}
				if ("Content-Length".Equals((string)key))
				{
					resonseSize = int.Parse(response.Headers.Get((string)key));
				}
				else
				{
					resonseSize = 1024 * 4;
				}
			}//foreach

			_gzipFlg = gzipFlg;

			string resData = string.Empty;
			if (ConnectData.zipFlg == 1 && !WWWKit.WWWClient.CONECT_INSPECTION) {
				//レスポンスBodyの取得（レスポンスBodyなしの戻り値もあるだろうから、返ってきた時だけ取得する。）
				using (Stream st = response.GetResponseStream())
				using( var ms = new MemoryStream())
				{
					byte[] temp = new byte[resonseSize];
					int count = 0;
					do
					{
						try
						{
							count = st.Read(temp, 0, temp.Length);
							ms.Write(temp , 0 , count);
						}
						catch (System.Exception ex)
						{
							Debug.Log("GZipStream ex:" + ex);
							throw;
						}
					}
					while(count != 0);
					_gzipData = ms.ToArray();
				}
				string zipString = System.Text.Encoding.UTF8.GetString(_gzipData);
				Debug.Log("解凍前:" + zipString);
				resData = zipString;
			}
			else {
				//レスポンス取得
				Stream resStream = response.GetResponseStream();
				//文字コードを指定する
				StreamReader sr = new StreamReader(resStream);

				Debug.Log("connect Get String");
				//全て読み込む
				resData = sr.ReadToEnd();
				Debug.Log("text:" + resData);
			}
			_text = resData;
			_status = CLIENT_STATUS.Succes;
			Debug.Log("END StatusCode = " + response.StatusCode);
		}
		catch (System.Net.WebException ex)
		{
			Debug.Log("connect ex:" + ex);
			if (MAX_RETRY_COUNT > _retryCount)
			{
				Debug.Log("connect retry");
				retry = true;
				_retryCount++;
			}
			else
			{
				Debug.Log("connect retry END " + _retryCount);
				_ex = ex;
				_status = CLIENT_STATUS.Error;
			}
		}
		catch(System.Exception ex)
		{
			Debug.Log("connect ex2:" + ex);
			if (MAX_RETRY_COUNT > _retryCount)
			{
				Debug.Log("connect retry");
				retry = true;
				_retryCount++;
			}
			else
			{
				Debug.Log("connect retry END " + _retryCount);
				_ex = null;
				_status = CLIENT_STATUS.Error;
			}
		}
		finally
		{
			try
			{
				Debug.Log("Close");
				// クローズ処理
				if(response != null)
				{
					response.Close();
				}
			}
			catch(Exception)
			{
				//クローズ処理に失敗してもそのまま処理を継続
			}
		}
		
		if (retry)
		{
			if (_status == CLIENT_STATUS.Connecting)
			{
				Debug.Log("connect retry SET");
				connectThread = new Thread(connect);
				connectThread.Start();
				Debug.Log("connect retry SET END");
			}
		}
	 }

	#endregion
}
