/*
 * Fills the profile screen from cached user data in Start and positions its rows from a text
 * resource. It also shows the user's friendship-degree rank among friends. setProfile validates
 * the edited name and comment and asks for confirmation; connectProfile then posts them and copies
 * them into local user data only on success. When the layout text is present, the rank first shows
 * 0/0, and a friend-list request then refreshes it through updateRank on success or on a normal
 * error.
 */
using UnityEngine;
using System;

using WWWKit;
using System.Globalization;

public class ProfileControl : MonoBehaviour
{
	bool _drawRank;
	// Use this for initialization
	void Start ()
	{
		var character = GameObject.Find("UI Root/Character").GetComponent<UI2DSprite>();

		var readerObj = GameObject.Find("UI Root/Reader").gameObject;
		var gameIdObj = GameObject.Find("UI Root/GameID").gameObject;
		var playerNameObj = GameObject.Find("UI Root/PlayerName").gameObject;
		var commentObj = GameObject.Find("UI Root/Comment").gameObject;
		var degreeObj = GameObject.Find("UI Root/Degree").gameObject;

		var reader = readerObj.transform.FindChild("EntryField/Label").GetComponent<UILabel>();
		var gameId = gameIdObj.transform.FindChild("EntryField/Label").GetComponent<UILabel>();
		var playerName = playerNameObj.transform.FindChild("EntryField/Label").GetComponent<UILabel>();
		var comment = commentObj.transform.FindChild("EntryField/Label").GetComponent<UILabel>();
		var rank = degreeObj.transform.FindChild("Rank").GetComponent<UILabel>();
		var point = degreeObj.transform.FindChild("Point").GetComponent<UILabel>();
		
		var activeDeckNo = UserData.trnUserBasic.activeDeckNo;
		// The active deck's character list is comma-separated. Its first entry is the
		// user-character id whose master character supplies the portrait and the reader name.
		var partyList = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
		var trnUserCharacterId = int.Parse(partyList[0]);
		var characterMstId = UserData.trnUserCharacter[trnUserCharacterId].mstId;
		character.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_PRF , characterMstId );
		reader.text = MasterData.mstCharacter[characterMstId].Name;
		var searchId = UserData.trnUserBasic.searchId;
		// Splits the first nine characters of the search id into three groups of three, so
		// 123456789 is shown as 123,456,789.
		gameId.text = searchId.Substring( 0 , 3 ) + "," + searchId.Substring( 3 , 3 ) + "," + searchId.Substring( 6 , 3 );
		playerName.text = UserData.trnUserBasic.name;
		comment.text = UserData.trnUserBasic.comment;

		// Each line of this text is a y position, in this order: reader, player name, game id,
		// degree, comment; x and z stay 0. An empty text hides the degree block and leaves
		// _drawRank false, so no friend-list request is made.
		var uiPostion = ResourceManager.loadSenarioScript( "profile/profile_ui/profile_ui.txt" );
		if(0 < uiPostion.Length) {
			var postion = uiPostion.Split('\n');
			readerObj.transform.localPosition = new Vector3(0.0f,float.Parse(postion[0], CultureInfo.InvariantCulture),0.0f);
			playerNameObj.transform.localPosition = new Vector3(0.0f,float.Parse(postion[1], CultureInfo.InvariantCulture),0.0f);
			gameIdObj.transform.localPosition = new Vector3(0.0f,float.Parse(postion[2], CultureInfo.InvariantCulture),0.0f);
			degreeObj.transform.localPosition = new Vector3(0.0f,float.Parse(postion[3], CultureInfo.InvariantCulture),0.0f);
			commentObj.transform.localPosition = new Vector3(0.0f,float.Parse(postion[4], CultureInfo.InvariantCulture),0.0f);

			var degree = TrnUserCharacter.getAllCharaDegree();
			point.text = degree.ToString() + "ポイント";
			
			// Placeholder shown until updateRank runs after the friend-list request returns.
			var text = 0 + "/" + 0 + "位";
			rank.text = text;
			_drawRank = true;
		}else{
			degreeObj.SetActive(false);
		}

		if(_drawRank) {
			//他プレイヤーに対するユーザーの絆で未登録になるかもしれないのでここもう一度呼ぶ
			var client = new WWWClient(this);
			client.OnSuccess += () => {
				updateRank();
			};
			//エラーでも表示はするの
			client.OnNormalError += (NormalError normalError) => {
				updateRank();
			};

			client.postConnect(GameSettings.ApiType.FriendList,true);
		}
	}

	private	void	connectProfile(string name , string comment)
	{
		var client = new WWWClient(this);
		client.OnSuccess += () => {
			//変更分のみ内部データに覚えさせておく
			UserData.trnUserBasic.name = name;
			UserData.trnUserBasic.comment = comment;
		};
		
		// Only error code 2002 gets a message text; any other code opens the dialog with an empty
		// string.
		client.OnNormalError += (NormalError normalError) =>
		{
			string messageStr = string.Empty;
			switch( normalError.ErrorCode ){
			case 2002:
				//プロフィールに使用しようとした文言が管理用語に含まれていた
				messageStr = "不適切な表現が含まれています";
				break;
			}
			CommonDialog.OpenFromText(messageStr, "戻る", null);
		};
		client.AddData("name"		, name);
		client.AddData("comment"	, comment);
		client.postConnect(GameSettings.ApiType.SetProfile,true);
	}
	
	public void	setProfile()
	{
		// The labels are read by scene path when the button is pressed, so they hold whatever
		// NameInput and CommentInput last wrote into them.
		var name = GameObject.Find("PlayerName/EntryField/Label").GetComponent<UILabel>().text;
		var comment = GameObject.Find("Comment/EntryField/Label").GetComponent<UILabel>().text;
		if( name == string.Empty || comment == string.Empty ){
			CommonDialog.OpenFromText("名前もしくはコメントが入力されていません。", "はい", null);
		}else{
			Action returnAction = () => {
			};
			Action yesAction = () => {
				connectProfile( name , comment );
			};
			
			if( !NameInputOkButton.checkString(name) ){
				CommonDialog.OpenFromText("機種依存文字が使用されています。\nもう一度名前を入力してください。", "戻る", returnAction);
			}else if( !NameInputOkButton.checkString(comment) ){
				CommonDialog.OpenFromText("機種依存文字が使用されています。\nもう一度コメントを入力してください。", "戻る", returnAction);
			}else{
				CommonDialog.OpenFromText("この内容でよろしいですか？", "いいえ", "はい", returnAction, yesAction);
			}
		}
	}

	public void updateRank()
	{
		var degreeObj = GameObject.Find("UI Root/Degree").gameObject;
		var rank = degreeObj.transform.FindChild("Rank").GetComponent<UILabel>();

		var degree = TrnUserCharacter.getAllCharaDegree();		
		Debug.Log("mine:" + degree);
		// The rank is 1 plus the number of friends whose friendship degree is strictly higher, so
		// ties do not push the user down. Example: own degree 50 and friends at 80, 50 and 20 give
		// rank1 2 and rank2 4, shown as 2/4位.
		var rank1 = 1;
		foreach(var friend in UserData.trnFriendList.Values) {
			Debug.Log("friendshipDegree:" + friend.friendshipDegree);
			if(degree < friend.friendshipDegree) {
				rank1++;
			}
		}
		
		var rank2 = 1 + UserData.trnFriendList.Count;

		var text = rank1.ToString() + "/" + rank2.ToString() + "位";
		rank.text = text;
	}
}
