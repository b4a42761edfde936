/*
 * Holds the static data for the game's guided tutorials: line tables for the scout, party, quest,
 * build-up and two battle scenarios, enums whose numeric values name the steps of each scenario,
 * and a little shared state. Each table maps a step number to a SenarioControl. That entry either
 * carries lines with matching voice keys, or has _effect set with a single empty line, marking a
 * step where something happens instead of dialogue. Every member of each step enum has a value
 * that is a key in the table of the same scenario, so casting a member to int gives the key to
 * look up. SenarioNo and SerifNo are one pair of static counters shared by all scenarios; nothing
 * here validates, advances or resets them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static or const, so the tables, strings and counters exist once per process and
/// are shared by all callers. The dictionaries are built by collection initializers, which call
/// Add, so an entry whose key is already present throws during type initialization, and then every
/// access to a static member of this class fails. No field is readonly: any caller can replace a
/// table, edit an entry or overwrite guidePath, guideIconPath or tutorialDeckData, and the change
/// is seen everywhere. The guide strings keep their colon-separated parts as written; nothing here
/// splits them.
/// </summary>
public class TutorialData
{

	public const int Tutorial_Start = 0;
	/// <summary>
	/// Tutorial_End is 1, while the static field TutorialEnd, declared further down, is 9999; the
	/// two names differ only by the underscore, so check which one a comparison uses.
	/// </summary>
	public const int Tutorial_End = 1;

	/// <summary>
	/// Members take values in declaration order from 0: None = 0, Scout = 1, Party = 2. A field of
	/// this type that is never assigned holds 0, which reads as None.
	/// </summary>
	public enum HomeAvtiveTab
	{
		None,
		Scout,
		Party
	}

	/// <summary>
	/// Left = 0, Center = 1, Right = 2, so an unassigned field of this type reads as Left. The
	/// trailing comma after Right is legal C# and adds no member.
	/// </summary>
	public enum GuidePos
	{
		Left,
		Center,
		Right,
	}

	//ガイドの解説音声アドレス
	public static string guidePath = "ResourceManager:navi";

	//ガイド画像アドレス
	public static string guideIconPath = "Battle/Images/main/btl_navi:110:148";

	//スカウトシナリオ用エフェクト操作ナンバー(自動操作・ユーザーの操作して欲しいポイント)
	public enum ScoutScenarioEffect
	{
		/// <summary>
		/// Starts at 1 to line up with scoutSenarioData, whose keys run 1 to 10 with no gap. The
		/// Serif members fall on the odd keys, which hold dialogue, and every other member falls on
		/// an even key, which holds an effect entry. Example: (int)ScoutScenarioEffect.Get_Kirakira
		/// is 6, and entry 6 has _effect set with one empty line and one empty voice key.
		/// </summary>
		Serif_1 = 1,
		Scout_Button_Tapped,
		Serif_2,
		KiraKira_Show_Wipe,
		Serif_3,
		Get_Kirakira,
		Serif_4,
		KiraKira_Tapped_Btn,
		Serif_5,
		/// <summary>
		/// Transition_Home is 10, the last key in scoutSenarioData; the table has no entry 11, so a
		/// step past this member has nothing to look up.
		/// </summary>
		Transition_Home,
	}

	//カフェテラスのチュートリアルデッキ情報を一時保管
	public static string tutorialDeckData = string.Empty;

	// クエストチュートリアル進捗番号
	public enum TutorialProgress
	{
		/// <summary>
		/// Values are spaced by 100 and rise in declaration order, so comparing two stages as
		/// numbers gives their order in this enum. The static field TutorialEnd (9999) is larger
		/// than all six values.
		/// </summary>
		QuestTutorial = 100,
		ScoutTutorial = 200,
		PartyTutorial = 300,
		QuestTutorial_2 = 400,
		BuildupTutorial = 500,
		PresentBoxTutorial = 600,
	}

	// チュートリアル終了フラグ
	public static int TutorialEnd = 9999;

	//スカウトシナリオのデータ
	public static Dictionary<int, SenarioControl> scoutSenarioData = new Dictionary<int, SenarioControl>()
	{
		{ 1  , new SenarioControl(){ _serif = new string[]{ "冒険に出る前に、仲間を募りましょう！", 
															"スカウトボタンをタップしてください" }, 
									 _voice = new string []{ string.Empty, string.Empty } }},
		{ 2, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 3  , new SenarioControl(){ _serif = new string[]{ "ここでは、新たな仲間をスカウトすることができます", 
															"スカウトの方法は何種類かありますが…", 
															"今回は「キラキラスカウト」を試してみましょう！", 
															"キラキラスカウトでは「キラキラ」を使用します" }, 
									 _voice = new string []{ string.Empty, string.Empty, string.Empty, string.Empty } }},
		{ 4, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 5  , new SenarioControl(){ _serif = new string[]{ "キラキラは、フレンズたちに不思議なパワーを与えると言われています", 
															"私が持っているキラキラをあなたにお渡しします", 
															"とても貴重なものですから、大切に使って下さい" }, 
									 _voice = new string []{ string.Empty, string.Empty, string.Empty } }},
		{ 6, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 7  , new SenarioControl(){ _serif = new string[]{ "では、キラキラを使用して、新しいフレンズを呼び出してみましょう" }, 
									 _voice = new string []{ string.Empty} }},
		{ 8, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 9  , new SenarioControl(){ _serif = new string[]{ "素敵な仲間をスカウトできましたね！", 
															"キラキラを使用する以外にもスカウトの方法はありますが…", 
															"また次の機会に、ご説明させていただきます" }, 
									 _voice = new string []{ string.Empty, string.Empty, string.Empty } }},
		{ 10, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
	};

	//パーティチュートリアル用操作(ユーザーの操作して欲しいポイント)
	public enum PartySenarioEffect
	{
		/// <summary>
		/// Numbered 1 to 18 to match the keys of partySenarioData one for one. Only serif_1 to
		/// serif_4 (1, 7, 11, 17) map to dialogue entries; the other fourteen members map to effect
		/// entries, so 2 to 6 and 12 to 16 are runs of consecutive steps with no line between them.
		/// Example: ThirdCharaTapped is 9, and entry 9 is an effect entry.
		/// </summary>
		serif_1 = 1,
		PartyTabTapped,
		PartyOrganizationTapped,
		SecondPanelTapped,
		SecondCharaTapped,
		ShowSecondCharacter,
		/// <summary>
		/// serif_2 is 7 because five action steps (2 to 6) come before it. Values after serif_1 are
		/// implicit, so inserting or removing a member shifts every later value by one, and the
		/// pairing with partySenarioData keys holds only if the table is renumbered the same way.
		/// </summary>
		serif_2,
		ThirdPanelTapped,
		ThirdCharaTapped,
		ShowThirdCharacter,
		serif_3,
		ShowStatusBtn,
		ShowAccessoryEquipBtn,
		ShowFungAccessory,
		SelectFungAccessory,
		EquipFungAccessory,
		serif_4,
		/// <summary>
		/// TransHomeScene is 18, the last key in partySenarioData.
		/// </summary>
		TransHomeScene
	}

	//パーティシナリオのデータ
	public static Dictionary<int, SenarioControl> partySenarioData = new Dictionary<int, SenarioControl>()
	{
		{ 1  , new SenarioControl(){ _serif = new string[]{ "続いて、パーティの編成をしましょう！" }, 
									 _voice = new string []{ string.Empty  } }},
		{ 2, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 3, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 4, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 5, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 6, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 7  , new SenarioControl(){ _serif = new string[]{ "選択したフレンズがパーティに追加されました！", 
															"続いて、3人目のフレンズも追加してみて下さい" }, 
									 _voice = new string []{ string.Empty, string.Empty  } }},
		{ 8, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 9, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 10, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 11  , new SenarioControl(){ _serif = new string[]{ "これで3人のパーティが編成されました", 
															 "最大で5人までのパーティを編成できます", 
															 "スカウトで仲間を集めて、パーティに加えていきましょう", 
															 "続いて、先ほどバトルで獲得した、アクセサリを装備してみましょう" }, 
									  _voice = new string []{ string.Empty , string.Empty, string.Empty , string.Empty } }},
		{ 12, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 13, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 14, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 15, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 16, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 17  , new SenarioControl(){ _serif = new string[]{ "アクセサリを装備できました", 
															 "これは攻撃力をアップするアクセサリのようですね", 
															 "さまざまなアクセサリがありますから、探してみて下さいね" }, 
									  _voice = new string []{ string.Empty , string.Empty, string.Empty } }},
		{ 18, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
	};

	//クエストシナリオ用操作(ユーザーの操作して欲しいポイント)
	public enum QuestEffect
	{
		/// <summary>
		/// Numbered 1 to 17 against questSenarioData. From serif_1 to ShowQuestBtn, dialogue and
		/// effect steps alternate, so each serif_n sits at key 2n − 1; for example, serif_8 is 15.
		/// The last two members, ShowQuestBtn (16) and TransBattleScene (17), both map to effect
		/// entries, so the scenario ends with two action steps in a row.
		/// </summary>
		serif_1 = 1,
		ShowQuestTab,
		serif_2,
		ShowQuestIcon,
		serif_3,
		ShowQuestPanel,
		serif_4,
		ShowQuestInfo,
		serif_5,
		ShowDifficult,
		serif_6,
		ShowNormal,
		serif_7,
		ShowFrinendList,
		serif_8,
		ShowQuestBtn,
		TransBattleScene
	}

	//クエストシナリオのデータ
	public static Dictionary<int, SenarioControl> questSenarioData = new Dictionary<int, SenarioControl>()
	{
		{ 1  , new SenarioControl(){ _serif = new string[]{ "準備が整いましたね！", 
															"さっそく探検に出かけましょう",
															"クエストボタンをタップして下さい" }, 
									 _voice = new string []{ string.Empty, string.Empty, string.Empty  } }},
		{ 2, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 3  , new SenarioControl(){ _serif = new string[]{ "アイコンをタップしてみて下さい" }, 
									 _voice = new string []{ string.Empty  } }},
		{ 4, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 5  , new SenarioControl(){ _serif = new string[]{ "クエストが表示されましたね", 
															"表示されているパネルをタップしてみて下さい" }, 
									 _voice = new string []{ string.Empty , string.Empty } }},
		{ 6, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 7  , new SenarioControl(){ _serif = new string[]{ "ここでは、クエストの情報を確認したり…" }, 
									  _voice = new string []{ string.Empty  } }},
		{ 8, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 9  , new SenarioControl(){ _serif = new string[]{ "難易度の選択を行うことができます" }, 
									  _voice = new string []{ string.Empty  } }},
		{ 10, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 11  , new SenarioControl(){ _serif = new string[]{ "今回は難易度変更せずに、クエストに挑戦してみましょう" }, 
									  _voice = new string []{ string.Empty  } }},
		{ 12, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 13  , new SenarioControl(){ _serif = new string[]{ "次に、一緒に戦ってくれるお友達を選択しましょう" }, 
									  _voice = new string []{ string.Empty  } }},
		{ 14, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 15  , new SenarioControl(){ _serif = new string[]{ "準備が整いました。さあ、クエストに挑戦してみましょう" }, 
									   _voice = new string []{ string.Empty  } }},
		{ 16, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 17, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
	};

	//バトル面シナリオ用操作(自動操作・ユーザーの操作して欲しいポイント)
	public enum BattleEffect
	{
		/// <summary>
		/// The only step enum here that starts at 0, matching battleScenarioData1, the only table
		/// with a key 0. Its forty members cover keys 0 to 39, and every key in that range has an
		/// entry. Wait (0) maps to an effect entry. Here the kind of entry is read from the table,
		/// not the name: ShowSkillGauge (11) and Wave1Clear (14) both map to entries that carry
		/// lines.
		/// </summary>
		Wait,
		Serif1,
		ShowPanelTapped,
		Serif2,
		ShowPanelTapped2,
		Serif3,
		ShowPanelTapped3,
		Serif4,
		ShowKemonoPoint,
		Serif5,
		/// <summary>
		/// SkillGaugeMax (10) is an effect entry. It is followed by entries 11 and 12, which both
		/// carry lines, so two dialogue steps come back to back here: the first has one line, the
		/// second has three.
		/// </summary>
		SkillGaugeMax,
		ShowSkillGauge,
		Serif6,
		UseSkill,
		Wave1Clear,
		Wave1ClearWait,
		Serif7,
		UseServalSkill,
		Serif8,
		/// <summary>
		/// UseHigumaSkill (19) and UseKemolink (20) both map to effect entries, so two action steps
		/// follow Serif8 with no dialogue between them.
		/// </summary>
		UseHigumaSkill,
		UseKemolink,
		Serif9,
		Wave2Clear,
		Serif10,
		BossSkill,
		Serif11,
		BossSkillStart,
		Serif12,
		/// <summary>
		/// ServalAvoid (28), HigumaAvoid (29) and Avoid (30) are three consecutive effect entries,
		/// the longest run without dialogue in battleScenarioData1. ServalAdvance and HigumaAdvance
		/// (32, 33) form another such run.
		/// </summary>
		ServalAvoid,
		HigumaAvoid,
		Avoid,
		Serif13,
		ServalAdvance,
		HigumaAdvance,
		Serif14,
		/// <summary>
		/// The table declares key 36 before key 35. Lookups go by key, so (int)GetAccessory still
		/// finds entry 35 and WinObjectDestroy finds entry 36.
		/// </summary>
		GetAccessory,
		WinObjectDestroy,
		Serif15,
		Wave3Clear,
		/// <summary>
		/// NextScene is 39, the last key in battleScenarioData1; entries 38 and 39 are both effect
		/// entries.
		/// </summary>
		NextScene,
	}
	//バトル面シナリオ用操作(自動操作・ユーザーの操作して欲しいポイント)
	public enum BattleEffect2
	{
		/// <summary>
		/// Runs from 1 to 26 and pairs with battleScenarioData2, whose keys are exactly 1 to 26.
		/// Members whose names begin with Serif map to the eight dialogue entries (1, 3, 8, 11, 15,
		/// 17, 21, 24), and the other eighteen members map to effect entries. The digits in a name
		/// are not its value: Serif2_2 is 17.
		/// </summary>
		Serif1_1 = 1,
		Skip1_1,
		Serif1_2,
		/// <summary>
		/// ShowPanelTapped1 to ShowPanelTapped3 (4 to 6), together with Skip1_2 (7), form four
		/// effect entries in a row between the lines at keys 3 and 8.
		/// </summary>
		ShowPanelTapped1,
		ShowPanelTapped2,
		ShowPanelTapped3,
		Skip1_2,
		Serif1_3,
		ShowPanelFriend,
		Skip1_3,
		Serif1_4,
		Skip1_4,
		WaveClear1,
		ShowKemonoButton,
		Serif2_1,
		ShowKemonoPoint,
		Serif2_2,
		Skip2_1,
		Skip2_2,
		WaveClear2,
		Serif3_1,
		Skip3_1,
		Skip3_2,
		Serif3_2,
		Skip3_3,
		/// <summary>
		/// WaveClear3 is 26, the last key in battleScenarioData2; entries 25 and 26 are both effect
		/// entries.
		/// </summary>
		WaveClear3,
	}

	//現在のシナリオナンバー
	private static int _senarioNo = 0;
	/// <summary>
	/// A pass-through to the static _senarioNo, so there is one value for the whole process,
	/// whichever scenario is running. It starts at 0, which is a key only in battleScenarioData1.
	/// In every other table, the dictionary indexer throws KeyNotFoundException for key 0, and
	/// TryGetValue returns false.
	/// </summary>
	public static int SenarioNo
	{
		get { return _senarioNo; }
		// Stores any int without a range check. A value past the last key of the table in use,
		// such as 11 for the scout table, is kept as is.
		set { _senarioNo = value; }
	}

	//現在のセリフナンバー
	private static int _serifNo = 0;
	/// <summary>
	/// Same pattern as SenarioNo, with its own field starting at 0. In every entry, _serif and
	/// _voice have equal length, so one index reaches a line and its voice key together. Example:
	/// index 2 of battleScenarioData1 entry 1 gives the third line and voice key "7000_0030".
	/// Effect entries hold one element, so only index 0 exists in them.
	/// </summary>
	public static int SerifNo
	{
		get { return _serifNo; }
		// No bound is checked here. Valid indexes depend on the entry, from 0 to 0 for a one-line
		// entry up to 0 to 9 for build-up entry 14.
		set { _serifNo = value; }
	}

	//バトルシナリオのデータ
	public static Dictionary<int, SenarioControl> battleScenarioData1 = new Dictionary<int, SenarioControl>()
	{
		{
			0,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			1,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"モンスターを撃退します！",
					"[000000]最初に[ff0000]フレンズのパネルをタップ[000000]して下さい",
					"タップされたフレンズが出撃します！"
				}, 
				_voice = new string[] { "7000_0010", "7000_0020", "7000_0030" }
			}
		},
		{
			2,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			3,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"その調子です！",
					"さらにモンスターが接近中のようです",
					"[000000]こちらも[ff0000]仲間のフレンズを呼び出しましょう[000000]",
					"ヒグマさん、出番です！"
				}, 
				_voice = new string[] { "7000_0040", "7000_0050", "7000_0060", "7000_0070" }
			}
		},
		{
			4,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			5,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"お見事です！",
					"でも、敵から攻撃を受けてしまいましたね",
					"[000000]攻撃を受けてしまったとき、キャラクターパネルをタップすることで、[ff0000]体力を回復することができます[000000]"
				}, 
				_voice = new string[] { "7000_0080", "7000_0090", "7000_0100" }
			}
		},
		{
			6,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			7,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"タップすることで、サーバルさんのHP（体力）が回復しました！",
					"さらにランクアップし、最大HPとATK（攻撃力）が上昇しました"
				}, 
				_voice = new string[] { "7000_0110", "7000_0120" }
			}
		},
		{
			8,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			9,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"ランクアップには、KP（けもパワー）を消費するので注意して下さい",
					"KPは時間とともに少しずつ増え敵を倒すと大きく増えます",
					"！\u3000また敵が出現しましたよ！"
				}, 
				_voice = new string[] { "7000_0130", "7000_0140", "7000_0150" }
			}
		},
		{
			10,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			11,
			new SenarioControl()
			{
				_serif = new string[] { "サーバルさんのスキルゲージが溜まったのが分かりますか？" }, 
				_voice = new string[] { "7000_0160" }
			}
		},
		{
			12,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"スキルゲージは一定時間で溜まっていきます",
					"[000000]ゲージが溜まりきった後は、KPを消費して「[ff0000]スキル[000000]」が使用可能です",
					"さっそく使ってみましょう"
				}, 
				_voice = new string[] { "7000_0170", "7000_0180", "7000_0190" }
			}
		},
		{
			13,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			14,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"強力なスキルが命中しました！",
					"これでこの場所のモンスターはすべて倒せたようです！",
					"次の場所に向かいましょう"
				}, 
				_voice = new string[] { "7000_0200", "7000_0210", "7000_0220" }
			}
		},
		{
			15,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			16,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"強力な敵が、2体も出現しました！",
					"[000000]ここは「[ff0000]けもリンク[000000]」で撃退しましょう！",
					"先ほどと同じように、サーバルさんのスキルを、使用してみましょう"
				}, 
				_voice = new string[] { "7000_0230", "7000_0240", "7000_0250" }
			}
		},
		{
			17,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			18,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"さらに、仲間のフレンズも連続してスキルを使用することができます",
					"[000000]これが「[ff0000]けもリンク[000000]」です！"
				}, 
				_voice = new string[] { "7000_0260", "7000_0270" }
			}
		},
		{
			19,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			20,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			21,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"すごい威力でしたね！",
					"けもリンクは、二人以上で連続してスキルを発動することで発生します",
					"リンクが長く続くほど、たくさんの敵に攻撃でき、スキルの効果も強くなります！",
					"ここぞというときに使っていくとよいでしょう"
				}, 
				_voice = new string[] { "7000_0280", "7000_0290", "7000_0300", "7000_0310" }
			}
		},
		{
			22,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			23,
			new SenarioControl()
			{
				_serif = new string[] { "強力な敵の気配を感じます！", "注意して下さい！" }, 
				_voice = new string[] { "7000_0320", "7000_0330" }
			}
		},
		{
			24,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			25,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"大丈夫ですかっ！？",
					"ボスモンスターは強力な「モンスタースキル」を使用します",
					"非常に危険な攻撃ですが",
					"下がって回避することができます。やってみましょう"
				}, 
				_voice = new string[] { "7000_0340", "7000_0350", "7000_0360", "7000_0370" }
			}
		},
		{
			26,
			new SenarioControl()
			{
				_effect = true,
				_serif = new string[] { string.Empty },
				_voice = new string[] { string.Empty }
			}
		},
		{
			27,
			new SenarioControl()
			{
				_serif = new string[] { "今ですっ！！\u3000急いで回避しましょう！" },
				_voice = new string[] { "7000_0380" }
			}
		},
		{
			28,
			new SenarioControl()
			{
				_effect = true,
				_serif = new string[] { string.Empty },
				_voice = new string[] { string.Empty }
			}
		},
		{
			29,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			30,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			31,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"モンスターの攻撃は、後退して回避することができます",
					"危険なモンスタースキルは必ず回避しましょう",
					"再び前進して、自由に攻撃してみましょう"
				}, 
				_voice = new string[] { "7000_0390", "7000_0400", "7000_0410" }
			}
		},
		{
			32,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			33,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			34,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"モンスターが宝箱を落としたようです！",
					"ボスや大型のモンスターを撃破すると、宝箱を落とすことがあります",
					"何が入っているのでしょうか？"
				}, 
				_voice = new string[] { "7000_0420", "7000_0430", "7000_0440" }
			}
		},
		{
			36,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			35,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			37,
			new SenarioControl()
			{
				_serif = new string[]
				{
					"素敵なアクセサリを手に入れました！",
					"後で装備させてあげましょうね"
				}, 
				_voice = new string[] { "7000_0450", "7000_0460" }
			}
		},
		{
			38,
			new SenarioControl()
			{
				_effect = true, 
				_serif = new string[] { string.Empty }, 
				_voice = new string[] { string.Empty }
			}
		},
		{
			39,
			new SenarioControl()
			{
				_effect = true,
				_serif = new string[] { string.Empty },
				_voice = new string[] { string.Empty }
			}
		},
	};

	//育成面演出シナリオ用操作(自動操作・ユーザーの操作して欲しいポイント)
	public enum BuildupEffect
	{
		/// <summary>
		/// Numbered 1 to 17 against buildupSenarioData. Dialogue entries sit at serif_1 to serif_7
		/// (1, 4, 7, 10, 12, 14, 16), and every other member maps to an effect entry. Entry 14
		/// (serif_6) is the longest in this class, with ten lines and ten voice keys. All voice
		/// keys in this table are empty strings.
		/// </summary>
		serif_1 = 1,
		ShowPartyTab,
		ShowBuildUpBtn,
		serif_2,
		ShowPanel,
		ShowBuildUpWindow,
		serif_3,
		ShowLevelUpBtn,
		ShowBuildUpDone,
		serif_4,
		ShowSlideBar,
		serif_5,
		TransHomeScene,
		serif_6,
		ShowPresentBox,
		serif_7,
		/// <summary>
		/// This member is reached as BuildupEffect.TutorialEnd, so it does not clash with the
		/// static int TutorialEnd of the outer class. Its value is 17, the last key of
		/// buildupSenarioData, not 9999.
		/// </summary>
		TutorialEnd,
	}

	//育成面演出シナリオのデータ
	public static Dictionary<int, SenarioControl> buildupSenarioData = new Dictionary<int, SenarioControl>()
	{		
		{ 1  , new SenarioControl(){ _serif = new string[]{ "バトルのコツは、つかめましたか？", 
															"この先、より強力なモンスターが出現するかもしれません",
															"[000000]バトルで得た「[ff0000]ストックEXP[000000]」を使用して、フレンズを強化してみましょう"}, 
									 _voice = new string []{ string.Empty, string.Empty, string.Empty } }},
		{ 2, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 3, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 4  , new SenarioControl(){ _serif = new string[]{ "今回はサーバルさんを強化してみましょう" }, 
									 _voice = new string []{ string.Empty } }},
		{ 5, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 6, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 7  , new SenarioControl(){ _serif = new string[]{ "強化は、バトルで獲得したストックEXPを使用します", 
															"表示されているボタンをタップしてみて下さい" }, 
									 _voice = new string []{ string.Empty, string.Empty } }},
		{ 8, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 9, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 10  , new SenarioControl(){ _serif = new string[]{ "レベルアップに成功しました！" }, 
													   _voice = new string []{ string.Empty } }},
		{ 11, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 12  , new SenarioControl(){ _serif = new string[]{ "スライドバーを利用して、一気にレベルを上げることもできます", 
															 "たくさんのストックEXPを手に入れることがあったら、試してみて下さいね" }, 
									  _voice = new string []{ string.Empty, string.Empty } }},
		{ 13, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 14  , new SenarioControl(){ _serif = new string[]{ "おつかれさまでした", 
															 "私から説明させていただくことは以上となります", 
															 "これから先も、困ったことがありましたら、私がお教えします", 
															 "分からないことがあったら、メニュー画面から、「ヘルプ」を選択して下さい",
															 "あ…そうそう",
															 "あなたを慕って来てくれたフレンズの方がいるようです",
															 "すでにパーティに参加してもらっていますので",
															 "パーティ編成で確認してみて下さいね",
															 "また、あなたの旅の始まりを記念してプレゼントをお贈りさせていただきました",
															 "プレゼントボックスを確認してみて下さいね" }, 
									  _voice = new string []{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
							 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty } }},
		{ 15, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
		{ 16  , new SenarioControl(){ _serif = new string[]{ "スカウトチケットとゴールドをお渡ししておきますので", 
															 "まずは、スカウトで仲間を集めるとよいでしょう", 
															 "では、引き続き探検を続けましょう！" }, 
									  _voice = new string []{ string.Empty, string.Empty, string.Empty } }},
		{ 17, new SenarioControl(){ _effect = true, 
								   _serif = new string[]{ string.Empty }, 
								   _voice = new string []{ string.Empty} } },
	};

	//バトルシナリオのデータ
	public static Dictionary<int, SenarioControl> battleScenarioData2 = new Dictionary<int, SenarioControl>()
	{
		{ 1  , new SenarioControl(){ _serif = new string[]{ "[000000]これが私たちの移動手段であり基地でもある、[ff0000]ジャパリバス[000000]です",
		                                                    "ジャパリバスが破壊されてしまうと、クエストを続けられなくなってしまいます" }, 
		                             _voice = new string []{ "7000_0470", "7000_0480" } }},
		{ 2, new SenarioControl(){ _effect = true, 
		                           _serif = new string[]{ string.Empty }, 
		                           _voice = new string []{ string.Empty} } },
		{ 3  , new SenarioControl(){ _serif = new string[]{ "この部分が「デッドライン」となります",
															"デッドラインを突破されてしまうと、バスが破壊され、敗北となります" ,
															"突破されないように注意しましょう" ,
															"では、パネルをタップし、フレンズたちを出撃させてください" ,
															"モンスターたちを倒しましょう" }, 
									 _voice = new string []{ "7000_0490", "7000_0500", "7000_0510", "7000_0520", "7000_0530" } }},
		{ 4, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 5, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 6, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 7, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 8  , new SenarioControl(){ _serif = new string[]{ "敵モンスターがたくさん出現しました！", 
															"このようなときは、こちらも味方を呼んで対抗しましょう" ,
															"フレンドボタンをタップしてみて下さい" }, 
									 _voice = new string []{ "7000_0540", "7000_0550", "7000_0560" } }},
		{ 9, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 10, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 11  , new SenarioControl(){ _serif = new string[]{ "強力な助っ人でしたね！", 
															 "戦闘中、一度だけ、あなたのお友達のパーティを呼ぶことができます" ,
															 "いざというときは、迷わず助けてもらいましょう" }, 
									  _voice = new string []{ "7000_0570", "7000_0580", "7000_0590" } }},
		{ 12, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 13, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 14, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 15  , new SenarioControl(){ _serif = new string[]{ "ところでこちらのボタンにはお気づきですか？" ,
															 "[000000]この「[ff0000]けものアップボタン[000000]」はタップすることで「けものLV」が上昇し" ,
															 "敵から得られるKPと、KPの自然回復量を増加させることができます" }, 
									  _voice = new string []{ "7000_0600", "7000_0610", "7000_0620" } }},
		{ 16, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 17  , new SenarioControl(){ _serif = new string[]{ "ただし、KPを消費するので注意して下さいね" ,
															 "もし、フレンズがやられてしまっても、KPがあれば再出撃させることが可能です" ,
															 "フレンズ達の出撃、Rankアップ、スキル、けものアップ……" ,
															 "KPをうまく使い分けることが、勝利へのカギなのです！" ,
															 "さあ、まだモンスターが潜んでいるようです……" ,
															 "ここからは自由に戦ってみて下さい" }, 
									  _voice = new string []{ "7000_0630", "7000_0640", "7000_0650", "7000_0660", "7000_0670" , "7000_0680" } }},
		{ 18, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 19, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 20, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 21  , new SenarioControl(){ _serif = new string[]{ "こ…これは！\u3000サーバルさんの姿をしたモンスターが…" ,
															 "どういうことでしょうか？" ,
															 "攻撃をしてくるようです、こちらも応戦しましょう！" }, 
									  _voice = new string []{ "7000_0690", "7000_0700" , "7000_0710" } }},
		{ 22, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 23, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 24, new SenarioControl(){ _serif = new string[]{ "！",
															 "これは非常に興味深い現象ですね……" ,
															 "サーバルさんに力がみなぎってくるようです" ,
															 "どのような現象かは調査する必要がありますが" ,
															 "[000000]どうやら自分と同じ姿かたちをしたものを見つけると、フレンズたちが[ff0000]限界を超えて強くなれる[000000]ようです",
														 "きっとあなたの力になるはず。積極的に探していきたいですね" }, 
							  _voice = new string []{ "7000_0720", "7000_0730", "7000_0740" , "7000_0750", "7000_0760", "7000_0770" } }},
		{ 25, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
		{ 26, new SenarioControl(){ _effect = true, 
			                       _serif = new string[]{ string.Empty }, 
			                       _voice = new string []{ string.Empty} } },
	};
}
