/*
 * Places the active deck's characters on the home screen. Start walks the deck's comma-separated
 * list, skips empty entries, resolves each character's master id and equipped costume, and asks
 * ResourceManager to load the unit. The load callback parents, positions and configures each unit
 * and records it in _unitObjects. OnDestroy hands every recorded unit back to
 * ResourceManager.spineObjectRelease, last first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class HomePartyControl : MonoBehaviour
{

    private List<GameObject> _unitObjects = new List<GameObject>( );

	// Use this for initialization
	void Start ()
    {
        _unitObjects.Clear();
		// Five slots that alternate left and right; position counts only non-empty entries, so
		// gaps in the deck leave no gaps on screen.
		Vector3[] localPosition = {
			new Vector3(-750, -250, 25),
			new Vector3(600, -250, 25),
			new Vector3(-750, -250, 25),
			new Vector3(600, -250, 25),
			new Vector3(-750, -250, 25)
		};
		
		int position = 0;
		int deckId = UserData.trnUserBasic.activeDeckNo;
		string[] characterIds = UserData.trnUserDeck[deckId].characterIdList.Split(',');
		for (int i = 0; characterIds.Length > i; i++)
		{
			if (string.Empty == characterIds[i])
			{
				continue;
			}
			int trnCharaId = int.Parse(characterIds[i]);
			int mstCharaId =UserData.trnUserCharacter[trnCharaId].mstId;

            int mstCostumeId = UserData.trnUserCharacter[trnCharaId].equipCostumeId;
			int cosId = 0;
			int cosColorId = 0;
			// equipCostumeId 0 means no costume and loads with costume and color 0; otherwise the
			// user costume supplies the master id and color.
			if (mstCostumeId != 0)
			{
				cosId = UserData.trnUserCostume[mstCostumeId].mstId;
				cosColorId = UserData.trnUserCostume[mstCostumeId].color;
			}

			initUnit(mstCharaId, localPosition[position], cosId, cosColorId, position);
			position++;
		}
	}

	// Update is called once per frame
	void Update () 
    {
	}

	private void initUnit(int id, Vector3 position, int cosId, int cosColorId, int unitId)
	{
        // CallBack
        System.Action<GameObject> loadCallback = (GameObject unitObject) =>
        {
            // The unit arrives through this callback, and a null result is not tracked.
            if (null != unitObject)
            {
                //uiにする前に入れておく
                unitObject.transform.parent = this.transform;
                unitObject.transform.localPosition = position;
                // An x scale of -1 mirrors the unit horizontally; layer 5 below is Unity's
                // built-in UI layer.
                unitObject.transform.localScale = new Vector3(-1f, 1f, 1f);

                HomeCharacterControl control = unitObject.AddComponent<HomeCharacterControl>();
                // Named unit plus the slot index, which is also passed to setLockZ.
                unitObject.name = "unit" + unitId.ToString();
                control.setMstId(id);
                control.setLockZ(unitId);
                unitObject.layer = 5;

                _unitObjects.Add(unitObject);
            }
        };
        ResourceManager.loadCharacterUnit(this, id, cosId, cosColorId, loadCallback);
    }
    

    void OnDestroy()
    {
		Debug.Log("on destroy!");
        if (null == _unitObjects)
        {
            return;
        }

        for (int i = _unitObjects.Count - 1; 0 <= i; i--)
        {
			// Units already destroyed compare equal to null in Unity and are skipped.
			if( null == _unitObjects[i])
			{ 
				continue;
			}
			
			Debug.Log("destroy object is:" + _unitObjects[i].name);
            ResourceManager.spineObjectRelease(_unitObjects[i]);
        }
        _unitObjects.Clear();
    }
    
}
