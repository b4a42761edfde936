/*
 * Every frame, moves this object onto the layer one above its parent's current layer.
 */
using UnityEngine;

/// <summary>
/// フィールドエフェクトのレイヤーをアイコンの上に保つ
/// （チュートリアル中はアイコンのレイヤーが入れ替わるため、毎フレーム親に合わせる）
/// </summary>
public class FieldEffectLayerCheck : MonoBehaviour
{
	void Update()
	{
		gameObject.layer = transform.parent.gameObject.layer + 1;
	}
}
