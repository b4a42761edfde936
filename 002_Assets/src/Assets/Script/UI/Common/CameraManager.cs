/*
 * Fits the camera to the screen, creates a single persistent MarginObj, and reports scene setup as
 * finished on the first frame.
 */
using UnityEngine;

/// <summary>
/// Camera manager.
/// カメラの調整などはここ
/// </summary>
public class CameraManager : MonoBehaviour {

    /// <summary>
    /// デバイスで持続表示がうまくいかないときのフラグ
    /// </summary>
    private bool end = false;

    void Awake(){
        Camera thisObject = GetComponent<Camera>();

        // Aspect here is height over width. For a 1200 wide by 1000 high screen, 0.833 > 0.667, so
        // the view uses 0.8 of the height with 0.1 bars above and below. Screens that are
        // relatively wider keep the full rect.
        float target_aspect = 800.0f / 1200.0f;
        float window_aspect = (float)Screen.height / (float)Screen.width;

        if (target_aspect < window_aspect)
        {
            float scale_height = target_aspect / window_aspect;
            Debug.Log(scale_height);
            thisObject.rect = new Rect(0f, (1.0f - scale_height) * 0.5f, 1.0f, scale_height);
        }


		//複数スワイプを無効化。
		UICamera instance = GetComponent<UICamera>();
		if(instance != null){
			instance.allowMultiTouch = false;
		}

    }



	// Use this for initialization
	void Start() {
        if (GameObject.Find("MarginObj") == null)
        {
            Instantiate((GameObject)Resources.Load("Common/Prefabs/MarginObj"));
            GameObject singleton = GameObject.Find("MarginObj(Clone)");
            singleton.name = "MarginObj";
            GameObject.DontDestroyOnLoad(singleton);

        }

	}

    void Update(){

        if (!end)
        {
            // The flag makes initCompleted run once, on the first Update.
            end = true;
            SceneTransitionManager.initCompleted();
        }
    }




}
