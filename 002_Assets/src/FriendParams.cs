/**==================================================================================================================**/
// フレンドパラメータ情報クラス
/**==================================================================================================================**/

/**
 * @class	FriendParams
 */
public class FriendParams
{
	// ユーザーID
	public int userId;

	// 名前
	public string name;

	// ひとこと
	public string comment;

	// レベル
	public int level;

	// 編成キャラクター
	public string characterMstId;

	// 絆ポイント
	public int friendshipPoint;

	// 申請時刻
	public int timestamp;

	// 最後にログインした時刻
	public int lastLoginTimestamp;

	// HPの合計
	public int hpAll;

	// 攻撃力の合計
	public int attackAll;

	// HP補正
	public int hpAllCorrection;

	// 攻撃力補正
	public int attackAllCorrection;

	// フレンド承認後も、「NEW」と表示し続けるか
	public bool isNew;

	// 友好度
	public int friendshipDegree;

	// 友好ランク
	public int friendshipRank;

	// フレンドかどうか
	public bool isFriend = true;


}
