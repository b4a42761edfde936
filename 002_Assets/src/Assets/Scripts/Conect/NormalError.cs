namespace WWWKit {
	/// <summary>
	/// ノーマルエラー(サーバの"normalError")
	/// </summary>
	public class NormalError {
		/// <summary>
		/// ノーマルエラーコード
		/// </summary>
		public int ErrorCode { get; private set; }
		/// <summary>
		/// ノーマルエラーメッセージ
		/// </summary>
		public string ErrorMessage { get; private set; }

		public NormalError(int errorCode, string errorMessage) {
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}
	}
}
