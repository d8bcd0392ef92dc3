using UnityEngine;

public class TransportTargetControl : MonoBehaviour {
    int _map_index;
    public UILabel _show_lb;
    public UITexture _bg;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A map counts as reachable when its index is at most _map_clear. Locked entries are drawn at
    /// half alpha, and OnClickSelect does nothing for them.
    /// </summary>
    public void RefreshState() {
        if( _map_index <= DataControl.Instance._map_clear ) {
            _show_lb.color = new Color(0.17f, 0.17f, 0.17f);
            _bg.color = Color.white;
        } else {
            _show_lb.color = new Color(0.17f, 0.17f, 0.17f, 0.5f);
            _bg.color = new Color(1, 1, 1, 0.5f);
        }
    }

    /// <summary>
    /// Setup must run before RefreshState means anything, since _map_index starts at 0.
    /// </summary>
    public void Setup(int index, string name) {
        _map_index = index;
        _show_lb.text = name;
        RefreshState();
    }

    public void OnClickSelect() {
        if (_map_index > DataControl.Instance._map_clear) {
            return;
        }
        MapControl.Instance.GoToMap(_map_index, true, true);
        TransportControl.Instance.OnCloseTransport();
    }
}
