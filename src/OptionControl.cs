/*
 * Registers itself as Instance; Show activates the option panel, which Scene builds inactive.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour {
    public static OptionControl Instance;

    public GameObject _option_panel;

    public OptionControl() {
        Instance = this;
    }

    public void Show() {
        _option_panel.SetActive(true);
    }
}
