/*
 * Pulses the sprite's alpha between 0 and 0.75 in real time, so it blinks even while game time is
 * stopped.
 */
using UnityEngine;

/// <summary>
/// チュートリアルバトルのデッドライン表示（赤い線を点滅させる）
/// </summary>
public class TutorialDeadLine : MonoBehaviour
{
	private const float BLINK_SPEED = 4f;	// 点滅の速さ

	private UI2DSprite _sprite;

	void Start()
	{
		_sprite = gameObject.GetComponent<UI2DSprite>();
	}

	void Update()
	{
		// バトルは止まっている（timeScale = 0）ので実時間で点滅させる
		Color color = _sprite.color;
		// The absolute sine at speed 4 repeats every π/4 ≈ 0.79 seconds.
		color.a = 0.75f * Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * BLINK_SPEED));
		_sprite.color = color;
	}
}
