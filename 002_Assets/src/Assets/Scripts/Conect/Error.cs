namespace WWWKit {
	/// <summary>
	/// 通信エラー(サーバの"error"・通信失敗)
	/// </summary>
	public class Error {
		/// <summary>
		/// エラーコード
		/// </summary>
		public int ErrorCode { get; private set; }
		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public string ErrorMessage { get; private set; }
		/// <summary>
		/// trueにするとWWWClientの標準処理(ダイアログ表示・タイトルへ戻る)を行わない
		/// </summary>
		public bool CancelAutoExecution { get; set; }

		public Error(int errorCode, string errorMessage) {
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}
	}
}
