using UnityEngine;

/// <summary>
/// Holds the player's progress and settings: how far the game has gone, the highest map reached,
/// the party, the control mode and the recover bottles.
/// </summary>
public class DataControl : MonoBehaviour {
    public static DataControl Instance;

    public enum GameProgress {
        E_LOADING,
        E_ENTER_GAME,
    }

    public GameProgress _game_progress;
    public int _map_clear;
    public CharBase[] _heros;
    public bool _open_dream;
    // 2 tap zones, 3 hold-and-drag, any other value the joystick.
    public int _control_setting;
    public int _recover_bottle;

    public DataControl() {
        Instance = this;
    }

    public bool IsOpenDream() {
        return _open_dream;
    }

    public int GetControlSetting() {
        return _control_setting;
    }

    public bool UseRecoverBottle() {
        if (_recover_bottle <= 0) {
            return false;
        }
        _recover_bottle--;
        return true;
    }
}
