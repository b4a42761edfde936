/*
 * Left or right arrow for the home banner carousel. While it is held it darkens from full
 * brightness to half over ten frames. On release it pages the sibling BannerScrollView's
 * HomeBannerScrollControl back or forward by one banner. Press edges are ignored for
 * GameSettings.TAP_COUNT frames after each accepted one.
 */
using UnityEngine;

public class HomeBannerArrowButton : MonoBehaviour
{
	public enum BannerArrowAngle
	{
		Left,
		Right
	};

	private bool _onMouse;
	private UI2DSprite _sprite;
	private float _contrast;
	int _onPressCounter = 0;

	public BannerArrowAngle angle;

	void Start ()
	{
		_onMouse = false;
		_contrast = 1;

		_sprite = gameObject.GetComponent<UI2DSprite>();

	}

	void Update()
	{

		if(_onMouse)
			_contrast = System.Math.Max( _contrast - 0.05f, 0.5f );
		else
			_contrast = System.Math.Min( _contrast + 0.05f,1 );
		
		_sprite.color = new Color( _contrast, _contrast, _contrast, 1 );

		if ( 0 < _onPressCounter )
			_onPressCounter--;

	}
		
	void OnPress( bool isDown )
	{
		if ( 0 < _onPressCounter )
			return;
			
		_onPressCounter = GameSettings.TAP_COUNT;
		if( isDown )
		{
			_onMouse = true;
		}else{
			if( _onMouse )
			{
				// On release, brightness snaps back to 1 at once instead of fading.
				_sprite.color =  new Color( 1, 1, 1, 1 );
				_onMouse = false;
				_contrast = 1;
				HomeBannerScrollControl control = transform.parent.FindChild("BannerScrollView").GetComponent<HomeBannerScrollControl>();
				switch( angle )
				{
					case BannerArrowAngle.Left:
						control.slideBack();
						break;
					case BannerArrowAngle.Right:
						control.slideNext();
						break;
				}
				
			}
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}
}
