/*
 * Lays out and configures the home-screen buttons HomeButton1 to HomeButton5 once, in Start, from
 * a text resource with one line per button in the form "x,y[,badgeX,badgeY[,badgeFile]]". Each
 * shown button gets its own sprite, widget size and collider. A negative coordinate, a missing
 * line or an empty line hides the button. A per-button count then decides whether the child
 * "NewIcon" badge shows, and the shared home_new sprite is used when the badge has no sprite of
 * its own.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour
{
	void Start ()
	{
		string positionsText = ResourceManager.loadSenarioScript( "home/home_icon/home_icon_position.txt" );
		string[] positionsStr;
		// An empty file gives no lines, so every button falls into the hide branch below.
		if ( 0 < positionsText.Length )
		{
			positionsStr = positionsText.Split( new char[]{'\n'} );
		}
		else
		{
			positionsStr = new string[0];
		}

		//お知らせ：0、プレゼント：1、ミッション：2、クエストミッション：3
		int[] notiArray = {
			( WebViewNewDrawManager.isNewNotice() ? 1 : 0 ),
			UserData.trnMypageNoticeInfo.presentCount,
			UserData.trnMypageNoticeInfo.missionClearCount,
			UserData.trnMypageNoticeInfo.eventMissionClearCount,
			1
		};

		// Shared fallback badge sprite, used only when a button's NewIcon has no sprite yet.
		Sprite newIcon = ResourceManager.loadSprite( "home/home_icon/home_new.png" );

		// i runs from 1 to 5, one pass per notiArray entry; entry i-1 and text line i-1 both
		// belong to HomeButton{i}.
		for ( int i = 1; notiArray.Length > ( i - 1 ); i++ )
		{
			GameObject targetButton = transform.FindChild( "HomeButton" + string.Format( "{0:0}", i ) ).gameObject;

			int positionIndex = i - 1;
			// A line past the end of the file, or an empty line, hides the button and skips its
			// badge handling.
			if ( positionsStr.Length > positionIndex && 0 < positionsStr[positionIndex].Length )
			{
				string[] position = positionsStr[positionIndex].Split( new char[]{','} );
				// With fewer than two fields the button keeps its current active state and
				// position but still reaches the badge handling below.
				if ( 2 <= position.Length )
				{
					int x = int.Parse( position[0] );
					int y = int.Parse( position[1] );

					// A negative x or y hides the button, e.g. "-1,0".
					if ( 0 > x 
							|| 0 > y )
					{
						targetButton.SetActive( false );
						continue;
					}		

					// The icon sprite is chosen by button number i, and the widget and collider
					// are sized from its bounds so the tap area matches the image.
					Sprite sprite = ResourceManager.loadSprite( ResourceManager.FileType.HOME_ICON, i, true );
					targetButton.GetComponent<UI2DSprite>().sprite2D = sprite;
					targetButton.GetComponent<UI2DSprite>().width = ( int )sprite.bounds.size.x;
					targetButton.GetComponent<UI2DSprite>().height = ( int )sprite.bounds.size.y;
					targetButton.GetComponent<BoxCollider>().size = new Vector3( sprite.bounds.size.x, sprite.bounds.size.y, 0 );

					targetButton.SetActive( true );
					targetButton.transform.localPosition = new Vector3( int.Parse( position[0] ), int.Parse( position[1] ), 0 );
					// Fields 3 and 4 place the NewIcon badge relative to its button.
					if ( 4 <= position.Length )
					{
						int newIconX = int.Parse( position[2] );
						int newIconY = int.Parse( position[3] );
						targetButton.transform.FindChild( "NewIcon" ).transform.localPosition = new Vector3( newIconX, newIconY, 0 );
					}
					// Field 5 names a badge image under home/home_icon/; if it fails to load, the
					// badge's UI2DSprite is destroyed instead.
					if ( 5 <= position.Length )
					{
						Sprite iconImage = ResourceManager.loadSprite( "home/home_icon/" + position[4] );
						Transform newIconTransform = targetButton.transform.FindChild( "NewIcon" );
						if ( null != iconImage )
						{
							newIconTransform.GetComponent<UI2DSprite>().sprite2D = iconImage;
							newIconTransform.GetComponent<UI2DSprite>().width = ( int )iconImage.bounds.size.x;
							newIconTransform.GetComponent<UI2DSprite>().height = ( int )iconImage.bounds.size.y;
						}
						else
						{
							Destroy( newIconTransform.GetComponent<UI2DSprite>() );
						}
					}
				}
			}
			else
			{
				targetButton.SetActive( false );
				continue;
			}

				// A count of -1 hides the whole button; any positive count shows the badge, and
				// zero or another negative hides it.
				if ( notiArray.Length > positionIndex )
				{
					if ( -1 == notiArray[positionIndex] )
					{
						targetButton.SetActive( false );
					}
					else
					{
						Transform newIconTransform = targetButton.transform.FindChild( "NewIcon" );
						// A badge without a sprite component is left as it is.
						if ( null == newIconTransform.GetComponent<UI2DSprite>() )
						{
							continue;
						}
						if ( 0 < notiArray[positionIndex] )
						{
							// A badge image from field 5 takes priority; the shared home_new
							// sprite only fills an empty badge.
							if ( null == newIconTransform.GetComponent<UI2DSprite>().sprite2D )
							{
								newIconTransform.GetComponent<UI2DSprite>().sprite2D = newIcon;
								newIconTransform.GetComponent<UI2DSprite>().width = ( int )newIcon.bounds.size.x;
								newIconTransform.GetComponent<UI2DSprite>().height = ( int )newIcon.bounds.size.y;
							}
							newIconTransform.gameObject.SetActive( true );
						}
						else
						{
							newIconTransform.gameObject.SetActive( false );
						}
					}
				}
			}
	}
}
