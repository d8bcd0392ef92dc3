using UnityEngine;
using System.Collections;

/// <summary>
/// The current map and the player's tile on it. Every map is _width by _height tiles, and a
/// player arriving on a map starts on its centre tile. x grows to the right and y upwards.
/// </summary>
public class MapControl : MonoBehaviour {
    public static MapControl Instance;

    public GameObject _player;
    public int _width = 9;
    public int _height = 9;
    public int _map_index;
    public int _player_x = 4;
    public int _player_y = 4;
    public int _turn;

    public MapControl() {
        Instance = this;
    }

    public static string GetMapName(int index) {
        return Localization.Get("map_name");
    }

    public void PlayerMoveLeft() {
        PlayerMove(-1, 0);
    }

    public void PlayerMoveRight() {
        PlayerMove(1, 0);
    }

    public void PlayerMoveUp() {
        PlayerMove(0, 1);
    }

    public void PlayerMoveDown() {
        PlayerMove(0, -1);
    }

    /// <summary>
    /// A step off the map does nothing and takes no turn.
    /// </summary>
    void PlayerMove(int dx, int dy) {
        int x = _player_x + dx;
        int y = _player_y + dy;
        if (x < 0 || x >= _width || y < 0 || y >= _height) {
            return;
        }
        _player_x = x;
        _player_y = y;
        _turn++;
    }

    public void PlayerMoveWait() {
        _turn++;
    }

    public void GoToMap(int index, bool to_start, bool pass_turn) {
        _map_index = index;
        if (to_start) {
            _player_x = _width / 2;
            _player_y = _height / 2;
        }
        if (pass_turn) {
            _turn++;
        }
    }

    public void ShowPlayerBuff(Color color) {
        StartCoroutine(FlashPlayer(color));
    }

    IEnumerator FlashPlayer(Color color) {
        TweenColor.Begin(_player, 0.2f, color);
        yield return new WaitForSeconds(0.5f);
        TweenColor.Begin(_player, 0.2f, Color.white);
    }
}
