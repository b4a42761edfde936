// Stand-in for NGUI 3.x EventDelegate (library not served by a registry): a target component's method, found by name, with parameters
// made from its signature; Execute calls it by reflection with the parameters' objects.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	[System.Serializable]
	public class Parameter
	{
		public Object obj;
	}

	MonoBehaviour mTarget;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethod = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		mParameters = new Parameter[mMethod.GetParameters().Length];
		for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
	}

	public Parameter[] parameters { get { return mParameters; } }

	public bool Execute()
	{
		if (mTarget == null || !mTarget.enabled) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].obj;
		mMethod.Invoke(mTarget, args);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++) list[i].Execute();
	}
}
