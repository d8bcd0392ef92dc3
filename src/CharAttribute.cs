/// <summary>
/// Maximum hp and mp of a character, returned unchanged by getters.
/// </summary>
public class CharAttribute {
    public int _hp_max;
    public int _mp_max;

    public int Hp_max() {
        return _hp_max;
    }

    public int Mp_max() {
        return _mp_max;
    }
}
