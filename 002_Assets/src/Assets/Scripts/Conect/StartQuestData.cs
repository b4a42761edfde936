/*
 * Parses the quest start response into a tree of nested classes: the quest token, the quest master
 * with its waves, each wave's enemies and their drops, the deck characters and the supporters.
 * Parsing runs top-down through constructors. StartQuestData builds QuestInfoData and
 * MstQuestData, MstQuestData builds one MstWaveData per key of mstWave, each wave builds an
 * EnemyListData per enemyList entry, and each enemy builds a DropData per drop entry. Every key is
 * read with the indexer and parsed with int.Parse or invariant-culture float.Parse, so any missing
 * key or bad number throws out of the outermost constructor.
 */
using System.Collections.Generic;
using LitJson;
using System.Globalization;

/// <summary>
/// クエスト開始で受け取るデータ(startQuest)
/// </summary>
public class StartQuestData {

	/// <summary>
	/// クエスト情報(終了通信で返すトークン)
	/// </summary>
	public class QuestInfoData {
		/// <summary>
		/// Held as the raw string of questInfo.token with no checks.
		/// </summary>
		public string Token;

		public QuestInfoData(JsonData jsonData) {
			Token = jsonData["token"].ToString();
		}
	}

	/// <summary>
	/// クエストマスタ
	/// </summary>
	public class MstQuestData {

		/// <summary>
		/// ウェーブ
		/// </summary>
		public class MstWaveData {

			/// <summary>
			/// 敵
			/// </summary>
			public class EnemyListData {

				/// <summary>
				/// ドロップ(サーバで確定済み)
				/// </summary>
				public class DropData {
					public int Type;
					public int TypeValue;
					public int Amount;
					public int AddAmount;
					public int size;
					public int color;

					/// <summary>
					/// Every drop key is read as an integer, so a missing key or a value with a
					/// decimal point throws.
					/// </summary>
					public DropData(JsonData jsonData) {
						Type = int.Parse(jsonData["type"].ToString());
						TypeValue = int.Parse(jsonData["typeValue"].ToString());
						Amount = int.Parse(jsonData["amount"].ToString());
						AddAmount = int.Parse(jsonData["addAmount"].ToString());
						size = int.Parse(jsonData["size"].ToString());
						color = int.Parse(jsonData["color"].ToString());
					}

					/// <param name="rate">ドロップ率(確定済みなので保持しない)</param>
					/// <param name="flg">未使用</param>
					public DropData(float rate, int type, int typeValue, int amount, int addAmount, int size, int color, int flg) {
						// Builds a drop in code rather than from JSON: rate and flg are accepted
						// but not stored, so only the six remaining arguments reach the fields.
						Type = type;
						TypeValue = typeValue;
						Amount = amount;
						AddAmount = addAmount;
						this.size = size;
						this.color = color;
					}
				}

				public int Id;
				public int ResourceId;
				public int WeakAttribute;
				public int SameAttackCount;
				public int Gold;
				public int Exp;
				public int BossFlg;
				public int Size;
				public int Hp;
				public int Attack;
				public float KnockBack;
				public float Weight;
				public float AttackSpeed;
				public float MoveSpeed;
				public float Reach;
				public float AttackRange;
				public float DamagedRate;
				public int AttackType;
				public List<int> SkillId = new List<int>();
				public string EffectSkillType;
				public List<DropData> Drop = new List<DropData>();

				/// <summary>
				/// All enemy stats come from one enemyList element; counts and ids are ints, and
				/// the movement and range stats are floats parsed with InvariantCulture.
				/// </summary>
				public EnemyListData(JsonData jsonData) {
					Id = int.Parse(jsonData["id"].ToString());
					ResourceId = int.Parse(jsonData["resourceId"].ToString());
					WeakAttribute = int.Parse(jsonData["weakAttribute"].ToString());
					SameAttackCount = int.Parse(jsonData["sameAttackCount"].ToString());
					Gold = int.Parse(jsonData["gold"].ToString());
					Exp = int.Parse(jsonData["exp"].ToString());
					BossFlg = int.Parse(jsonData["bossFlg"].ToString());
					Size = int.Parse(jsonData["size"].ToString());
					Hp = int.Parse(jsonData["hp"].ToString());
					Attack = int.Parse(jsonData["attack"].ToString());
					KnockBack = float.Parse(jsonData["knockBack"].ToString(), CultureInfo.InvariantCulture);
					Weight = float.Parse(jsonData["weight"].ToString(), CultureInfo.InvariantCulture);
					AttackSpeed = float.Parse(jsonData["attackSpeed"].ToString(), CultureInfo.InvariantCulture);
					MoveSpeed = float.Parse(jsonData["moveSpeed"].ToString(), CultureInfo.InvariantCulture);
					Reach = float.Parse(jsonData["reach"].ToString(), CultureInfo.InvariantCulture);
					AttackRange = float.Parse(jsonData["attackRange"].ToString(), CultureInfo.InvariantCulture);
					DamagedRate = float.Parse(jsonData["damagedRate"].ToString(), CultureInfo.InvariantCulture);
					AttackType = int.Parse(jsonData["attackType"].ToString());
					// skillId arrives as one comma-separated string: "3,,7" splits into "3", ""
					// and "7" and gives SkillId [3, 7], while "" gives an empty list; a
					// non-numeric piece throws.
					string[] skillIds = jsonData["skillId"].ToString().Split(',');
					for (int i = 0; i < skillIds.Length; i++) {
						if (0 < skillIds[i].Length) {
							SkillId.Add(int.Parse(skillIds[i]));
						}
					}
					EffectSkillType = jsonData["effectSkillType"].ToString();
					// Each element of the drop array becomes one DropData in array order; an empty
					// array leaves Drop empty.
					for (int i = 0; i < jsonData["drop"].Count; i++) {
						Drop.Add(new DropData(jsonData["drop"][i]));
					}
				}
			}

			public int Bgm;
			public List<EnemyListData> EnemyList = new List<EnemyListData>();

			public MstWaveData(JsonData jsonData) {
				Bgm = int.Parse(jsonData["bgm"].ToString());
				// Enemies are appended in enemyList order, each parsed by EnemyListData.
				for (int i = 0; i < jsonData["enemyList"].Count; i++) {
					EnemyList.Add(new EnemyListData(jsonData["enemyList"][i]));
				}
			}
		}

		public int FieldId;
		public int Night;
		public int FieldGimmick;
		public int WinCond;
		public int Story;
		public int StartAdvId;
		public int EndAdvId;
		public int PlayerExp;
		public int ParkCoin;
		/// <summary>
		/// The only float in the quest master, parsed with InvariantCulture so a '.' decimal
		/// separator works in every locale.
		/// </summary>
		public float KpCalculateCoefficient;
		/// <summary>
		/// key:ウェーブID(出現順)
		/// </summary>
		public Dictionary<int, MstWaveData> MstWave = new Dictionary<int, MstWaveData>();

		public MstQuestData(JsonData jsonData) {
			FieldId = int.Parse(jsonData["fieldId"].ToString());
			Night = int.Parse(jsonData["night"].ToString());
			FieldGimmick = int.Parse(jsonData["fieldGimmick"].ToString());
			WinCond = int.Parse(jsonData["winCond"].ToString());
			Story = int.Parse(jsonData["story"].ToString());
			StartAdvId = int.Parse(jsonData["startAdvId"].ToString());
			EndAdvId = int.Parse(jsonData["endAdvId"].ToString());
			PlayerExp = int.Parse(jsonData["playerExp"].ToString());
			ParkCoin = int.Parse(jsonData["parkCoin"].ToString());
			KpCalculateCoefficient = float.Parse(jsonData["kpCalculateCoefficient"].ToString(), CultureInfo.InvariantCulture);
			// mstWave is a JSON object keyed by wave id strings, so {"1":{...},"2":{...}} becomes
			// MstWave[1] and MstWave[2]. A non-numeric key throws, and keys such as "01" and "1"
			// map to the same entry, with the later one replacing the earlier.
			foreach (string waveId in jsonData["mstWave"].Keys) {
				MstWave[int.Parse(waveId)] = new MstWaveData(jsonData["mstWave"][waveId]);
			}
		}
	}

	/// <summary>
	/// 出撃デッキのキャラクター
	/// </summary>
	public class DeckInfoData {
		public int Id;
		public int MstId;
		public int Attribute;
		public int Cost;
		public int SameAttackCount;
		public int Hp;
		public int Attack;
		public float KnockBack;
		public float Weight;
		public float AttackSpeed;
		public float MoveSpeed;
		public float Reach;
		public float AttackRange;
		public float SkillChargeSpeed;
		public int SkillId;

		/// <summary>
		/// Deck entries carry their own stats, with SkillChargeSpeed as a float and SkillId as a
		/// single int rather than a list as on enemies.
		/// </summary>
		public DeckInfoData(JsonData jsonData) {
			Id = int.Parse(jsonData["id"].ToString());
			MstId = int.Parse(jsonData["mstId"].ToString());
			Attribute = int.Parse(jsonData["attribute"].ToString());
			Cost = int.Parse(jsonData["cost"].ToString());
			SameAttackCount = int.Parse(jsonData["sameAttackCount"].ToString());
			Hp = int.Parse(jsonData["hp"].ToString());
			Attack = int.Parse(jsonData["attack"].ToString());
			KnockBack = float.Parse(jsonData["knockBack"].ToString(), CultureInfo.InvariantCulture);
			Weight = float.Parse(jsonData["weight"].ToString(), CultureInfo.InvariantCulture);
			AttackSpeed = float.Parse(jsonData["attackSpeed"].ToString(), CultureInfo.InvariantCulture);
			MoveSpeed = float.Parse(jsonData["moveSpeed"].ToString(), CultureInfo.InvariantCulture);
			Reach = float.Parse(jsonData["reach"].ToString(), CultureInfo.InvariantCulture);
			AttackRange = float.Parse(jsonData["attackRange"].ToString(), CultureInfo.InvariantCulture);
			SkillChargeSpeed = float.Parse(jsonData["skillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
			SkillId = int.Parse(jsonData["skillId"].ToString());
		}
	}

	/// <summary>
	/// 助っ人
	/// </summary>
	public class SupporterInfoData {

		/// <summary>
		/// 助っ人のキャラクター
		/// </summary>
		public class UserCharacterData {
			public int MstId;
			public int Lv;
			public int Hp;
			public int Attack;
			public int CostumeId;
			public int CostumeColor;

			/// <summary>
			/// Supporter characters carry only level, HP, attack and costume data, all as ints.
			/// </summary>
			public UserCharacterData(JsonData jsonData) {
				MstId = int.Parse(jsonData["mstId"].ToString());
				Lv = int.Parse(jsonData["lv"].ToString());
				Hp = int.Parse(jsonData["hp"].ToString());
				Attack = int.Parse(jsonData["attack"].ToString());
				CostumeId = int.Parse(jsonData["costumeId"].ToString());
				CostumeColor = int.Parse(jsonData["costumeColor"].ToString());
			}
		}

		public UserCharacterData UserCharacter;

		/// <summary>
		/// Each supporter wraps only its userCharacter object; other keys of the supporter entry
		/// are not read.
		/// </summary>
		public SupporterInfoData(JsonData jsonData) {
			UserCharacter = new UserCharacterData(jsonData["userCharacter"]);
		}
	}

	public QuestInfoData QuestInfo;
	public MstQuestData MstQuest;
	/// <summary>
	/// Both lists start empty and are filled in JSON array order by the constructor.
	/// </summary>
	public List<DeckInfoData> DeckInfo = new List<DeckInfoData>();
	public List<SupporterInfoData> SupporterInfo = new List<SupporterInfoData>();
	/// <summary>
	/// 開始時のけものポイント
	/// </summary>
	public int InitKp;
	/// <summary>
	/// 助っ人を呼べるまでの秒数
	/// </summary>
	public int SupporterJoinTime;

	/// <summary>
	/// Parsing order is questInfo, mstQuest, deckInfo, supporterInfo, then the two integers, so the
	/// first bad value stops everything after it and the constructor throws.
	/// </summary>
	public StartQuestData(JsonData jsonData) {
		QuestInfo = new QuestInfoData(jsonData["questInfo"]);
		MstQuest = new MstQuestData(jsonData["mstQuest"]);
		for (int i = 0; i < jsonData["deckInfo"].Count; i++) {
			DeckInfo.Add(new DeckInfoData(jsonData["deckInfo"][i]));
		}
		for (int i = 0; i < jsonData["supporterInfo"].Count; i++) {
			SupporterInfo.Add(new SupporterInfoData(jsonData["supporterInfo"][i]));
		}
		InitKp = int.Parse(jsonData["initKp"].ToString());
		SupporterJoinTime = int.Parse(jsonData["supporterJoinTime"].ToString());
	}
}
