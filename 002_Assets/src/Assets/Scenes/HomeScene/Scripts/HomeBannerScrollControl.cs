/*
 * Drives the home banner carousel. In Start it sorts the MasterData banners by Order and then Id,
 * places one HomeBanner prefab per banner 474 units apart under SortGrid, and builds a row of page
 * dots. Each Update loads one banner texture and works out the selected banner from the UIPanel
 * clip offset. It also advances the selection every six seconds, wraps the offset at either end,
 * and eases toward the selection unless HomeBannerButton.isPress is set. The arrow buttons call
 * slideNext and slideBack, which jump the panel directly and restart the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeBannerScrollControl : MonoBehaviour
{
	private const float MOVE_TIME = 6.0f;			// 1画像あたりの表示時間.
	private const int PANEL_SIZE = 474;			// 1画像のサイズ.

    /// <summary>
    /// Banner count, taken from MasterData.mstBanner.Count. When it is zero, Update stops after
    /// loading textures and no page dots are built.
    /// </summary>
    public int _bannerNum = 0;
    /// <summary>
    /// Index of the next banner whose texture Update loads. Loading one per frame spreads the cost
    /// over several frames.
    /// </summary>
    public int _loadNum = 0;
    /// <summary>
    /// Selected banner index, recomputed from the clip offset in every Update.
    /// </summary>
    public int _serectBannerId = 0;
    /// <summary>
    /// Target index set when the auto-advance timer fires; -1 means no advance is pending.
    /// </summary>
    public int _serectUpdateBannerId = -1;
    /// <summary>
    /// Seconds until the next auto-advance: 7 at start, then MOVE_TIME after each advance, slide or
    /// press.
    /// </summary>
    public float _serectDeltaTime = 0;
	GameObject _pageIcon;
	List<MstBanner> _mstBanners = new List<MstBanner>(); 
	List<GameObject> _objBanners = new List<GameObject>(); 
	List<GameObject> _pageIconObj = new List<GameObject>(); 

	void Start ()
    {
        _serectBannerId = 0;
        _serectUpdateBannerId = -1;
        _serectDeltaTime = 7f;

        _loadNum = 0;

		SortedList<string,MstBanner> _bannerLists = new SortedList<string,MstBanner>();
		foreach( KeyValuePair<int,MstBanner> pair in MasterData.mstBanner )
		{
			// The key is Order and Id, each zero-padded to ten digits, so string order equals
			// numeric order. For example, Order 2 with Id 15 gives "00000000020000000015", which
			// sorts before any Order 10 key.
			_bannerLists[string.Format("{0:0000000000}{1:0000000000}",pair.Value.Order,pair.Value.Id)] = pair.Value;
		}

        int i = 0;
		foreach( KeyValuePair<string,MstBanner> pair in _bannerLists )
        {
			Debug.Log("mstBanner key:" + pair.Key);
			MstBanner mstBanner = pair.Value;
            GameObject obj = ( GameObject )Resources.Load(
                                    "HomeScene/Prefabs/HomeBanner" );
            // Banner i sits at x = i × 474 and is named by its index.
            GameObject banner = ( GameObject )Instantiate( obj,
                                        new Vector3( i * PANEL_SIZE, 0, 0 ),
                                        Quaternion.Euler( 0, 0, 0 ) );

            banner.transform.parent = transform.FindChild( "SortGrid" );
            banner.transform.localPosition = new Vector3( i * PANEL_SIZE, 0, 0 );
            banner.transform.localScale = new Vector3( 1, 1, 1 );

            banner.name = i.ToString();

			// Gives the banner its scene number and URL so its taps go where the master data says.
			banner.GetComponent<HomeBannerButton>().initButton( mstBanner.Scene, mstBanner.Url );

            _mstBanners.Add( mstBanner );
            _objBanners.Add( banner );
            i++;
        }

        // UIWrapContent is added at runtime with an item size equal to the banner spacing.
        UIWrapContent content = transform.FindChild( "SortGrid" ).
            gameObject.AddComponent<UIWrapContent>();
        content.itemSize = PANEL_SIZE;

        _bannerNum = MasterData.mstBanner.Count;

		creatPageIcon();
    }

	void Update ()
    {
		// Loads one texture per frame until every banner has one.
		if (_mstBanners.Count > _loadNum)
        {
			MstBanner mstBanner = _mstBanners [_loadNum];
			Texture2D texture = ResourceManager.loadTexture (mstBanner.Img);
			Debug.Log(mstBanner.Img);
			_objBanners [_loadNum].GetComponent<UITexture> ().mainTexture = texture;
            _loadNum++;
        }

		if (0 == _bannerNum)
        {
			return;
        }
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        // Rounds the clip offset to the nearest panel and then wraps it by the count. For example,
        // offset 300 gives (300+237)/474 = 1, and offset 200 gives 437/474 = 0.
        _serectBannerId = ( int )( panel.clipOffset.x + PANEL_SIZE / 2 ) / PANEL_SIZE % _bannerNum;

        _serectDeltaTime -= Time.deltaTime;

		// When the timer runs out, the target becomes the next index and the offset is nudged by 5
		// units.
		if (0 > _serectDeltaTime) {
            _serectUpdateBannerId = _serectBannerId + 1;
            _serectBannerId = _serectUpdateBannerId;
			_serectDeltaTime = MOVE_TIME;

			int speed = 5;

			panel.clipOffset = new Vector2( panel.clipOffset.x + speed, 0 );

		}

        // A pending target overrides the index derived from the offset until a wrap or a press
        // clears it.
        if( -1 != _serectUpdateBannerId )
        {
			_serectBannerId = _serectUpdateBannerId;
		}

		// More than half a panel before the first banner, the offset jumps forward by the full
		// strip width (474 × count) onto the last banner. With 3 banners, an offset of -240
		// becomes 1182.
		if (( ( int )( PANEL_SIZE / 2 ) * -1 ) > panel.clipOffset.x )
        {
			int repeatOffsetX = PANEL_SIZE * _bannerNum;
			panel.clipOffset = new Vector2( panel.clipOffset.x + repeatOffsetX, 0 );
			_serectBannerId = _bannerNum - 1;
			_serectUpdateBannerId = -1;
			
		}
        else if( PANEL_SIZE * _bannerNum - ( PANEL_SIZE / 2 ) < panel.clipOffset.x )
        {
			// The mirror case: more than half a panel past the last banner (above 1185 with 3
			// banners), the offset drops by the strip width and the selection returns to 0.
			int repeatOffsetX = PANEL_SIZE * _bannerNum;
			panel.clipOffset = new Vector2( panel.clipOffset.x - repeatOffsetX, 0 );
			_serectBannerId = 0;
			_serectUpdateBannerId = -1;
		}

		// Moves 1/20 of the remaining distance each frame, e.g. from 0 toward a target of 474 it
		// moves 23.7 units this frame. While a banner is held, the pending target is cancelled and
		// the timer restarts.
		if (false == HomeBannerButton.isPress)
        {
			float offsetX = ( _serectBannerId * PANEL_SIZE );
			float speed = ( offsetX - panel.clipOffset.x ) / 20;
			panel.clipOffset = new Vector2( panel.clipOffset.x + speed, 0 );
		}
        else
        {
			_serectUpdateBannerId = -1;
			_serectDeltaTime = MOVE_TIME;
		}

		// The panel moves opposite its clip offset, so the clipped window stays put on screen
		// while its contents scroll.
		gameObject.transform.localPosition = new Vector3(-panel.clipOffset.x,0,0);

		updatePageIcon ();
	}

    public void slideNext()
    {
        _serectBannerId++;
        slideSet();
    }

    public void slideBack()
    {
        _serectBannerId--;
		slideSet();
    }

    private void slideSet()
    {
		// Jumps straight to the banner without easing. Because the pending target is cleared, the
		// next Update derives the index again from this offset and wraps it if needed.
		float offsetX = ( _serectBannerId * PANEL_SIZE );
		gameObject.transform.localPosition = new Vector3( -offsetX, 0, 0 );
		gameObject.GetComponent<UIPanel>().clipOffset = new Vector2( offsetX , 0 );
        _serectUpdateBannerId = -1;
        _serectDeltaTime = MOVE_TIME;
    }
		
	/// <summary>
	/// Builds one pagelink_1 dot per banner, 27 units apart from x 0, under "UI
	/// Root/Banner/PageIcon". It also builds one pagelink_2 highlight at depth 4, above the dots'
	/// depth 2, which updatePageIcon moves to the selected dot.
	/// </summary>
	private void creatPageIcon()
	{
		if (0 == _bannerNum )
		{
			return;
		}

		var pageIconLink = GameObject.Find("UI Root/Banner/PageIcon");

		Sprite sprite1 =  LoadIcon("Common/pagelink_obj", "pagelink_1");

		float centerX = 0;
		float centerY = 7.8f;
		float iconSize = 27;
		float posX = 0;

		for (var i = 0; i < _bannerNum ; i++)
		{
			var icon = new GameObject("pageIcon" + i);
			icon.transform.parent = pageIconLink.transform;
			UI2DSprite spriteIcon = icon.AddComponent<UI2DSprite>();
			spriteIcon.sprite2D = sprite1;
			spriteIcon.depth = 2;
			spriteIcon.SetDimensions((int)sprite1.textureRect.width, (int)sprite1.textureRect.height);
			posX = centerX + iconSize * i;

			var position = new Vector3 (posX, centerY, 0);

			icon.transform.localPosition = position;
			icon.transform.localScale = new Vector3 (1, 1, 1);
			icon.layer = 1;
			_pageIconObj.Add (icon);
		}

		_pageIcon = new GameObject("pageIcon");
		_pageIcon.transform.parent = _pageIconObj[0].transform;
		_pageIcon.transform.localPosition = new Vector3(0, 0, 0);
		_pageIcon.transform.localScale = new Vector3(1, 1, 1);

		UI2DSprite spritePageIcon = _pageIcon.AddComponent<UI2DSprite>();
		Sprite sprite2 =  LoadIcon("Common/pagelink_obj", "pagelink_2");
		spritePageIcon.sprite2D = sprite2;
		spritePageIcon.SetDimensions((int)sprite2.textureRect.width, (int)sprite2.textureRect.height);
		spritePageIcon.depth = 4;
	}

	private void updatePageIcon()
	{
		// Re-parenting the highlight to the selected dot and zeroing its local position places it
		// exactly on that dot.
		_pageIcon.transform.parent = _pageIconObj[ _serectBannerId % _bannerNum].transform;
		_pageIcon.transform.localPosition = new Vector3 (0, 0, 0);
		
	}

	/// <summary>
	/// Returns the sub-sprite named spriteName from the Resources asset fileName, or null if none
	/// matches.
	/// </summary>
	public static Sprite LoadIcon(string fileName,string spriteName)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite> (fileName);
		return System.Array.Find (sprites, sprite => sprite.name.Equals (spriteName));
	}

}
