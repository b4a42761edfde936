/*
 * Builds, from a getMstResource response, the maintenance status and the list of resource packs
 * whose server version is newer than the local one. The constructor compares each listed file's
 * version with ResourceVersionManager and keeps only the newer entries as MstResourcePack objects.
 * allVer tracks the highest version seen across all entries.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class MstResource {
    public int allVer { get; private set;}

    public List<MstResourcePack> mstPack{ get; private set;}

    public int MaintenanceFlg {get; private set;}
    public string MaintenanceUrl{ get; private set;}

	public MstResource(JsonData jsonData){
        allVer = 0;
        if (null == mstPack) {
            mstPack = new List<MstResourcePack>();
        }
        mstPack.Clear();
        
        System.Collections.IDictionary dictionary = jsonData["getMstResource"];

        // メンテナンスを設定
        if (dictionary.Contains("maintenance")) {
            MaintenanceFlg = int.Parse(jsonData["getMstResource"]["maintenance"]["maintenanceFlg"].ToString());
            MaintenanceUrl = jsonData["getMstResource"]["maintenance"]["url"].ToString();
        } else {
            MaintenanceFlg = 0;
            MaintenanceUrl = string.Empty;
        }

        // リソースの設定
        if (!dictionary.Contains("mstResource")) {
            return;
        }
		for(int i = 0;i < jsonData["getMstResource"]["mstResource"].Count;i++){
			int type = int.Parse(jsonData["getMstResource"]["mstResource"][i]["type"].ToString());
			string file = jsonData["getMstResource"]["mstResource"][i]["file"].ToString();
			int ver = int.Parse(jsonData["getMstResource"]["mstResource"][i]["ver"].ToString());
            // Entries at ver 3 with local 3 and at ver 5 with local 2 keep only the second, and
            // allVer becomes 5, since allVer counts every entry whether it is kept or not.
            if (ResourceVersionManager.getVersion((ResourceType)type, file) < ver) {
				mstPack.Add(new MstResourcePack(jsonData["getMstResource"]["mstResource"][i]));
			}
            allVer = System.Math.Max(allVer, ver);
		}
        
	}
}

public class MstResourcePack {
    public int type { get; private set;}
    public string fileName { get; private set;}
    public int ver { get; private set;}
    public int deleteFlg { get; private set;}

    /// <summary>
    /// Every pack entry must carry type, file, ver and deleteFlg.
    /// </summary>
    public MstResourcePack(JsonData data) {
        type = int.Parse(data["type"].ToString());
        fileName = data["file"].ToString();
        ver = int.Parse(data["ver"].ToString());
        deleteFlg = int.Parse(data["deleteFlg"].ToString());
    }
}
