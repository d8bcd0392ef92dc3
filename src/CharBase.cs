/// <summary>
/// A character's state and attributes; setters write hp and mp unclamped.
/// </summary>
public class CharBase {
    public CharState _state;
    public CharAttribute _charAttribute;

    public void SetHp(int hp) {
        _state._hp = hp;
    }

    public void SetMp(int mp) {
        _state._mp = mp;
    }
}
