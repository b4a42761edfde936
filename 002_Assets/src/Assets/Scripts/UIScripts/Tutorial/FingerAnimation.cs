/*
 * Moves the finger back and forth from the base position toward the side chosen in setPositon, by
 * 0 to MOVE_WIDTH units.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの指のアニメーション
/// 対象を指した位置から、対象の反対側へ行ったり来たりさせる
/// </summary>
public class FingerAnimation : MonoBehaviour
{
	private const float MOVE_WIDTH = 10f;	// 揺れ幅
	private const float MOVE_SPEED = 6f;	// 揺れる速さ

	private Vector3 _basePosition;
	private Vector3 _direction;

	public void setPositon(Vector3 position, TutorialImageManager.TargetObjectPosition target)
	{
		_basePosition = position;
		// A target not matched by these cases keeps the last direction, which starts as zero and
		// leaves the finger still.
		switch (target) {
		case TutorialImageManager.TargetObjectPosition.Top:
			_direction = Vector3.up;
			break;
		case TutorialImageManager.TargetObjectPosition.Bottom:
			_direction = Vector3.down;
			break;
		case TutorialImageManager.TargetObjectPosition.Right:
			_direction = Vector3.right;
			break;
		case TutorialImageManager.TargetObjectPosition.Left:
			_direction = Vector3.left;
			break;
		}
	}

	/// <summary>
	/// The absolute sine keeps the offset between 0 and 10 and repeats every π/6, about 0.52
	/// seconds, so the finger returns to the base roughly twice a second.
	/// </summary>
	void Update()
	{
		// チュートリアル中は時間が止まっている（timeScale = 0）ので実時間で動かす
		transform.localPosition = _basePosition + _direction * (Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * MOVE_SPEED)) * MOVE_WIDTH);
	}
}
