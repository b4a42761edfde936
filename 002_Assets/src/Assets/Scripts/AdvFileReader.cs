/*
 * Parses a scenario script into an AdvData, page by page. The constructor loads the text through
 * ResourceManager and falls back to a TextAsset from Resources when that yields an empty string.
 * checkData then walks the text with the shared cursor _lineByteNum. Each line is skipped if blank
 * or starting with "//", treated as a directive when its third character is a space, taken as
 * spoken text when it opens with '「', or otherwise stored as the talker name. getLineText and
 * commaSeparated consume text and move the cursor on, and spoken-text and title lines each close a
 * page whose final count becomes the max page.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;
using System.Globalization;

public class AdvFileReader {

	private enum REG_TARGET {
		REG_TARGET_ALL = 0,
		REG_TARGET_SE_TYPE,
		REG_TARGET_SE_FILE,
		REG_TARGET_DUMMY,
		REG_TARGET_SIZE,
	}
	
	/// <summary>
	/// Receives every parsed value, keyed by the current _pageNum.
	/// </summary>
	AdvData _advData;
	
	string _readData;
	//１文字<=3Byte
	int _lineByteNum;
	/// <summary>
	/// Length of _readData in characters; every scan stops here.
	/// </summary>
	int _readFileByteSize;
	int _pageNum;
	/// <summary>
	/// Index into the current page's main text just past the consumed "&lt;ss " tag, set by
	/// searchAndSetSpriteStudioData and read by removeSpriteStudioTag.
	/// </summary>
	int _readCompleteTagMojiNum;
	
	public AdvFileReader(string fileName)
	{
		_readData = ResourceManager.loadSenarioScript (fileName);
		if(_readData == string.Empty) {
			TextAsset textAsset = Resources.Load(fileName) as TextAsset;
			if(textAsset != null) {
				_readData = textAsset.text;
			}
		}
		_advData = new AdvData ();
		// _lineByteNum is a character index into _readData, the read cursor shared by every parse
		// method, each of which leaves it at the next unread line or field.
		_lineByteNum = 0;
		
		//ファイルサイズ取得
		_readFileByteSize = _readData.Length ;
		
		_pageNum = 0;
		
		// Must run before setMaxPage, because parsing is what counts the pages.
		checkData();
		
		_advData.setMaxPage(_pageNum);
	}
	
	public AdvData getAdvData()
	{
		return _advData;
	}
	
	/// <summary>
	/// i must equal _lineByteNum at a line start. A directive is two tag characters and a space,
	/// e.g. "BG forest": 'B' and 'G' pick the case, and _lineByteNum += 3 puts the cursor on the
	/// argument; unknown tags fall to nextLine and are skipped.
	/// </summary>
	public void nextBlankOrLine(int i)
	{
		if(' ' == _readData[i+2] )
		{

			int argNum;
			int readCharacter = _readData[i]&0xff ;
			string getText = string.Empty;

			switch(readCharacter)
			{
			case 'A':
				_lineByteNum+=3;
				getText = getLineText(false);
				
				// An empty argument does nothing, a single space clears picture flags 0 to 6, and
				// anything else is parsed as one picture index and set active.
				if ( getText.CompareTo(string.Empty) != 0 ) {
					if(getText.CompareTo(" ") == 0 ) {
						for(int j=0; j<7; j++ ) {
							_advData.setActivePictureFlg(_pageNum, j, false );
						}
					} else {
						_advData.setActivePictureFlg(_pageNum, int.Parse(getText), true );
					}
				}
				break;
			case 'B':
				readCharacter = _readData[i+1]&0xff ;
				_lineByteNum+=3;
				if ( readCharacter == 'G' )
				{
					_advData.setBgFileName(_pageNum, getLineText(false));

				} else {
					// The second tag character minus one picks the case in commaSeparated: "BC
					// 128,cr255" gives 'B', so 128 becomes the background alpha, and the option
					// field "cr255" sets red to 255.
					commaSeparated(0, true, readCharacter-1);
				}
				break;
			case 'C':
				_lineByteNum+=3;
				// Choice 0 is the rest of this line; if it holds no comma the cursor then sits at
				// the next line, so that whole line becomes choice 1.
				commaSeparated(0, true, readCharacter);
				commaSeparated(1, true, readCharacter);
				break;
			case 'E':
				_lineByteNum+=3;
				commaSeparated(0, true, readCharacter);
				break;
			case 'F':
				_lineByteNum+=3;
				// The low four bits of the first argument character give the frame type, e.g. '2'
				// (0x32) gives 2; the main field has no case in commaSeparated, while its 'i' and
				// 'o' option fields set the frame fades because mainTag is 'F'.
				_advData.setFrameType(_pageNum, (_readData[_lineByteNum] & 0x0f));
				commaSeparated(0, true, readCharacter );
				break;
			case 'L':
				_lineByteNum+=3;
				// The second tag character read as a digit gives the slot id, e.g. "L2" gives 2.
				argNum = _readData[i+1]&0x0f ;
				commaSeparated(argNum, true, readCharacter);
				break;
			case 'M':
				_lineByteNum+=3;
				readCharacter = _readData[i+1]&0xff ;
				if( readCharacter =='V' )
				{
					_advData.setMovieFileName( _pageNum, getLineText(false) );
				} else if( readCharacter =='U' ) {
					_advData.setMusicFileName( _pageNum, getLineText(false) );
				} else {
					_advData.setMailCharacter( _pageNum, getLineText(false) );
				}
				break;
			case 'P':
				_lineByteNum+=3;
				argNum = _readData[i+1]&0x0f ;
				commaSeparated(argNum, true, readCharacter);
				break;
			case 'S':
				_lineByteNum+=3;
				readCharacter = _readData[i+1]&0xff ;
				if( readCharacter =='E' )
				{
					argNum = _readData[i+1]&0x0f ;
					// The first field is the SE file name; option fields such as "ml" then set the
					// SE type.
					commaSeparated(argNum, true, 'S');
				} else if( readCharacter =='H'){
					string setText = getLineText(false);
					_advData.setObjectEffect(_pageNum, ref setText );
				}else if( readCharacter =='S'){
					_advData.setSpriteStudio(_pageNum, getLineText(false));
				}else if( readCharacter =='P'){
					_advData.setSpineAnimation(_pageNum, getLineText(false) );
				}
				else{
					_advData.setSceneTitle( _pageNum, getLineText(false) );
				}
				break;
			case 'T':
				_lineByteNum+=3;
				readCharacter = _readData[i+1]&0xff ;

				if( readCharacter =='Y' ) {
					// "TY" only sets the type flag; any other 'T' line stores a title and closes
					// the page.
					_advData.setTypeFlag( _pageNum, true);
				} else {
					_advData.setTitle( _pageNum, getLineText(false) );
					_pageNum++;
				}
				break;
			case 'V':
				_lineByteNum+=3;
				_advData.setVoiceFileName( _pageNum, getLineText(false) );
				break;
			case 'W':
				_lineByteNum+=3;
				commaSeparated(0, true, readCharacter);
				break;
			case '#':
				_lineByteNum+=3;
				readCharacter = _readData[i+1]&0xff ;
				if( readCharacter == 'S')
				{
					// "#S" stores the whole argument as move position key 0; other '#' lines go to
					// setExistMovePositionKeyNum.
					_advData.setMovePositionKey(_pageNum, 0, getLineText(false));
				}else{
					_advData.setExistMovePositionKeyNum( getLineText(false), _pageNum );
				}
				break;

			case 'I':
				_lineByteNum+=3;
				commaSeparated(0, true, readCharacter);
				break;
			case 'N':
				_lineByteNum+=3;
				argNum = _readData[i+1]&0x0f ;
				string talkerName = getLineText(false);
				_advData.setTalkerNameWithPosition(_pageNum, argNum, talkerName);
				break;
			default:
				nextLine(i);
				break;
			}
		} else if(_readData[i] == '「') {
			_advData.setMainText(_pageNum, getLineText(true));
			searchAndSetSeData();
			searchAndSetSpriteStudioData();
			_pageNum++;
		} else {
			// Any other line is stored whole as the talker name for the current page.
			string talkerName = getLineText(false);
			_advData.setTalkerName(_pageNum, talkerName);
		}
		
	}
	
	/// <summary>
	/// Moves i and the cursor together to the newline and then one past it, so i must start equal
	/// to _lineByteNum.
	/// </summary>
	public void nextLine(int i) {
		while( i < _readFileByteSize && _readData[i] != '\n' ) {
			i++;
			_lineByteNum++;
		}
		_lineByteNum++;
	}
	
	/// <summary>
	/// Takes text from the cursor to the line end. With speekFlg the first and last characters are
	/// dropped: "「Hi」" at 0 ends at 4, so readIndex 1 and size 2 give "Hi". Newlines inside
	/// multi-line speech are kept.
	/// </summary>
	public string getLineText(bool speekFlg)
	{
		int stPosition = _lineByteNum;
		
		_lineByteNum = getEndPosition( _lineByteNum, speekFlg );
		
		int readIndex = stPosition;
		int getTextSize = _lineByteNum - stPosition;
		
		if ( speekFlg == true ) {
			readIndex++;
			getTextSize-=2;
		}
		
		string builder =_readData.Substring(readIndex, getTextSize);
		
		
		//解析位置を次の行まで戻す
		_lineByteNum++;
		return builder;
	}
	
	public void checkData()
	{
		// Each branch advances _lineByteNum, and that is what ends the loop.
		while(_lineByteNum < _readFileByteSize)
		{
			if(_readData[_lineByteNum] == '\n') {
				//空行
				_lineByteNum++;
			} else if ( _readData[_lineByteNum] == '/' && _readData[_lineByteNum+1] == '/')
			{
				//コメント
				nextLine(_lineByteNum);
			} else
			{
				//本文・ディレクションの解析
				nextBlankOrLine(_lineByteNum);
			}
		}
	}
	
	//１文字当たりのバイト数取得
	public int getCharacterByte(byte b)
	{
		// Returns one plus the number of leading 1 bits of b, e.g. 0x41 gives 1 and 0xE3 gives 4.
		int c = 1;
		while(0 != (b&0x80))
		{
			c++;
			b <<=1;
		}
		
		return c;
	}
	
	/// <summary>
	/// Returns the index of the next newline or the text length. In speech mode it keeps jumping to
	/// following lines until the character before a newline is '」' or the text ends.
	/// </summary>
	public int getEndPosition(int position, bool speekFlg)
	{
		while( position < _readFileByteSize && _readData[position] != '\n' ) {
			position++;
		}
		
		if ( speekFlg == true && position < _readFileByteSize && _readData[position-1] != '」' ) {
			position = getEndPosition( position+1, speekFlg );
		}
		
		return position;
	}
	
	/// <summary>
	/// Consumes one field up to a comma or newline. With mainTagFlg the whole field is the tag's
	/// main value; otherwise its first character is a key, argText is the rest and value holds its
	/// leading digits via atoi. After stepping past the separator, a comma makes the next field
	/// read as an option field with the same id and mainTag.
	/// </summary>
	public void commaSeparated(int id, bool mainTagFlg, int mainTag)
	{
		int stPosition = _lineByteNum;
		bool commaExistFlg = false;
		while( _lineByteNum < _readFileByteSize && _readData[_lineByteNum] != '\n' && _readData[_lineByteNum] != ',') {
			_lineByteNum++;
		}
		
		if( _lineByteNum < _readFileByteSize && _readData[_lineByteNum] == ',' ) {
			commaExistFlg = true;
		}
		
		if ( mainTagFlg == true )
		{
			string argText = _readData.Substring(stPosition, _lineByteNum-stPosition);
			switch(mainTag)
			{
			case 'B':
				_advData.setBgAlphaColor( _pageNum, int.Parse(argText) );
				break;
			case 'C':
				_advData.setChoise(_pageNum, id, argText );
				break;
			case 'E':
				string _effectType = argText;
				// An effect field starting with "4" also carries a cross-fade image from index 2:
				// "4 fade01" gives effect 4 and image "fade01". Under three characters it returns
				// with nothing set.
				if("4" == _effectType.Substring(0,1)){
					if(_effectType.Length< 3){
						return;
					}
					  
					_advData.setEffect(_pageNum, int.Parse(_effectType.Substring(0, 1)));
					_advData.setCrossFadeImage( _pageNum, _effectType.Substring(2, _effectType.Length-2));
				}else{
					_advData.setEffect(_pageNum, int.Parse(_effectType) );
				}
				break;
			case 'L':
				_advData.setLive2DModelName( _pageNum, id, argText );
				break;
			case 'P':
				_advData.setPosition( _pageNum, id, argText );
				break;
			case 'S':
				_advData.setSeFileName( _pageNum, argText );
				break;
			case 'W':
				_advData.setWaitFrame(_pageNum, int.Parse(argText));
				break;
			case 'I':
				_advData.setItemFile( _pageNum, argText );
				break;
			default:
				break;
			}
		}
		else
		{
			// For "L1 model,f2,i10", field "f2" gives key 'f' and value 2, setting face type 2 for
			// slot 1. "i10" reaches setFadeInFrame(page, 1, 10), since its text does not start
			// with 'p' and mainTag is not 'F'.
			string argText = _readData.Substring(stPosition+1, _lineByteNum-stPosition-1);
			int value = atoi(argText);
			
			int readCharacter = _readData[stPosition]&0xff ;
			switch(readCharacter)
			{
			case '#':
				
				_advData.setMovePositionKey( _pageNum, id, argText );
				break;
				
			case 'c':
			{
				int cData = int.Parse(argText.Substring(1, argText.Length-1));
				if(argText[0] == 'r')
				{
					_advData.setBgRedColor( _pageNum, cData);
				} else if(argText[0] == 'g') {
					_advData.setBgGreenColor( _pageNum, cData);
				} else if(argText[0] == 'b') {
					_advData.setBgBlueColor( _pageNum, cData);
				}
			}
			break;
			case 'f':
				_advData.setFaceType( _pageNum, id, value );
				break;
			case 'i':
				// "ip3" sets the item position to 3.
				if(argText[0] == 'p'){
					int num = int.Parse(argText.Substring(1, argText.Length-1));
					Debug.Log("----アイテムの表示位置の設定 setNum:" + num + "data:" + argText);
					_advData.setItemPosition(_pageNum, num);
				} else if(mainTag == 'F') {
					_advData.setFrameFadeIn( _pageNum, value );
				} else {
					_advData.setFadeInFrame( _pageNum, id, value );
				}
				break;
			case 'm':
				if ( argText[0] == 'n' ) {
					_advData.setSeType( _pageNum, SE_TYPE.SE_NORMAL);
				} else if ( argText[0] == 'l' ) {
					_advData.setSeType( _pageNum, SE_TYPE.SE_LOOP);
				} else if ( argText[0] == 's' ) {
					_advData.setSeType( _pageNum, SE_TYPE.SE_STOP);
				}
				break;
			case 'n':
				_advData.setAutoNextFlg( _pageNum, true);
				_advData.setAutoNextFrame( _pageNum, value);
				break;
			case 'o':
				if ( mainTag == 'F' ) {
					_advData.setFrameFadeOut( _pageNum, value );
				} else {
					_advData.setFadeOutFrame( _pageNum, id, value );
				}
				break;
			case 'p':
				_advData.setMienType( _pageNum, id, value);
				break;
			case 't':
				// A field such as "t name" stores the text after the space as the Live2D texture
				// name; without the space it is ignored.
				if(argText[0] == ' ')
				{
					string live2dTextureName = argText.Substring(1 , argText.Length-1);
					_advData.setLive2DTextureName(_pageNum , live2dTextureName );
				}
				break;
			default:
				break;
			}
		}
		
		_lineByteNum++;
		
		if ( commaExistFlg == true ) {
			commaSeparated(id, false, mainTag);
		}
		
	}

	/// <summary>
	/// Replaces the name tag with UserData.trnUserBasic.name, then scans for SE tags of type n, l
	/// or s plus other bracketed forms. SE matches are cut out and recorded, and other matches stay
	/// in the text.
	/// </summary>
	private void searchAndSetSeData(){
		string mainText = _advData.getMainText(_pageNum);
		string nameTag = "[プレイヤー名前]";
		if(mainText.Contains(nameTag)){
			mainText = mainText.Replace(nameTag, UserData.trnUserBasic.name);
		}
		string textWOSeTag = string.Empty;
		int seCount = 0;
		Regex seTagRegex = new Regex(@"(<se_(n|l|s) +([a-zA-Z0-9_.]+)>|[/?[a-zA-Z](=[#0-9a-zA-Z]+)?])");
		Match seTag = seTagRegex.Match(mainText);
		while (seTag.Success)
		{
			string otherText =  mainText.Substring(0, seTag.Index);
			// Each match's index is taken within the text still left to scan.
			seCount += seTag.Index;
			// For "ab<se_n x.wav>cd" the match has index 2 and length 12: the type is 'n' at
			// index+4, the file is Substring(8, 5) = "x.wav", the text becomes "abcd" and the
			// occurrence point is 2.
			if(seTag.Length >= 8 && "<se" == mainText.Substring(seTag.Index, 3)){
				
				string seType = mainText.Substring(seTag.Index + 4, 1);
				string seFileName = mainText.Substring(seTag.Index + 6, seTag.Length - 7);
				textWOSeTag += otherText;
				mainText = mainText.Substring(seTag.Index + seTag.Length);
				if(seType == "n"){
					_advData.setSeType( _pageNum, SE_TYPE.SE_NORMAL);
				} else if ( seType == "l" ) {
					_advData.setSeType( _pageNum, SE_TYPE.SE_LOOP);
				} else if ( seType == "s" ) {
					_advData.setSeType( _pageNum, SE_TYPE.SE_STOP);
				}
				_advData.setSeFileName( _pageNum, seFileName );
				_advData.setSeOccurrencePoint(_pageNum, seCount);
			} else {
				textWOSeTag += mainText.Substring(0, seTag.Index + seTag.Length);
				mainText = mainText.Substring(seTag.Index + seTag.Length);
			}
			seTag = seTagRegex.Match(mainText);
		}
		textWOSeTag += mainText;
		// A space replaces an empty result, so the stored main text is never empty.
		if(textWOSeTag == string.Empty){
			textWOSeTag = " ";
		}
		_advData.setMainText(_pageNum, textWOSeTag);
	}

	/// <summary>
	/// Skips texts under 9 characters and parses only the first "&lt;ss " tag: comma-separated
	/// file, horizontal, vertical, priority and loop up to '&gt;'. "&lt;ss eff,10.5,-3&gt;hi" gives
	/// file eff, horizontal 10 (the float is truncated), vertical -3, priority 0 and loop -1, and
	/// removeSpriteStudioTag leaves "hi".
	/// </summary>
	private void searchAndSetSpriteStudioData(){
		string lookingStr = _advData.getMainText( _pageNum );
		
		
		if(lookingStr.Length < 9){
			return;
		}
		_readCompleteTagMojiNum = 0;

		for (int i = 0; i <= lookingStr.Length - 4; i++)
		{
			string checkedMojiTag = lookingStr.Substring( i, 4 );
			if(checkedMojiTag.Length <= 0 ) {
				return;
			}

			if(checkedMojiTag.CompareTo("<ss ") == 0){
				_advData.setSpriteStudioOccurrencePoint(_pageNum, i);
				_advData.setSpriteStudioPlayPoint(_pageNum, i);
				_readCompleteTagMojiNum +=(i+4);

				int stTagEndIdx = lookingStr.IndexOf(">", _readCompleteTagMojiNum);
				if(stTagEndIdx == -1) {
					return;
				}
				string[] options = lookingStr.Substring(_readCompleteTagMojiNum, stTagEndIdx - _readCompleteTagMojiNum).Split(new string[] { "," }, StringSplitOptions.None);
				// Without a file name it returns and the tag stays in the text.
				if(options.Length >= 1  && options[0].Length > 0) {
					_advData.setSpriteStudioFileName(_pageNum, options[0]);
				} else{
					return;
				}


				if(options.Length >= 2 && options[1].Length > 0) {
					_advData.setSpriteStudioHorizontalPosition(_pageNum, (int)System.Convert.ToSingle(options[1], CultureInfo.InvariantCulture));
				} else{
					//指定がないときはデフォルト値0で設定する
					_advData.setSpriteStudioHorizontalPosition(_pageNum, 0);
				}

				if(options.Length >= 3 && options[2].Length > 0) {
					_advData.setSpriteStudioVerticalPosition(_pageNum, (int)System.Convert.ToSingle(options[2], CultureInfo.InvariantCulture));
				} else{
					//指定がないときはデフォルト値0で設定する
					_advData.setSpriteStudioVerticalPosition(_pageNum, 0);
				}

				if(options.Length >= 4 && options[3].Length > 0) {
					_advData.setSpriteStudioPriority(_pageNum, System.Convert.ToInt32(options[3]));
				} else{
					//指定がないときはデフォルト値0で設定する
					_advData.setSpriteStudioPriority(_pageNum, 0);
				}

				if(options.Length >= 5 && options[4].Length > 0) {
					_advData.setSpriteStudioLoop(_pageNum, System.Convert.ToInt32(options[4]));
				} else{
					//指定がない場合：無限ループ
					_advData.setSpriteStudioLoop(_pageNum, -1);
				}

				// Moves past the '>' so removeSpriteStudioTag keeps only what follows the tag.
				_readCompleteTagMojiNum = stTagEndIdx + 1;
				removeSpriteStudioTag();
				return;
			} /* if <ss */
		}/* for */

	} /* func */

	/// <summary>
	/// Reads from _readCompleteTagMojiNum up to the next space (the check starts at offset 1),
	/// stores the number as priority and moves past the space. Returns false when the last stored
	/// priority is outside -10000 to 10000.
	/// </summary>
	private bool setSpriteStudioPriority() {
		//優先度スタートポジションから空白分の相対割り出し
		int spaceStPosition= 0;

		//優先度取得
		string checkedMoji;
		string lookingStr = _advData.getMainText( _pageNum );
		do
		{
			spaceStPosition++;
			checkedMoji = lookingStr.Substring(_readCompleteTagMojiNum + spaceStPosition, 1 );
		} while ( checkedMoji.CompareTo(" ") != 0 );

		_advData.setSpriteStudioPriority(_pageNum, int.Parse(lookingStr.Substring(_readCompleteTagMojiNum, spaceStPosition)));

		//リード済み情報の設定
		//スペース分の1文字
		_readCompleteTagMojiNum += spaceStPosition + 1;
		
		if(_advData.getSpriteStudioPriority(_pageNum)[_advData.getSpriteStudioPriority(_pageNum).Count - 1] < -10000 ||
		   _advData.getSpriteStudioPriority(_pageNum)[_advData.getSpriteStudioPriority(_pageNum).Count - 1] > 10000    ) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Reads from _readCompleteTagMojiNum up to the next '&gt;' and stores it as the file name.
	/// Returns false when the last stored name is empty.
	/// </summary>
	private bool setSpriteStudioFileName() {
		//ファイル名スタートポジションから「>」分の相対割り出し
		int spaceStPosition= 0;
		
		//文章取得
		string checkedMoji;
		string lookingStr = _advData.getMainText( _pageNum );
		do
		{
			spaceStPosition++;
			checkedMoji = lookingStr.Substring(_readCompleteTagMojiNum + spaceStPosition, 1 );
		} while ( checkedMoji.CompareTo(">") != 0 );
		
		_advData.setSpriteStudioFileName(_pageNum, lookingStr.Substring(_readCompleteTagMojiNum, spaceStPosition));
		
		//リード済み情報の設定
		//「>」分の1文字
		_readCompleteTagMojiNum += spaceStPosition + 1;
		
		if(_advData.getSpriteStudioFileName(_pageNum)[_advData.getSpriteStudioFileName(_pageNum).Count - 1] == string.Empty) {
			return false;
		}

		Debug.Log ( _advData.getSpriteStudioFileName(_pageNum)[_advData.getSpriteStudioFileName(_pageNum).Count - 1 ] );
		return true;
	}
	
	/// <summary>
	/// Joins the text before the first "&lt;ss " with the text from _readCompleteTagMojiNum on,
	/// which drops the tag.
	/// </summary>
	private void removeSpriteStudioTag() {
		//タグ部分を除いた残りの文章
		string tmpText = _advData.getMainText( _pageNum ).Substring( 0, _advData.getMainText( _pageNum ).IndexOf( "<ss ", StringComparison.Ordinal ) );
		
		//テキストの取得
		string mainText = _advData.getMainText( _pageNum ).Substring( _readCompleteTagMojiNum, _advData.getMainText( _pageNum ).Length - _readCompleteTagMojiNum );
		
		//空文字ならスペースを入れる（全消し防止の対策）
		if ( mainText == string.Empty )
		{
			mainText = " ";
		}
		
		_advData.setMainText( _pageNum, tmpText + mainText );
		
		//会話文から<ss>タグを除いた結果、空文字になった場合はスキップする
		if ( _advData.getMainText( _pageNum ) == string.Empty )
		{
			_advData.setMainText( _pageNum, " " );
			return;
		}
	}
	
	/*
	 * 文字列から整数に変換
	 */
	private int atoi(string text) {
		
		// Collects only leading digits: "12ab" gives 12, while "a1" and "-5" give 0.
		Regex numPattern = new Regex(@"([0-9])");
		
		Match numText = numPattern.Match(text);
		
		string fixText = string.Empty;
		
		while( numText.Success )
		{
			//数字かどうか判定
			if(numText.Index != 0) {
				break;
			}
			fixText += text.Substring(0,1);
			text = text.Substring(numText.Index + 1);
			numText = numPattern.Match(text);
		}
		
		if ( string.Empty == fixText ) {
			return 0;
		}
		
		
		return int.Parse(fixText);
	}
}
