/*
 * Keeps the death screen object; each new instance becomes Instance.
 */
using UnityEngine;

public class DeadControl : MonoBehaviour {
    public static DeadControl Instance;

    public GameObject _dead_screen;

    public DeadControl() {
        Instance = this;
    }
}
