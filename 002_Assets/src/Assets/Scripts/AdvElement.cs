/*
 * Wraps a new GameObject that carries a SpriteRenderer. It uses the given sprite or, when that is
 * null, the first sprite loaded from Resources at "adv/003". The sprite's world-space bounds are
 * recorded as width and height, and the renderer starts disabled. applyAction reuses or adds an
 * Animation component and plays the clip under one fixed name; stopAction stops it and drops the
 * reference.
 */
using UnityEngine;

public class AdvElement  {

	private float m_widht;
	private float m_height;
	private Animation m_action;
	private GameObject m_obj;

	public  AdvElement(Sprite element) {
		Debug.Log ("wtf1");
		m_obj = new GameObject("AdvElementOBJ");
		if(null == element){
			Debug.Log ("null");
			Sprite[] test = Resources.LoadAll<Sprite>("adv/003");
			if(test == null){
				Debug.Log ("in null");
			}
			else{
				Debug.Log ("in not null size : " + test.Length);
			}
			m_obj.AddComponent<SpriteRenderer>().sprite = test[0];
		}
		else{
			Debug.Log ("not null");
			m_obj.AddComponent<SpriteRenderer>().sprite = element;
		}

		m_widht = m_obj.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		m_height = m_obj.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_action = null;

		Debug.Log ("wtf2 size w " + m_widht + " h : " + m_height);
		// Rendering is off after construction, so a caller must enable the renderer before the
		// sprite shows.
		m_obj.GetComponent<SpriteRenderer> ().renderer.enabled = false;
	}

	static public AdvElement create(Sprite element){
		Debug.Log ("wtf create");
		AdvElement ret = new AdvElement(element);
		return ret;
	}

	public void applyAction(AnimationClip animation){
		if (null != m_action) {
			stopAction ();
		}
		m_widht = m_obj.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		m_height = m_obj.GetComponent<SpriteRenderer>().sprite.bounds.size.y;


		m_action = m_obj.GetComponent<Animation> ();
		if (null == m_action) {
			m_action = m_obj.AddComponent<Animation> ();
		}
		m_action.AddClip (animation, "newAni");
		m_action.Play ("newAni");

	}

	public void stopAction(){
		if (null != m_action) {
			m_action.Stop ();
			m_action = null;
		}
	}


}
