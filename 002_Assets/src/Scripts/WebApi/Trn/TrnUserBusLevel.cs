/*
 * Wraps one level number passed in directly rather than read from JSON.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// トレーナーのバスのレベル情報
/// </summary>
public class TrnUserBusLevel
{
	public int level;

	public TrnUserBusLevel(int busLevel)
	{	
		level = busLevel;
	}
}
