/*
 * Puts the present box sprites onto a present panel. setImage collects 24 children in a fixed
 * order: the nine children of Window and the nine of Information named in lastName, then ItemName
 * with center and right, then GetButton with Text, then ItemImageBase. Child i gets the sprite at
 * index i, matching the order that PresentBoxManager.loadResources builds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Present panel init.
/// </summary>
public class PresentPanelInit : MonoBehaviour {
	
	/// <summary>
	/// Sets the image list.
	/// </summary>
    public void setImage(List<Sprite> imageList)
	{
		string[] lastName = {"LT", "T", "RT", "L", "C", "R", "LB", "B", "RB"};
		
		List<GameObject> childList = new List<GameObject>();
		
		
		GameObject window = gameObject.transform.FindChild("Window").gameObject;
		for(int i = 0 ; i < lastName.Length ; i++)
		{
			childList.Add( window.transform.FindChild(lastName[i]).gameObject );
		}
		
		GameObject information = gameObject.transform.FindChild("Information").gameObject;
		for(int i = 0 ; i < lastName.Length ; i++)
		{
			childList.Add( information.transform.FindChild(lastName[i]).gameObject );
		}
		
		GameObject itemName = gameObject.transform.FindChild("ItemName").gameObject;
		childList.Add( itemName );
		childList.Add( itemName.transform.FindChild("center").gameObject );
		childList.Add( itemName.transform.FindChild("right").gameObject );
		
		GameObject getButton = gameObject.transform.FindChild("GetButton").gameObject;
		childList.Add( getButton );
		childList.Add( getButton.transform.FindChild("Text").gameObject );
		
		GameObject itemImageBase = gameObject.transform.FindChild("ItemImageBase").gameObject;
		childList.Add(itemImageBase );
		
		// imageList must not be longer than the 24 collected children, and each child needs a
		// UI2DSprite.
		for(int i = 0 ; i < imageList.Count ; i++)
		{
			childList[i].GetComponent<UI2DSprite>().sprite2D = imageList[i];
		}
	}
}
