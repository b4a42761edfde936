/*
 * Applies layout settings to NGUI widgets from short text specs, where tokens are split by spaces
 * and numbers inside a token by commas. Each setup method splits the spec and parses integers with
 * int.Parse. It loads a font from Resources, or a sprite either from Resources ("IN") or through
 * ResourceManager ("DL"), then writes position, size and depth onto the given widget. A position
 * token with four numbers sets an explicit width and height; with two, the size comes from the
 * font size or the sprite. setFrameSize lays out a nine-piece frame around a rectangle. A
 * malformed spec throws partway through, and changes already applied stay in place.
 */
using System;
using UnityEngine;

public static class LayoutUtil
{
    public const int StandardWidth = GameSettings.SCREEN_WIDTH;     // 基準画面幅(NGUIの設定)
    public const int StandardHeight = GameSettings.SCREEN_HEIGHT;   // 基準画面高さ(NGUIの設定)

    /// <summary>
    /// Spec is "x,y[,w,h] fontSize color font". The default size is fontSize scaled by sizeX and
    /// sizeY, then truncated: 24 with sizeX 1.5 gives width 36. A four-number position replaces
    /// both values afterwards.
    /// </summary>
    public static void setupLabel(UILabel target, string paramText, float sizeX = 1f, float sizeY = 1f)
    {
        string[] data = paramText.Split(' ');

    	string[] pos = data[0].Split(',');
        int px = int.Parse(pos[0]);
        int py = int.Parse(pos[1]);

		int fontSize = int.Parse(data[1]);
        Color color = TextUtil.getColorFromText(data[2]);

        string filePath = data[3];
        // Resources.Load returns null for an unknown font name, so a bad name fails at the
        // GetComponent call below.
        GameObject fontPrefab = Resources.Load< GameObject >("Fonts/BMFonts/" + filePath);
        
        target.transform.localPosition = new Vector3(px, py, 0);
        target.bitmapFont = fontPrefab.GetComponent<UIFont>();
        target.color = color;
        target.fontSize = fontSize;
        target.width = (int)(fontSize * sizeX);
        target.height = (int)(fontSize * sizeY);

        if (4 <= pos.Length) {
            int width = int.Parse(pos[2]);
            int height = int.Parse(pos[3]);
            target.width = width;
            target.height = height;
        }
   }
    /// <summary>
    /// Spec is "IN|DL,path x,y[,w,h] depth". Any flag other than IN or DL keeps the current sprite
    /// but still applies position, size and depth.
    /// </summary>
    public static void setupSprite(UI2DSprite target, string paramText)
    {
        string[] data = paramText.Split(' ');

        string[] isDl_filePath = data[0].Split(',');
        string isDl = isDl_filePath[0];
        string filePath = isDl_filePath[1];
        
        if ("IN" == isDl) {
            target.sprite2D = Resources.Load< Sprite >(filePath);
        } else if ("DL" == isDl) {
            target.sprite2D = ResourceManager.loadSprite(filePath);
        }

        string[] pos = data[1].Split(',');
        int px = int.Parse(pos[0]);
        int py = int.Parse(pos[1]);
        target.transform.localPosition = new Vector3(px, py, 0);

        if (4 <= pos.Length) {
            int width = int.Parse(pos[2]);
            int height = int.Parse(pos[3]);
            target.width = width;
            target.height = height;
        } else {
            // With no explicit size, the widget sizes itself from its sprite, so this must come
            // after the sprite assignment above.
            target.MakePixelPerfect();
        }

        int depth = int.Parse(data[2]);
        target.depth = depth;
    }

    /// <summary>
    /// Spec is "x,y,w,h" for the outer rectangle. Nine pieces are expected in row order: top-left,
    /// top, top-right, left, centre, right, bottom-left, bottom, bottom-right. Rows step downward
    /// by subtracting from y.
    /// </summary>
    public static void setFrameSize(Transform[] _targetFrames, string paramText) {
        string[] data = paramText.Split(',');
        
        int px = int.Parse(data[0]);
        int py = int.Parse(data[1]);
        int width = int.Parse(data[2]);
        int height = int.Parse(data[3]);

		// A zero width or height hides every piece and skips layout. Otherwise all pieces are
		// shown again first, so a frame hidden earlier comes back.
		if (0 == width || 0 == height) {
        	for(int i = 0; _targetFrames.Length > i; i++) {
        		_targetFrames[i].gameObject.SetActive(false);
        	}
            return;
        } else {
        	for(int i = 0; _targetFrames.Length > i; i++) {
        		_targetFrames[i].gameObject.SetActive(true);
        	}
        }


        // The corner size is read from piece 0's width and used for both axes.
        int point 	= _targetFrames[ 0 ].GetComponent<UI2DSprite>( ).width;
        
        // Columns sit at px, px+point-1 and px+width-point, and rows step down the same way. With
        // px 0, width 100 and point 10, x is 0, 9 and 90. The middle width set below is 82, so the
        // middle spans 9 to 91 and overlaps each corner by one pixel.
        _targetFrames[0].localPosition = new Vector3( px 				, py, 0 );	_targetFrames[1].localPosition = new Vector3( px + point - 1 	, py, 0 );	_targetFrames[2].localPosition = new Vector3( px + width - point	, py, 0 );
        _targetFrames[3].localPosition = new Vector3( px 				, py - point + 1, 0 );		_targetFrames[4].localPosition = new Vector3( px + point - 1 	, py - point + 1, 0 );		_targetFrames[5].localPosition = new Vector3( px + width - point	, py - point + 1, 0 );
        _targetFrames[6].localPosition = new Vector3( px 				, py - height + point, 0 ); _targetFrames[7].localPosition = new Vector3( px + point - 1 	, py - height + point, 0 ); _targetFrames[8].localPosition = new Vector3( px + width - point	, py - height + point, 0 );

        // Only edges and centre stretch: pieces 1, 4 and 7 in width, and 3, 4 and 5 in height.
        // Corners keep their size.
        _targetFrames[1].GetComponent<UI2DSprite>( ).width = width - point * 2 + 2;		_targetFrames[4].GetComponent<UI2DSprite>( ).width = width - point * 2 + 2;		_targetFrames[7].GetComponent<UI2DSprite>( ).width = width - point * 2 + 2;
        _targetFrames[3].GetComponent<UI2DSprite>( ).height = height - point * 2 + 2;	_targetFrames[4].GetComponent<UI2DSprite>( ).height = height - point * 2 + 2;	_targetFrames[5].GetComponent<UI2DSprite>( ).height = height - point * 2 + 2;
    }
    /// <summary>
    /// Spec is "x,y[,w,h] IN|DL sprite IN|DL labelSprite color depth". All seven tokens are read
    /// even when targetLabel is null.
    /// </summary>
    public static void setupButton(UI2DSprite target, UI2DSprite targetLabel, string paramText)
    {
    	// Sprites and the matching UIButton normal sprites are cleared first, so an unknown flag
    	// leaves them empty instead of showing the previous image.
    	target.sprite2D = null;
    	if (null != targetLabel) {
    		targetLabel.sprite2D = null;
    	}

        UIButton[] buttons = target.GetComponents< UIButton >();
        foreach(UIButton button in buttons) {
	        if(button.tweenTarget == target.gameObject) {
	            button.normalSprite2D = null;
	        }
	        if(null != targetLabel && button.tweenTarget == targetLabel.gameObject) {
	            button.normalSprite2D = null;
	        }
        }

        string[] data = paramText.Split(' ');

        string[] pos = data[0].Split(',');
        int px = int.Parse(pos[0]);
        int py = int.Parse(pos[1]);

        string isDlSprite = data[1];
        string spritePath = data[2];
        if ("IN" == isDlSprite) {
	        target.sprite2D = Resources.Load< Sprite >(spritePath);
        } else if ("DL" == isDlSprite) {
	        target.sprite2D = ResourceManager.loadSprite(spritePath);
        }

        string isDlLabel = data[3];
        string labelPath = data[4];
        if (null != targetLabel) {
	        if ("IN" == isDlLabel) {
		        targetLabel.sprite2D = Resources.Load< Sprite >(labelPath);
	        } else if ("DL" == isDlLabel) {
		        targetLabel.sprite2D = ResourceManager.loadSprite(labelPath);
	        }
        }

        target.transform.localPosition = new Vector3(px, py, 0);
   		// Four numbers size the BoxCollider directly, which requires that component on target.
   		// Otherwise the collider follows the widget size.
   		if (4 <= pos.Length) {
	        int width = int.Parse(pos[2]);
	        int height = int.Parse(pos[3]);
	        target.GetComponent<BoxCollider>().size = new Vector3(width, height, 0);
   		} else {
	        target.autoResizeBoxCollider = true;
   		}
        target.MakePixelPerfect();
        if (null != targetLabel) {
        	targetLabel.MakePixelPerfect();
        }

        // This colour becomes defaultColor on every UIButton of target. Each button whose
        // tweenTarget is target or the label gets the newly loaded sprite as its normal sprite.
        Color hoverColor = TextUtil.getColorFromText(data[5]);

        UIButton[] buttonList = target.GetComponents< UIButton >();
        foreach(UIButton button in buttonList) {
	        button.defaultColor = hoverColor;
	        if(button.tweenTarget == target.gameObject) {
	            button.normalSprite2D = target.sprite2D;
	        }
	        if(null != targetLabel && button.tweenTarget == targetLabel.gameObject) {
	            button.normalSprite2D = targetLabel.sprite2D;
	        }
        }


        int depth = int.Parse(data[6]);
        target.depth = depth;
        if (null != targetLabel) {
        	// The label sits one depth above the button, so it draws on top.
        	targetLabel.depth = depth + 1;
        }
    }
      /// <summary>
      /// Takes the same spec as setupSprite, but IN returns at once without touching position, size
      /// or depth. DL loads the region given by rect through ResourceManager.loadSpriteSlice.
      /// </summary>
      public static void setupSpriteSlice(UI2DSprite target, string paramText, Rect rect)
    {
        string[] data = paramText.Split(' ');

        string[] isDl_filePath = data[0].Split(',');
        string isDl = isDl_filePath[0];
        string filePath = isDl_filePath[1];
        
        if ("IN" == isDl) {
        	return;
        } else if ("DL" == isDl) {
            target.sprite2D = ResourceManager.loadSpriteSlice(filePath, rect);
        }

        string[] pos = data[1].Split(',');
        int px = int.Parse(pos[0]);
        int py = int.Parse(pos[1]);
        target.transform.localPosition = new Vector3(px, py, 0);

        if (4 <= pos.Length) {
            int width = int.Parse(pos[2]);
            int height = int.Parse(pos[3]);
            target.width = width;
            target.height = height;
        } else {
            target.MakePixelPerfect();
        }

        int depth = int.Parse(data[2]);
        target.depth = depth;
    }  

}
