/*
 * Grows the window from scale 0 toward 1, halving the remaining gap each frame (0, 0.5, 0.75, …);
 * end snaps straight to full size.
 */
using System;
using UnityEngine;

/// <summary>
/// 共通ダイアログアニメーション
/// </summary>

public class CommonDialogAnimation : MonoBehaviour
{
	private float scale;

	public void init()
	{
		this.scale = 0f;
		gameObject.transform.localScale = new Vector3(this.scale, this.scale, 1);
	}

	private void Update()
	{
		this.scale = Math.Min(1f, (this.scale + 1f) / 2);
		gameObject.transform.localScale = new Vector3(this.scale, this.scale, 1);
	}
	public void end()
	{
		this.scale = 1f;
		gameObject.transform.localScale = new Vector3(1f,1f, 1);
	}
}
