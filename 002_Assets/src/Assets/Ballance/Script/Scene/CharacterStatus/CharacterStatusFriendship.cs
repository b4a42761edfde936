/*
 * Builds a friendship gauge from a line-based layout script and then shows a friendship value on
 * it. init checks each line for a fixed prefix. BASE and FRAME lines configure their sprites right
 * away, and GAUGE lines are stored for later. FONT and FONT_IMAGE lines create a label or an image
 * per digit position, and OTHER lines add extra sprites under the base. setNum turns a friendship
 * value into a percentage of GameSettings.FriendShipMax, writes its digits into the per-position
 * labels and images, and slices the gauge sprite. It relies on init having already filled the
 * position tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterStatusFriendship : MonoBehaviour
{
    [SerializeField]
    private UI2DSprite _friendshipBase;

    [SerializeField]
    private UI2DSprite _friendshipGauge;

    [SerializeField]
    private UI2DSprite _friendshipFrame;

    /// <summary>
    /// The keys are zero-based digit positions, where 0 is the ones digit. _friendshipFontImageList
    /// holds ten digit sprites for each image position.
    /// </summary>
    private Dictionary<int, UILabel> _friendshipFontList = new Dictionary<int, UILabel>();
    private Dictionary<int, UI2DSprite> _friendshipFontSpriteList = new Dictionary<int, UI2DSprite>();
    private Dictionary<int, Dictionary<int, Sprite>> _friendshipFontImageList = new Dictionary<int, Dictionary<int, Sprite>>();
    private string _gaugeSpriteParam = string.Empty;

    public void init(string readData)
    {
        // Lines are split on '\n' only. Each prefix includes its trailing space, so a FONT_IMAGE
        // line never matches the "FONT " check.
        string[] scriptsRows = readData.Split('\n');

        for (int i = 0; i < scriptsRows.Length; i++)
        {
            string headerString = "BASE ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                LayoutUtil.setupSprite(_friendshipBase, scriptsRows[i].Substring(headerString.Length));
            }

            headerString = "GAUGE ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                _gaugeSpriteParam = scriptsRows[i].Substring(headerString.Length);
            }

            headerString = "FRAME ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                LayoutUtil.setupSprite(_friendshipFrame, scriptsRows[i].Substring(headerString.Length));
            }

            headerString = "FONT_IMAGE ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                setFriendshipFontImage(scriptsRows[i]);
            }

            headerString = "FONT ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                setFriendshipFont(scriptsRows[i]);
            }

            headerString = "OTHER ";
            if (scriptsRows[i].StartsWith(headerString))
            {
                var addObject = new GameObject("addObject");
                addObject.transform.SetParent(this._friendshipBase.transform);

                var sprite = addObject.AddComponent<UI2DSprite>();
                LayoutUtil.setupSprite(sprite, scriptsRows[i].Substring(headerString.Length));
                addObject.transform.localScale = Vector3.one;
            }
        }
    }

    private void setFriendshipFont(string paramText)
    {
        if (string.Empty == paramText)
        {
            return;
        }

        string[] splitText = paramText.Split(' ');
        // The second token is a one-based position, so "FONT 1 ..." fills index 0, the ones digit.
        // A repeated position is ignored, so the first line for it wins.
        int index = int.Parse(splitText[1]) - 1;

        if (_friendshipFontList.ContainsKey(index))
        {
            return;
        }
        var fontParam = string.Empty;
        // The tokens after the position are joined again with spaces, which leaves a trailing
        // space, and passed on as the label's layout parameters.
        for (int i = 2; i < splitText.Length; i++)
        {
            fontParam = fontParam + splitText[i] + " ";
        }

        var addFont = new GameObject(string.Format("font{0:0}", index));
        addFont.transform.SetParent(this.transform);
        addFont.transform.localScale = Vector3.one;

        var label = addFont.AddComponent<UILabel>();
        LayoutUtil.setupLabel(label, fontParam);

        _friendshipFontList[index] = label;
    }

    private void setFriendshipFontImage(string paramText)
    {
        if (string.Empty == paramText)
        {
            return;
        }

        string[] splitText = paramText.Split(' ');
        int index = int.Parse(splitText[1]) - 1;

        if (_friendshipFontSpriteList.ContainsKey(index))
        {
            return;
        }

        // The third token holds the mode and a resource path format, separated by commas. The
        // layout parameters still include this token, because the join starts at index 2.
        string[] splitText2 = splitText[2].Split(',');

        string mode = splitText2[0];
        string resFolder = splitText2[1];

        string fontParam = string.Empty;

        for (int i = 2; i < splitText.Length; i++)
        {
            fontParam = fontParam + splitText[i] + " ";
        }

        var addFont = new GameObject(string.Format("fontImage{0:0}", index));
        addFont.transform.SetParent(this.transform);
        addFont.transform.localScale = Vector3.one;

        var image = addFont.AddComponent<UI2DSprite>();
        // {0} in the parameters is replaced with 0 for the initial sprite setup.
        LayoutUtil.setupSprite(image, string.Format(fontParam, 0));

        _friendshipFontSpriteList[index] = image;

        _friendshipFontImageList[index] = new Dictionary<int, Sprite>();
        // Ten sprites are loaded for this position by putting each digit from 0 to 9 into the
        // path. "IN" loads them from Resources, "DL" loads them through ResourceManager, and any
        // other mode stores null.
        for (int iFont = 0; iFont < 10; iFont++)
        {
            if ("IN" == mode)
            {
                _friendshipFontImageList[index][iFont] = Resources.Load<Sprite>(string.Format(resFolder, iFont));
            }
            else if ("DL" == mode)
            {
                _friendshipFontImageList[index][iFont] = ResourceManager.loadSprite(string.Format(resFolder, iFont));
            }
            else
            {
                _friendshipFontImageList[index][iFont] = null;
            }
        }
    }

    public void setNum(int num)
    {
        // Integer division gives a whole percentage. For example, 37 with a maximum of 50 gives
        // 3700 / 50 = 74, so the gauge height is 0.74.
        int iRetio = num * 100 / GameSettings.FriendShipMax;

        Rect rectGauge = new Rect(0, 0, 1, (float)iRetio / 100f);

        Dictionary<int, int> fontPositInt = new Dictionary<int, int>();

        // This keeps a zero value showing a single "0" in the ones position. Otherwise the loop
        // below would add no digits.
        fontPositInt[0] = 0;

        int index = 0;
        // The number is split into digits from the ones position upward. For 74, position 0 is 4
        // and position 1 is 7.
        while (iRetio > 0)
        {
            fontPositInt[index] = iRetio % 10;
            iRetio = iRetio / 10;
            index++;
        }

        foreach (var pair in this._friendshipFontList)
        {
            int i = pair.Key;
            // A position with no digit is left blank, so 74 shows nothing in a hundreds slot.
            if (false == fontPositInt.ContainsKey(i))
            {
                pair.Value.text = string.Empty;
            }
            else
            {
                pair.Value.text = fontPositInt[i].ToString();
                pair.Value.depth = _friendshipBase.depth + 10;
            }
        }

        foreach (var pair in _friendshipFontSpriteList)
        {
            int i = pair.Key;
            if (false == fontPositInt.ContainsKey(i))
            {
                pair.Value.sprite2D = null;
            }
            else
            {
                // The digit selects the matching sprite among the ten loaded for this position.
                pair.Value.sprite2D = _friendshipFontImageList[i][fontPositInt[i]];
            }
        }

        // The gauge sprite is cleared when the percentage is 0 or when no GAUGE line was read.
        if (0 == rectGauge.height || string.Empty == this._gaugeSpriteParam)
        {
            _friendshipGauge.sprite2D = null;
        }
        else
        {
            LayoutUtil.setupSpriteSlice(_friendshipGauge, this._gaugeSpriteParam, rectGauge);
        }
    }
}
