/*
 * Shows a campaign image that pulses in alpha. init activates the object and, if the text resource
 * is non-empty, reads x, y and effect speed from it. It then loads the image, sizes the UI2DSprite
 * to the image's pixel size and places it. Update does nothing until init has run. After that it
 * advances a 0–2 phase by _effectSpeed each frame and maps it to a triangle-wave alpha.
 */
using System;
using UnityEngine;
using System.Globalization;

/// <summary>
/// クエスト選択のキャンペーンアニメ
/// </summary>
public class QuestSelectCampaignAnime : MonoBehaviour
{
    // 表示フラグ
    bool _draw = false;

    // エフェクトスピード
    float _effectSpeed = 0.05f;
		
	UI2DSprite _Image;

    public float EffectAlphaTime { get; private set; }

    // キャラクター初期位置
    Vector3 _pos = new Vector3(-50f, 200f, 0f);

    #region パブリック関数

    // 初期化
    public void init()
    {
        Debug.Log("init");
        //フラグ
        this._draw = true;
        this.gameObject.SetActive (true);
        
        //位置調整ファイル読込
        string file = ResourceManager.loadSenarioScript("map/area_map_ui/quest_select_campaign.txt");
        // The resource must hold at least three comma-separated fields, or indexing the split
        // result throws.
        if (0 < file.Length)
        {
            string[] str = file.Split(',');
            
            _pos.x = int.Parse( str[0] );
            this._pos.y = int.Parse( str[1] );
            // Invariant culture makes a decimal point parse the same in every locale.
            this._effectSpeed = float.Parse( str[2] , CultureInfo.InvariantCulture);
        }
		//全体キャンペーン画像
		Sprite spr = ResourceManager.loadSprite("map/area_map_ui/quest_select_campaign_image.png");
		this._Image = this.gameObject.GetComponent<UI2DSprite>();
		this._Image.sprite2D = spr;
		this._Image.SetDimensions((int)spr.textureRect.width, (int)spr.textureRect.height);
		
        //キャラ位置調整
		this.gameObject.transform.localPosition = this._pos;
    }
    #endregion

    #region MonobehaviourFunction

    // Update is called once per frame
    void Update()
    {
		if (false == this._draw || null == this._Image)
		{
			return;
		}

        //キャンペーン発行画像
        this.EffectAlphaTime += this._effectSpeed;
        if (2.0f < this.EffectAlphaTime)
        {
            this.EffectAlphaTime -= 2.0f;
        }
        float alpha = this.EffectAlphaTime;
        if (1.0f < this.EffectAlphaTime)
        {
            // Above 1 the alpha falls back down: a phase of 1.3 gives alpha 0.7.
            alpha = 2.0f - this.EffectAlphaTime;
        }
        this._Image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    #endregion

}
