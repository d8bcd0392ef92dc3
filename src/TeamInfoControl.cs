using UnityEngine;

public class TeamInfoControl : MonoBehaviour {
    public static TeamInfoControl Instance;

    public GameObject _panel;

    public TeamInfoControl() {
        Instance = this;
    }

    /// <summary>
    /// Checks only the panel's own flag, not whether its parents are active.
    /// </summary>
    public bool IsShowing() {
        return _panel.activeSelf;
    }
}
