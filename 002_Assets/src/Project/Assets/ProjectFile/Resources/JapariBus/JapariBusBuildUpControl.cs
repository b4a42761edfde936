/*
 * Fills the bus part upgrade popup for the part chosen through the static SelectPartsID, which the
 * upgrade buttons set. Each OnEnable reads that part's current level and shows it with the
 * player's gold and the part's current bonus. It then sets the title and stat name and calls
 * updateAfterLevel with the current level. updateAfterLevel enables or greys out the level-up
 * button by comparing a target level with the level read back from the popup label. When the
 * target does not exceed the player's level, it also fills the next-level, next-bonus and
 * gold-cost labels.
 */
using UnityEngine;

/// <summary>
/// パーツ強化時の表示のコントロールを行う
/// </summary>
public class JapariBusBuildUpControl : MonoBehaviour 
{
	/// <summary>
	/// それぞれのパーツ
	/// </summary>
	private const int INTERIOR_ID	= 1;
	/// <summary>
	/// These ids match the ones JapariBusBuildUpBtn stores for its Interior, Body, Eco and Speed
	/// parts.
	/// </summary>
	private const int BODY_ID		= 2;
	private const int ECOLOGY_ID	= 3;
	private const int SPEED_ID		= 4;

	/// <summary>
	/// 選ばれたパーツのID
	/// </summary>
	/// <value>The select parts I.</value>
	private static int selectPartsID = 0;

	/// <summary>
	/// Static, so the value a button sets is seen by every instance of this popup until it is set
	/// again.
	/// </summary>
	public static int SelectPartsID{
		get { return selectPartsID; }
		set { selectPartsID = value; }
	}

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){

		if(SelectPartsID == 0)
			Debug.Log ("パーツIDが設定されていません！");

		//ユーザーのレベルを参照する
		Debug.Log("ユーザーレベル：" + UserData.trnUserBasic.level);
		//パーツIDの参照
		int partsLevel = UserData.trnUserBusLevel [SelectPartsID].level;

		// This label has to be written before updateAfterLevel runs, because that method parses it
		// back as the current level.
		transform.FindChild ("NowLevel/Value/Label").GetComponent<UILabel> ().text = partsLevel.ToString ();

		int sumGold = UserData.trnUserBasic.gold;
		transform.FindChild ("Have/Value/Label").GetComponent<UILabel> ().text = sumGold.ToString ();
		transform.FindChild ("BuildUp/NowKP/Label").GetComponent<UILabel> ().text = "+" + getValue(partsLevel).ToString ();

		setPartsOfEachInfo ();

		// Called with the current level, so the level-up button starts disabled and grey.
		updateAfterLevel(UserData.trnUserBusLevel [SelectPartsID].level);
	}

	/// <summary>
	/// 選んだパーツによってウィンドウの表示を変える
	/// </summary>
	private void setPartsOfEachInfo(){

		UILabel titleLabel = this.transform.FindChild ("Title/Label").GetComponent<UILabel> ();
		UILabel valueLabel = this.transform.FindChild ("BuildUp/Window/Label").GetComponent<UILabel> ();

		switch (SelectPartsID) {
		case INTERIOR_ID:
			titleLabel.text = "内装強化";
			valueLabel.text = "初期KP UP";
			break;
		case BODY_ID:
			titleLabel.text = "ボディ強化";
			valueLabel.text = "HP UP";
			break;
		case ECOLOGY_ID:
			titleLabel.text = "エコロジー強化";
			valueLabel.text = "ATK UP";
			break;
		case SPEED_ID:
			titleLabel.text = "最高速度強化";
			valueLabel.text = "KP増加量 UP";
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 現時点のレベルを参考に表記する場所を返す
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="level">Level.</param>
	private float getValue(int level){
		
		float getValue = 0.0f;
		
		switch (SelectPartsID) {
		case INTERIOR_ID:

			// The bonus comes from the selected part's level list at the given level; getValue
			// returns 0 for any id other than the four parts.
			getValue = ((float)MasterData.mstBusLevel[SelectPartsID].busLevelList[level].DefaultKp);
			break;
		case BODY_ID:
			getValue = (float)(MasterData.mstBusLevel[SelectPartsID].busLevelList[level].Hp);
			break;
		case ECOLOGY_ID:
			getValue = (float)(MasterData.mstBusLevel[SelectPartsID].busLevelList[level].Attack);
			break;
		case SPEED_ID:
			getValue = ((float)MasterData.mstBusLevel[SelectPartsID].busLevelList[level].AddKp);
			break;
		default:
			break;
		}

		return getValue;
	}  

	/// <summary>
	/// レベルアップ後のレベルによって表示を変更する
	/// </summary>
	/// <param name="level">Level.</param>
	public void updateAfterLevel(int level){
		
		// The current level is read from a label found by scene path, so an active PopUp/NowLevel
		// label must already show it.
		int nowLevel = int.Parse(GameObject.Find ("PopUp/NowLevel/Value/Label").GetComponent<UILabel>().text);
		//強化のパーツを消していい状態にする
		GameObject levelUpBtn = GameObject.Find ("PopUp").transform.FindChild ("LevelUpBtn").gameObject;

		//レベル上限を超える場合
		if (nowLevel < level) {

			// A target above the current level enables the button's collider and draws it white;
			// an equal or lower target disables it and greys it.
			levelUpBtn.GetComponent<BoxCollider> ().enabled = true;
			levelUpBtn.GetComponent<UI2DSprite> ().color = Color.white;
			levelUpBtn.transform.FindChild ("Label").GetComponent<UILabel> ().color = Color.white;

			//コントロールも初期化
			UIButton[] buttonCommand = (UIButton[])levelUpBtn.GetComponents<UIButton> ();
			foreach (UIButton cmd in buttonCommand) {
				cmd.defaultColor = Color.white;
			}	

		} else {

			levelUpBtn.GetComponent<BoxCollider> ().enabled = false;

			levelUpBtn.GetComponent<UI2DSprite> ().color = Color.gray;
			levelUpBtn.transform.FindChild ("Label").GetComponent<UILabel> ().color = Color.gray;
			UIButton[] buttonCommand = (UIButton[])levelUpBtn.GetComponents<UIButton> ();
			foreach (UIButton cmd in buttonCommand) {
				cmd.defaultColor = Color.gray;
			}
		}
		
		//プレイヤーのレベルを取得
		int playerLevel = UserData.trnUserBasic.level;
		//最大レベルを超えてたら
		if (playerLevel < level) {
			// A target above the player's level leaves the next-level, bonus and cost labels as
			// they were.
			Debug.Log("最大レベルを超えています");
			return;
		}

		//レベルアップ後のレベルを表示
		transform.FindChild ("NextLevel/Value/Label").GetComponent<UILabel> ().text = level.ToString ();

		//レベルアップさせるのに必要なゴールドを表示（差異分を表示させる）
		
		transform.FindChild ("BuildUp/NextKP/Label").GetComponent<UILabel> ().text = "+" + getValue(level).ToString ();

		int sAfterBus = MasterData.mstBusLevel [selectPartsID].busLevelList [level].Gold;
		int sBeforeBus = MasterData.mstBusLevel [selectPartsID].busLevelList [nowLevel].Gold;

		// The cost shown is the target level's Gold minus the current level's Gold, so values of
		// 500 and 200 show 300.
		sAfterBus -= sBeforeBus;

		transform.FindChild ("Need/Value/Label").GetComponent<UILabel> ().text = sAfterBus.ToString ();
	}
}
