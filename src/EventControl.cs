/*
 * Keeps the event dialog object; each new instance becomes Instance.
 */
using UnityEngine;

public class EventControl : MonoBehaviour {
    public static EventControl Instance;

    public GameObject _event_dlg;

    public EventControl() {
        Instance = this;
    }
}
