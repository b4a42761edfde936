/*
 * Turns a mission link string into a scene change. transitionScene reads a comma-separated string
 * whose first field is a numeric code matched against MissionSceneId, then sends it to a route.
 * Home posts the Home API and loads HomeScene only when that call succeeds. The three party routes
 * store a mode in PartyData before loading one shared scene. Quest parses map, area and quest ids
 * from the second field into UserData.
 */
using UnityEngine;
using System;
using WWWKit;

public class MissionTransitionControl : MonoBehaviour {

    /// <summary>
    /// The members take the integers 0 to 5 parsed in transitionScene, so reordering them changes
    /// which code opens which scene.
    /// </summary>
    private enum MissionSceneId {
        HOME,
        ORGANIZATION,
        BUILD_UP,
        LIMIT_BREAK,
        QUEST,
        PROFILE,
    }
    
    public void transitionScene(string sceneNo) {
        // Example: "4,1-2-3" splits into "4" and "1-2-3"; code 4 is QUEST, and the whole string is
        // passed on so transitionQuest can read the ids. A non-numeric first field makes int.Parse
        // throw, and codes outside 0 to 5 reach default and do nothing.
        var values = sceneNo.Split(",".ToCharArray());
        var scene = int.Parse(values[0]);        
        switch (scene) {
        case (int)MissionSceneId.HOME:
            this.transitionHome();
            break;
        case (int)MissionSceneId.ORGANIZATION:
            this.transitionOrganization();
            break;
        case (int)MissionSceneId.BUILD_UP:
            this.transitionBuildUp();
            break;
        case (int)MissionSceneId.LIMIT_BREAK:
            this.transitionLimitBreak();
            break;
        case (int)MissionSceneId.QUEST :
            this.transitionQuest(sceneNo);
            break;
        case (int)MissionSceneId.PROFILE :
            this.transitionProfile();
            break;
        default:
            break;
        }
    }

    private void transitionHome() {
        WWWClient wwwClient = new WWWClient (this);
        wwwClient.OnSuccess += () => {
            SceneTransitionManager.LoadLevel("HomeScene");
        };
        wwwClient.postConnect(GameSettings.ApiType.Home);
    }

    private void transitionOrganization() {
        // The three party routes load the same scene and differ only in the mode string in
        // PartyData.Scene; preScene holds the name of the scene being left.
        PartyData.Scene = "Organization";
        PartyData.preScene = Application.loadedLevelName;
        SceneTransitionManager.LoadLevel("PartyOrganizaationScene");
    }

    private void transitionBuildUp() {
        PartyData.Scene = "BuildUp"; 
        PartyData.preScene = Application.loadedLevelName;
        SceneTransitionManager.LoadLevel("PartyOrganizaationScene");
    }

    private void transitionLimitBreak() {
        PartyData.Scene = "LimitBreak"; 
        PartyData.preScene = Application.loadedLevelName;
        SceneTransitionManager.LoadLevel("PartyOrganizaationScene");
    }

    private void transitionQuest(string sceneStr) {
        var values = sceneStr.Split(",".ToCharArray());
        // The second field must have the form map-area-quest, e.g. "1-2-3" gives mapId 1, areaId 2
        // and questId 3; fewer parts make the indexing throw. questCharaId is reset to 0 on every
        // quest route.
        var ids = values[1].Split("-".ToCharArray());
        UserData.mapId = int.Parse(ids[0]);
        UserData.areaId = int.Parse(ids[1]);
        UserData.questId = int.Parse(ids[2]);
        UserData.questCharaId = 0;
        SceneTransitionManager.LoadLevel("AreaMapScene");
    }

    private void transitionProfile() {
        SceneTransitionManager.LoadLevel("ProfileScene");
    }
}
