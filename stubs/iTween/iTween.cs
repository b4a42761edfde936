// Stand-in for iTween (Pixelplacement, not served by a registry): MoveTo/ScaleTo add an iTween to the object that, once "time" seconds of
// game time have passed (counted in Update; easing is not drawn), sets the end "x"/"y"/"z" (position local when "islocal") and sends
// "oncomplete" to "oncompletetarget" (default: the moved object) with "oncompleteparams", as iTween does. A new tween of the same kind
// on an object replaces the running one, as iTween's conflict check does.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable args;
	bool move;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		// A trailing odd argument is dropped here. iTween logs an error and returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2) hash.Add(args[i], args[i + 1]);
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.move == move)
			{
				running.enabled = false;
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < (args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f)) return;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 v = !move ? transform.localScale : local ? transform.localPosition : transform.position;
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		if (!move) transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
