/*
 * Keeps the battle root object; each new instance becomes Instance.
 */
using UnityEngine;

public class BattleControl : MonoBehaviour {
    public static BattleControl Instance;

    public GameObject _battle_all;

    public BattleControl() {
        Instance = this;
    }
}
