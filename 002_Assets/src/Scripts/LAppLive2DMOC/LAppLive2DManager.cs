/*
 * Starts Live2D once on Awake, then advances its user clock by each frame's elapsed milliseconds.
 */
using UnityEngine;
using live2d;

public class LAppLive2DManager : MonoBehaviour{
	void Awake(){
		
		Live2D.init ();
	}
	void Start () {
	}
	
	void Update () {
		UtSystem.setUserTimeMSec( UtSystem.getUserTimeMSec()+( int )( Time.deltaTime * 1000 ) ) ;
	}
}
