/*
 * Makes a Spine character wander the home screen with fake perspective, switching at random
 * between idle "wait" and walking "advance". Update counts down _animationTime. While walking, the
 * character moves by _moveVector scaled by depth, is clamped to a band that widens lower on
 * screen, turns at the sides, and takes its z from y. When the time runs out, a new state,
 * duration and direction are picked. A tap plays the next one-shot motion from tapMotionList with
 * its voice, and the Spine Complete callback returns the character to a looping wait.
 */
using UnityEngine;

public class HomeCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Horizontal limit when vmulti is 1; the left side uses the literal -710 as its matching
	/// value.
	/// </summary>
	private const float MAX_LR = 710;		// 画面外の幅
	private SkeletonAnimation _skeletonAnimation;
	private float _animationTime;
	private Vector2 _moveVector;
	/// <summary>
	/// Master id, formatted into the tap voice id; set through setMstId.
	/// </summary>
	private int _mstId;
	/// <summary>
	/// Per-character digit added to z so that characters at the same y keep a fixed order; set
	/// through setLockZ.
	/// </summary>
	private int _lockZposId;
	int _onPressCounter = 0;
	int _tapMotionNo = 0;

	/// <summary>
	/// Each entry is an animation name and the voice suffix played with it; taps cycle through the
	/// entries in order.
	/// </summary>
	private string[][] tapMotionList = 
	{
		new string[] { "attack", "0100" },
		new string[] { "skillattack", "0110" }
	};

	private enum MoveCharacterAngle{
		MOVE_LEFT = 0,
		MOVE_RIGHT = 1
	};
	void Start ()
	{
		_skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		_moveVector = new Vector2( 0f, 0f );
		// A random first duration, so characters don't change state in step.
		_animationTime = Random.Range(0f, 10f);
		// Tap collider spanning x -150 to 0 and y 0 to 260 in local space.
		BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(-75,130,0);
		boxCollider.size = new Vector3(150,260,1);
	}

	void Update()
	{
		if ( 0 < _onPressCounter )
			_onPressCounter--;

		if (0 < _animationTime) {
			_animationTime -= Time.deltaTime;

			if( "advance" == _skeletonAnimation.AnimationName ) {
				//距離
				//u = 170
				//v = 30
				float umulti = -(gameObject.transform.localPosition.y - 170) / 420;
				// vmulti scales the side limits: y -250 gives 1 (±710), and y -110 gives 0.5
				// (±355).
				float vmulti = -(gameObject.transform.localPosition.y - 30) / 280;
				//上下方向
				float newlocalPositionY = System.Math.Min( -110f, System.Math.Max( -250f, gameObject.transform.localPosition.y + (_moveVector.y * umulti) ) );
				//左右方向
				float newlocalPositionX = System.Math.Min( (MAX_LR) * vmulti, System.Math.Max( (-710) * vmulti, gameObject.transform.localPosition.x + (_moveVector.x * umulti) ) );
				// z is derived from y with the last digit cleared for the lock id. For example, y
				// -200 gives 23000, and lock id 3 makes it 23.003, so characters lower on screen
				// get a smaller z.
				float zOrderAdd = (float)((int)((25 + (newlocalPositionY / 100f)) * 1000) / 10 * 10 + _lockZposId) / 1000;
				gameObject.transform.localPosition = new Vector3(newlocalPositionX, newlocalPositionY, zOrderAdd);

				// Reaching either side limit turns the character and reverses its horizontal
				// movement.
				if( (MAX_LR) * vmulti <= newlocalPositionX ){
					updateAngle( MoveCharacterAngle.MOVE_LEFT );
					_moveVector = new Vector2( -_moveVector.x, _moveVector.y );
				}else if( (-710) * vmulti >= newlocalPositionX ){
					updateAngle( MoveCharacterAngle.MOVE_RIGHT );
					_moveVector = new Vector2( -_moveVector.x, _moveVector.y );
				}

				// Scale is set again every frame because umulti changes with y; the sign of the x
				// scale carries the facing.
				if( getAngle() == MoveCharacterAngle.MOVE_RIGHT ){
					gameObject.transform.localScale = new Vector3( umulti, umulti, 1 );
				}else{
					gameObject.transform.localScale = new Vector3( -umulti, umulti, 1 );
				}
			}
		} else {

			// After a wait the character always walks. Otherwise it picks wait or advance at
			// random.
			if( "wait" == _skeletonAnimation.AnimationName ) {

				_skeletonAnimation.AnimationName = "advance";
				
			} else {
				int id = Random.Range( 0, 2 );
				_skeletonAnimation.AnimationName = new string[2]{ "wait", "advance" }[id];
			}

			if( "advance" == _skeletonAnimation.AnimationName ) {

				_animationTime = Random.Range(7f, 15f);
				
				MoveCharacterAngle newAngle = (MoveCharacterAngle)Random.Range( 0, 2 );
				//v = 30
				float vmulti = -(gameObject.transform.localPosition.y - 30) / 280;
				// Beyond ±510 × vmulti the direction is forced back inward, so a walk never starts
				// toward the nearer edge.
				if( (510) * vmulti < gameObject.transform.localPosition.x ){
					newAngle = MoveCharacterAngle.MOVE_LEFT;
				}else if( (-510) * vmulti > gameObject.transform.localPosition.x ){
					newAngle = MoveCharacterAngle.MOVE_RIGHT;
				}
				// Speed is 1 to 2 units per frame horizontally in the chosen direction and -1 to 1
				// vertically, before depth scaling.
				float x = Random.Range(1f, 2f) * ( ( newAngle == MoveCharacterAngle.MOVE_LEFT) ? -1 : 1 );

				float y = Random.Range(-1f, 1f);

				_moveVector = new Vector2( x, y );

				if( 0 < _moveVector.x ){
					updateAngle( MoveCharacterAngle.MOVE_RIGHT );
				}else{
					updateAngle( MoveCharacterAngle.MOVE_LEFT );
				}
			} else {
				_animationTime = Random.Range(3f, 10f);

				_moveVector = new Vector2( 0f, 0f );
			}
		}
	}

	/// <summary>
	/// Positive x scale means facing right.
	/// </summary>
	private MoveCharacterAngle getAngle(){
		if( 0 < gameObject.transform.localScale.x )
		{
			return MoveCharacterAngle.MOVE_RIGHT;
		}

		return MoveCharacterAngle.MOVE_LEFT;
	}

	/// <summary>
	/// Flipping mirrors the body, which spans -150 to 0 around its origin. Shifting x by 150 ×
	/// umulti keeps the body in the same place on screen.
	/// </summary>
	private void updateAngle( MoveCharacterAngle newAngle ){

		if( getAngle() == newAngle ){
			return;
		}

		//距離
		//u = 170
		float umulti = -(gameObject.transform.localPosition.y - 170) / 420;

		if( newAngle == MoveCharacterAngle.MOVE_RIGHT ){
			gameObject.transform.localScale = new Vector3( umulti, umulti, 1 );
			gameObject.transform.localPosition = new Vector3( gameObject.transform.localPosition.x + (150 * umulti), gameObject.transform.localPosition.y, gameObject.transform.localPosition.z );
		}else{
			gameObject.transform.localScale = new Vector3( -umulti, umulti, 1 );
			gameObject.transform.localPosition = new Vector3( gameObject.transform.localPosition.x - (150 * umulti), gameObject.transform.localPosition.y, gameObject.transform.localPosition.z );
		}
	}

	void OnPress( bool isDown )
	{
		if ( 0 < _onPressCounter )
			return;
			
		_onPressCounter = GameSettings.TAP_COUNT;

		// Only a looping animation can be interrupted, so a tap motion plays to its end. The
		// 10-second timer keeps Update from replacing it in the meantime.
		if ( isDown && _skeletonAnimation.loop )
		{
			_animationTime = 10f;
			_skeletonAnimation.loop = false;
			_skeletonAnimation.AnimationName = this.tapMotionList[ _tapMotionNo ][0];
			_skeletonAnimation.state.Complete += ApplyDamageCompleted;
			// The voice id is the master id padded to four digits plus the motion suffix, e.g. id
			// 12 with the first motion gives "0012_0100".
			string voiceId = string.Format( "{0:0000}_{1}", _mstId, this.tapMotionList[ _tapMotionNo ][1] );
			SoundSwitchManager.playVoicePut( voiceId );
			_tapMotionNo = ( _tapMotionNo + 1 ) % this.tapMotionList.Length;
		}
	}

	void ApplyDamageCompleted (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Unsubscribing first makes the handler run once per tap; the character then loops "wait"
		// for 3 seconds.
		state.Complete -= ApplyDamageCompleted;
		_animationTime = 3f;
		_skeletonAnimation.loop = true;
		_skeletonAnimation.AnimationName = "wait";
	}

	public void setLockZ( int lockId ){
		_lockZposId = lockId;
	}

	public void setMstId( int mstId ){
		_mstId = mstId;
	}
}
