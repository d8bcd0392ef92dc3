using UnityEngine;

/// <summary>
/// Turns its object about the z axis, _speed degrees a second, while enabled.
/// </summary>
public class AutoRotate : MonoBehaviour {
    public float _speed = 90;

    void Update() {
        transform.Rotate(new Vector3(0, 0, _speed * Time.deltaTime));
    }
}
