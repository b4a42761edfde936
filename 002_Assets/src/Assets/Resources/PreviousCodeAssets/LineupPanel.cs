/*
 * Fills one cell of the reward lineup from an MstLoginReward: a count label and the icon for its
 * reward type, with extra layers for characters and a size tag for costumes. An unknown type
 * deactivates the whole cell.
 */
using UnityEngine;

public class LineupPanel : MonoBehaviour
{
	[SerializeField] private UI2DSprite Item;
	[SerializeField] private UI2DSprite Circle;
	[SerializeField] private UI2DSprite Base;
	[SerializeField] private UI2DSprite Rare;
	[SerializeField] private UILabel Size;
	[SerializeField] private UILabel Num;
	
	public void setLineup (MstLoginReward reward)
	{
		// Amount 2 of AllAmount 5 reads "×2/5".
		Num.text = string.Format ("×{0}/{1}", reward.Amount, reward.AllAmount);
		
		switch ((GameSettings.ItemRewardType) reward.Type)
		{
		// Base, Circle and Rare are switched on only for characters; other types leave them as the
		// prefab has them.
		case GameSettings.ItemRewardType.CHARACTER:
			Base.gameObject.SetActive (true);
			Circle.gameObject.SetActive (true);
			Rare.gameObject.SetActive (true);
			Sprite[] characterSprite = getCharacterSprite (reward.TypeValue);
			Item.sprite2D = characterSprite [0];
			Base.sprite2D = characterSprite [1];
			Circle.sprite2D = characterSprite [2];
			Rare.sprite2D = characterSprite [3];
			break;
		case GameSettings.ItemRewardType.COIN:
			// Coin rewards use item icon 5, passing an extra true flag that getItemSprite does not
			// pass.
			Item.sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.ITEM, 5, true);
			break;
		case GameSettings.ItemRewardType.ITEM:
			Item.sprite2D = getItemSprite (reward.TypeValue);
			break;
		case GameSettings.ItemRewardType.ACCESSORY:
			Item.sprite2D = getAccessorySprite (reward.TypeValue);
			break;
		case GameSettings.ItemRewardType.COSTUME:
			string[] costumeSize = new string[] { "【S】", "【M】", "【L】" };
			Size.gameObject.SetActive (true);
			// CostumeSize 0–2 maps to S, M and L; it must be in that range to index the array.
			Size.text = costumeSize[reward.CostumeSize];
			Item.sprite2D = getCostumeSprite (reward.TypeValue, reward.CostumeSize, reward.CostumeColor);
			break;
		default:
			this.gameObject.SetActive (false);
			break;
		}
	}
	
	// 素で型が違ってビックリしたけど、こういうのはゲームっぽくないので、個々のパーツ分けます。
	private Sprite[] getCharacterSprite (int id)
	{
		Sprite[] result = new Sprite[4];
		
		if (id == 0)
		{
			result[0] = null;
			result[1] = null;
			result[2] = null;
			result[3] = null;
		}
		else
		{
			int attr  = MasterData.mstCharacter[id].Attribute;
			int rare  = MasterData.mstCharacter[id].Rarity;
			int event_ = MasterData.mstCharacter[id].EventLimitBreakFlag;
			result[0] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, id);
			result[1] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attr, rare);
			result[2] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attr, rare);
			result[3] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, event_, rare);
		}
		
		return result;
	}
	
	private Sprite getItemSprite (int id)
	{
		// Id 0 returns a null sprite in this helper and in the next two.
		if (id == 0)
		{
			return null;
		}
		
		Sprite result = ResourceManager.loadSprite (ResourceManager.FileType.ITEM, id);
		
		return result;
	}
	
	private Sprite getAccessorySprite (int id)
	{
		if (id == 0)
		{
			return null;
		}
		
		Sprite result = ResourceManager.loadSprite (ResourceManager.FileType.ITEM_ACCESSORY, id);
		
		return result;
	}
	
	private Sprite getCostumeSprite (int id, int size, int color)
	{
		if (id == 0)
		{
			return null;
		}
		
		Sprite result = ResourceManager.loadSprite (ResourceManager.FileType.ITEM_COSTUME, id, size, color);
		
		return result;
	}
}
