/// <summary>
/// A hero of the party: its current state and its attributes.
/// </summary>
public class CharBase {
    public CharState _state = new CharState();
    public CharAttribute _charAttribute = new CharAttribute();

    public void SetHp(int hp) {
        _state._hp = hp;
    }

    public void SetMp(int mp) {
        _state._mp = mp;
    }
}
