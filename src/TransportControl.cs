/*
 * Opens a map-travel dialog and hides the movement controls while it is shown, then restores them
 * on close. The target list is built once with one entry per map index. Later openings only
 * refresh each entry's locked or unlocked look to match current progress.
 */
using UnityEngine;

public class TransportControl : MonoBehaviour {
    public static TransportControl Instance;
    public GameObject _transport_dlg;
    public UIGrid _target_parent;

    public GameObject _target_obj;

    bool _inited;

    public TransportControl() {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTouchTransport() {
        TouchControl.Instance.ShowMapMoveBtns(false);
        _transport_dlg.SetActive(true);

        InitTargets();
    }

    public void OnCloseTransport() {
        TouchControl.Instance.ShowMapMoveBtns(true);
        _transport_dlg.SetActive(false);
    }

    void RefreshState() {
        TransportTargetControl[] targets = _target_parent.GetComponentsInChildren<TransportTargetControl>();
        foreach (TransportTargetControl target in targets) {
            target.RefreshState();
        }
    }

    void InitTargets() {
        if (_inited) {
            RefreshState();
            return;
        }
        Utils.ClearChildren(_target_parent.transform);
        // skipCount is 1, so the entries cover indices 0 to 99. Each label is the map name plus a
        // 1-based number, so index 4 shows map 4's name followed by 5.
        int skipCount = 1;
        for (int i = 0; i < 100;i+=skipCount) {
            GameObject target_obj = Utils.Instance.QuickInstantiate(_target_obj, _target_parent.transform);
            target_obj.GetComponent<TransportTargetControl>().Setup(i, MapControl.GetMapName(i) + " " + (i+1));
        }

        // The grid is re-laid out by a coroutine after all children have been added.
        StartCoroutine(Utils.Instance.RefreshUIGridAsyc(_target_parent));

        _inited = true;
    }
}
