/// <summary>
/// A character's current hp, mp and whether it is unlocked.
/// </summary>
public class CharState {
    public int _hp;
    public int _mp;
    public bool _unlocked;
}
