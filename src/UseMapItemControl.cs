/*
 * Spends a recovery bottle to fill every unlocked hero's HP and MP, then shows a yellow buff on
 * the player and plays a heal sound.
 */
using UnityEngine;

public class UseMapItemControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTouchFullHpMp() {
        // The full check covers all heroes, locked ones included, so any hero below either maximum
        // lets the bottle be used.
        bool isFull = true;
        foreach (CharBase hero in DataControl.Instance._heros) {
            if (hero._state._hp < hero._charAttribute.Hp_max() || hero._state._mp < hero._charAttribute.Mp_max()) {
                isFull = false;
                break;
            }
        }
        if(isFull) {
            Utils.Instance.ShowTip(Localization.Get("tip_max_status"));
            return;
        }
        // Healing only happens when UseRecoverBottle returns true; otherwise nothing happens and
        // no tip is shown.
        if (DataControl.Instance.UseRecoverBottle()) {
            foreach (CharBase hero in DataControl.Instance._heros) {
                if (hero._state._unlocked) {
                    hero.SetHp(hero._charAttribute.Hp_max());
                }
            }
            foreach (CharBase hero in DataControl.Instance._heros) {
                if (hero._state._unlocked) {
                    hero.SetMp(hero._charAttribute.Mp_max());
                }
            }
            MapControl.Instance.ShowPlayerBuff(Color.yellow);
            SoundManager.Instance.PlaySound("sound_eff_impact_heal");
        }
    }
}
