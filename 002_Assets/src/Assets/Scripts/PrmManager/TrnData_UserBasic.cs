/*
 * Holds the player's session state as process-wide static fields: single records such as
 * trnUserBasic, and int-keyed dictionaries and lists for items, characters, decks, quests, friends
 * and raids. Other code reads and writes these directly; CloseButton, for example, indexes
 * trnUserDeck with trnUserBasic.activeDeckNo. synchroItemToUserBasic moves a few item counts out
 * of trnUserItem into trnUserBasic fields, so trnUserBasic must be set before it runs.
 */
using System.Collections.Generic;
using LitJson;

static public class UserData
{
		public static TrnUserStatic trnUserStatic;
		
		public static TrnUserBasic trnUserBasic;
		
		public static TrnMypageMarquee trnMypageMarquee;
		
		public static TrnMypageLogin trnMypageLogin;
	
		public static BoxLoginBonus boxLoginBonus;
		
		public static SelectBoxLoginBonus selectBoxLoginBonus;
		
		public static TrnMypageNoticeInfo trnMypageNoticeInfo;
		
		public static TrnMypageFriendInfo trnMypageFriendInfo;
		
		public static TrnLimitBreak trnLimitBreak;
		
		public static Dictionary<int, TrnUserItem> trnUserItem = new Dictionary<int, TrnUserItem>();
		
		public static Dictionary<int, TrnUserCharacter> trnUserCharacter = new Dictionary<int, TrnUserCharacter>();
	
		public static Dictionary<int, TrnUserAccessory> trnUserAccessory = new Dictionary<int, TrnUserAccessory>();
	
		public static Dictionary<int, TrnUserCostume> trnUserCostume = new Dictionary<int, TrnUserCostume>();
	
		/// <summary>
		/// Uses the same TrnUserQuest type as trnUserQuest below, so its values are area maps
		/// parsed the same way.
		/// </summary>
		public static Dictionary<int, TrnUserQuest> trnUserBattle = new Dictionary<int, TrnUserQuest>();
	
		public static Dictionary<int, TrnUserBus> trnUserBus = new Dictionary<int, TrnUserBus>();
	
		public static List<SpecialLoginBonus> specialLoginBonus = new List<SpecialLoginBonus>();
	
		public static Dictionary<int, TrnUserDeck> trnUserDeck = new Dictionary<int, TrnUserDeck>();
	
		public static Dictionary<int,TrnUserQuest> trnUserQuest = new Dictionary<int, TrnUserQuest>();
	
		/// <summary>
		/// Three levels of int keys; a lookup needs a key at each level, or ContainsKey checks on
		/// the way down.
		/// </summary>
		public static Dictionary<int,Dictionary<int,Dictionary<int,TrnUserClearQuestDifficulty>>> trnUserClearQuestDifficulty = new Dictionary<int, Dictionary<int,Dictionary<int, TrnUserClearQuestDifficulty>>>();
	
		public static Dictionary<int,Dictionary<int,TrnUserClearCharacterStoryQuest>> trnUserClearCharacterStoryQuest = new Dictionary<int,Dictionary<int,TrnUserClearCharacterStoryQuest>>();

		public static MissionData missionData;
	
		public static string missionRewardItem;

		public static Dictionary<int,TrnPresent> trnPresentList = new Dictionary<int,TrnPresent>();

		public static Dictionary<int,TrnUserBusLevel> trnUserBusLevel = new Dictionary<int,TrnUserBusLevel>();

		public static int mapId = -1;
		
		public static int areaId = -1;

		public static int questId = -1;

		public static int questCharaId = 0;

		public static StoryShowProgress storyShowProgress;

		public static Dictionary<int,TrnFriendList> trnFriendList = new Dictionary<int, TrnFriendList>();

		public static Dictionary <int,TrnFriendNotice> trnFriendNotice = new Dictionary <int,TrnFriendNotice>();

		public static Dictionary<int,TrnFriendRequest> trnFriendRequest = new Dictionary<int,TrnFriendRequest>();

		public static Dictionary<int,TrnSearchFriendList> trnSearchFriendList = new Dictionary<int,TrnSearchFriendList>();
		
		public static List<LevelMissionData> levelMissionList = new List<LevelMissionData>();
	
		public static float levelMissionAchievement = 0f;

		public static bool  newDrawAreaMapScene;

		public static float battleSpeed;
	
	
		/// <summary>
		/// Copies the counts of item ids 1, 5, 6 and 4 into gold, parkCoin, ticket and stockExp on
		/// trnUserBasic and removes those entries, so after the call those ids never remain in
		/// trnUserItem. An absent id leaves its field unchanged, and a second call changes nothing.
		/// For example, with entries {1: count 500, 2: count 3}, gold becomes 500 and only id 2 is
		/// left. trnUserBasic must be non-null whenever any of these ids is present.
		/// </summary>
		public static void synchroItemToUserBasic(){
			
			int goldMstId = 1;
			
			if(trnUserItem.ContainsKey(goldMstId)){
				trnUserBasic.gold = trnUserItem[goldMstId].count;
				trnUserItem.Remove(goldMstId);
			}
			
			int parkCoinMstId = 5;
			
			if(trnUserItem.ContainsKey(parkCoinMstId)){
				trnUserBasic.parkCoin = trnUserItem[parkCoinMstId].count;
				trnUserItem.Remove(parkCoinMstId);
			}
			
			int stoneMstId = 6;
			
			if(trnUserItem.ContainsKey(stoneMstId)){
				trnUserBasic.ticket = trnUserItem[stoneMstId].count;
				trnUserItem.Remove(stoneMstId);
			}
			
			int stockExpMstId = 4;

			if(trnUserItem.ContainsKey(stockExpMstId)){
				trnUserBasic.stockExp = trnUserItem[stockExpMstId].count;
				trnUserItem.Remove(stockExpMstId);
			}
		}
	
		
		public static List<TrnRaidList> trnRaidList = new List<TrnRaidList>();


		public static Dictionary<int, TrnFriendList> SupporterList = new Dictionary<int, TrnFriendList>();

		public static Dictionary <int,TrnFriendNotice> SupporterNoraList = new Dictionary <int,TrnFriendNotice>();

		public static Dictionary<int,string> haveMembers = new Dictionary<int,string>();
}
