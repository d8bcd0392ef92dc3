/*
 * Registers itself as Instance; IsShowing reports whether its panel is itself active, whatever its
 * parents.
 */
using UnityEngine;

public class OpenJiTanControl : MonoBehaviour {
    public static OpenJiTanControl Instance;

    public GameObject _panel;

    public OpenJiTanControl() {
        Instance = this;
    }

    public bool IsShowing() {
        return _panel.activeSelf;
    }
}
