/*
 * Loads BattleScene in the background while animating the scroll background, holding activation
 * until loading reaches 90 percent; without a Pro license it hands the load to
 * SceneTransitionManager instead.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneControl : MonoBehaviour {
  private AsyncOperation _async;
  private GameObject _scrollBg;

  void Start()
  {
    if(!Application.HasProLicense()){
      SceneTransitionManager.LoadLevel("BattleScene", true, true, true);
      return;
    }
    _scrollBg = GameObject.Find("ScrollBg");
    StartCoroutine( LoadBattleScene() );
  }

  IEnumerator LoadBattleScene()
  {
    _async =  Application.LoadLevelAsync("BattleScene");
    _async.allowSceneActivation = false;
    while(!_async.isDone){
      Debug.Log(_async.progress*100 + "%");
      // With allowSceneActivation false, Unity reports progress up to 0.9 and waits there, so
      // reaching that value is the cue to let the scene activate.
      if(_async.progress >= 0.9f){
        _async.allowSceneActivation = true;
      } else {
        _scrollBg.GetComponent<CommonBgControl>().AsyncUpdate();
      }
      yield return new WaitForSeconds(0.0f);
    }
    yield return _async;
  }
}
