/*
 * Spins the attached object around its local Z axis at 45 degrees per second, adding each frame's
 * share in Update.
 */
using UnityEngine;

public class PlayerLevelUpRoteBg : MonoBehaviour {
    private float _rotate;
    private float _roteSpeed;

    void Start () {
        _rotate = 0;
        _roteSpeed = 45f;
    }

    void Update () {
        float dt = Time.deltaTime / 1f;
        _rotate += _roteSpeed * dt;
        gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, _rotate));
    }
}
