/*
 * Activates each registered panel only while the UIPanel's vertical clip offset lies inside a
 * window computed from the panel's index and size, and deactivates it otherwise, rechecking every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScrollView内のPanelの表示・非表示を行います。
/// </summary>
public class ScrollViewControl : MonoBehaviour {
    
    /// <summary>
    /// ScrollView内のオブジェクトを保持するPanels
    /// </summary>
    private UIPanel _scrollView;

    /// <summary>
    /// 操作対象の物体
    /// </summary>
    private Dictionary<ViewArea, GameObject> _controlPanels = new Dictionary<ViewArea, GameObject>();

    private struct ViewArea{
        public int StartPos;
        public int EndPos;

        public ViewArea(int start, int end){
            this.StartPos = start;
            this.EndPos = end;
        }
    }

	// Use this for initialization
	void Start () {
        _scrollView = gameObject.GetComponent<UIPanel>();
	}

    /// <summary>
    /// 表示制御を行う対象と表示位置を登録しておく
    /// </summary>
    /// <param name="panels">表示制御対象のゲームオブジェクト</param>
    /// <param name="panelSize">ゲームオブジェクトのサイズ</param>
    public void setParam(List<GameObject> panels, int panelSize){
        for(int i = 0; i < panels.Count; i++){
            // The window is [start, end). For panelSize 100, panel 0 gets start -(100+200) = -300
            // and end 500-100 = 400, and panel 1 gets -400 and 300.
            int startPos = ((panelSize * (i+1)) + (panelSize * 2))*-1;
            int endPos = panelSize*5 - (panelSize * (i + 1));

            ViewArea area = new ViewArea(startPos, endPos);
            // Equal windows share a key, so with panelSize 0 only the last panel stays registered,
            // and a repeat call with the same size replaces earlier panels.
            _controlPanels[area] = panels[i];
        }
    }
	
	// Update is called once per frame
	void Update () {
        float position = _scrollView.clipOffset.y;

        foreach(KeyValuePair<ViewArea, GameObject> pair in _controlPanels){
            if(position < pair.Key.StartPos){
                pair.Value.SetActive(false);
            }else if(position < pair.Key.EndPos){
                pair.Value.SetActive(true);
            }else{
                pair.Value.SetActive(false);
            }
        }
	}
}
