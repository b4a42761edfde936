/*
 * Holds one accessory record, built from server JSON by field name and written back to the cache
 * by getJsonData in a form that MasterData reads with JsonMapper.ToObject.
 */
using LitJson;
using System;

public class MstAccessory
{
	public int Id {
		get;
		private set;
	}

	public string Name {
		get;
		private set;
	}

	public string Info {
		get;
		private set;
	}

	public int UseCondType {
		get;
		private set;
	}

	public int UseCond {
		get;
		private set;
	}

	public int EffectType {
		get;
		private set;
	}

	public int EffectValue {
		get;
		private set;
	}

	public int SalePrice {
		get;
		private set;
	}

	public int effectRarity {
		get;
		private set;
	}

	/// <summary>
	/// Parameterless constructor that JsonMapper.ToObject uses to create instances when MasterData
	/// reads the cache.
	/// </summary>
	public MstAccessory(){}

	public MstAccessory (JsonData jsonData)
	{
		this.Id = Int32.Parse (jsonData ["id"].ToString());
		this.Name = (string)jsonData ["name"].ToString();
		this.Info = (string)jsonData ["information"].ToString();
		this.UseCondType = Int32.Parse (jsonData ["useCondType"].ToString()); 
		this.UseCond = Int32.Parse (jsonData ["useCond"].ToString());
		this.EffectType = Int32.Parse (jsonData ["effectType"].ToString());
		this.EffectValue = Int32.Parse (jsonData ["effectValue"].ToString());
		this.SalePrice = Int32.Parse (jsonData ["salePrice"].ToString());
		// effectRarity is optional in the source JSON and defaults to 1 when absent.
		if (jsonData.Keys.Contains ("effectRarity")) {
			this.effectRarity = Int32.Parse (jsonData ["effectRarity"].ToString());
		} else {
			this.effectRarity = 1;
		}
	}

	/// <summary>
	/// Writes property names as keys, not source JSON names such as "information", so the cached
	/// form maps back onto these properties by name; JsonMapper.ToJson quotes and escapes the two
	/// strings.
	/// </summary>
	public string getJsonData(){
		string output = "{";
		output += string.Format("\"Id\":{0}",this.Id);
		output += string.Format(",\"Name\":{0}",JsonMapper.ToJson(this.Name));
		output += string.Format(",\"Info\":{0}",JsonMapper.ToJson(this.Info));
		output += string.Format(",\"UseCondType\":{0}", this.UseCondType);
		output += string.Format(",\"UseCond\":{0}", this.UseCond);
		output += string.Format(",\"EffectType\":{0}", this.EffectType);
		output += string.Format(",\"EffectValue\":{0}", this.EffectValue);
		output += string.Format(",\"SalePrice\":{0}", this.SalePrice);
		output += string.Format(",\"effectRarity\":{0}", this.effectRarity);
		output += "}";
		
		return output;
	}
}
