/*
 * Creates the game objects and components the scripts expect and fills their public fields, as the
 * inspector would. Build first clears every object and coroutine through EngineLoop.Reset. It then
 * creates each controller with Add, whose constructor makes it the type's static Instance, and
 * links the panels and widgets that controller uses. Obj and Add take a parent and an active flag,
 * so panels start hidden and nested objects can be reached by child index.
 */
using System.Linq;
using UnityEngine;

// Builds what the scene file would hold, wired as the inspector would, in place of the last scene.
public static class Scene {
    public static void Build() {
        // Without the reset a second Build would leave the first scene's objects findable by name,
        // ahead of the new ones.
        EngineLoop.Reset();
        DataControl data = Add<DataControl>("Data");
        data._game_progress = DataControl.GameProgress.E_ENTER_GAME;
        data._map_clear = 4;
        data._control_setting = 1;
        data._recover_bottle = 3;
        // Two unlocked heroes and one locked, each at 30 of 100 hp and 5 of 40 mp, which Status
        // prints as 30/5.
        data._heros = new CharBase[] { Hero(true), Hero(true), Hero(false) };

        Add<MapControl>("Map")._player = Add<UITexture>("Player").gameObject;
        Add<Utils>("Utils")._tip_label = Add<UILabel>("Tip");
        SoundManager sound = Add<SoundManager>("Sound");
        sound._source = sound.gameObject.AddComponent<AudioSource>();
        // PlaySound picks clips by these names; any other name plays nothing.
        sound._clips = new AudioClip[] { new AudioClip { name = "walk" }, new AudioClip { name = "sound_eff_impact_heal" } };
        Add<TeamInfoControl>("TeamInfo")._panel = Obj("TeamInfoPanel", null, false);
        Add<OpenJiTanControl>("JiTan")._panel = Obj("JiTanPanel", null, false);
        Add<DeadControl>("Dead")._dead_screen = Obj("DeadScreen", null, false);
        Add<EventControl>("Event")._event_dlg = Obj("EventDlg", null, false);
        Add<BattleControl>("Battle")._battle_all = Obj("BattleAll", null, false);
        Add<OptionControl>("Option")._option_panel = Obj("OptionPanel", null, false);

        TouchControl touch = Add<TouchControl>("Touch");
        touch._map_move_btns = Obj("MoveBtns");
        touch._tutorial_dlg = Obj("Tutorial", null, false);
        touch._tutorial_dlg_en = Obj("TutorialEn", null, false);
        touch._move_arrows = new[] { "ArrowUp", "ArrowDown", "ArrowLeft", "ArrowRight" }.Select(name => Add<UITexture>(name).gameObject).ToArray();
        foreach (GameObject arrow in touch._move_arrows) {
            // The arrows start fully transparent, so they are hidden without being deactivated.
            arrow.GetComponent<UITexture>().alpha = 0;
        }
        touch._joystick = Add<Canvas>("Joystick").gameObject;
        touch._dream_btn = Obj("DreamBtn", null, false);
        touch._touch_display = Obj("DragPad", null, false);
        // Children of DragPad, which starts inactive, so they are hidden along with it.
        touch._touch_center = Obj("DragCenter", touch._touch_display);
        touch._touch_dirs = new[] { "DragLeft", "DragRight", "DragUp", "DragDown" }.Select(name => Add<UITexture>(name, touch._touch_display).gameObject).ToArray();

        TransportControl transport = Add<TransportControl>("Transport");
        transport._transport_dlg = Obj("TransportDlg", null, false);
        // Grid is child 0 of TransportDlg; Reposition lays its children five to a row and 60 apart
        // vertically, so the sixth lands at (0, -60).
        transport._target_parent = Add<UIGrid>("Grid", transport._transport_dlg);
        transport._target_parent.maxPerLine = 5;
        transport._target_parent.cellHeight = 60;
        TransportTargetControl target = Add<TransportTargetControl>("Target", null, false);
        target._bg = target.gameObject.AddComponent<UITexture>();
        target._show_lb = Add<UILabel>("Label", target.gameObject);
        transport._target_obj = target.gameObject;

        TransportState pad = Add<TransportState>("Pad");
        pad._ground = Add<UITexture>("Ground", pad.gameObject);
        pad._ground.gameObject.AddComponent<AutoRotate>();
        // Particle systems under Pad, whose emission flag show reports.
        Add<ParticleSystem>("Particles1", pad.gameObject);
        Add<ParticleSystem>("Particles2", pad.gameObject);

        TransportEffect effect = Add<TransportEffect>("Effect");
        effect._delay = 0.5f;
        effect.gameObject.AddComponent<UITexture>();
        Add<UpDownFloat>("Float");
        Add<UseMapItemControl>("Items");
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true) {
        var obj = new GameObject(name);
        // A null parent leaves the object at the root.
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// The component goes on a fresh object, so each Add call makes one object with that name.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static CharBase Hero(bool unlocked) {
        var hero = new CharBase();
        hero._state = new CharState { _hp = 30, _mp = 5, _unlocked = unlocked };
        hero._charAttribute = new CharAttribute { _hp_max = 100, _mp_max = 40 };
        return hero;
    }
}
