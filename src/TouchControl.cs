/*
 * Turns keyboard keys, a virtual joystick, taps, swipes and a press-and-drag pad into single-step
 * map moves. The four directional moves go through OnTouchLeft, Right, Up and Down, which start a
 * 0.3 s cooldown, play the walk sound, pulse an arrow and call MapControl. Space goes to
 * OnTouchWait instead. CanMove gates every path: it checks the other dialogs, game progress, the
 * death, event and battle screens, and the _can_move flag that ShowMapMoveBtns toggles. The
 * control setting from DataControl picks the scheme: 2 turns a held mouse into repeated taps, 3
 * enables the hold-then-drag pad, and any value but 2 also reads the joystick axes.
 */
using UnityEngine;
using System.Collections;

public class TouchControl : MonoBehaviour {
    public static TouchControl Instance;

    public GameObject _map_move_btns;
    public GameObject _tutorial_dlg;
    public GameObject _tutorial_dlg_en;
    /// <summary>
    /// Indexed up, down, left, right (0 to 3) by the OnTouch methods.
    /// </summary>
    public GameObject[] _move_arrows;
    public GameObject _joystick;
    public GameObject _dream_btn;

    public GameObject _touch_display;
    public GameObject _touch_center;
    /// <summary>
    /// Indexed left, right, up, down (0 to 3) by the drag pad, which is a different order from
    /// _move_arrows.
    /// </summary>
    public GameObject[] _touch_dirs;

    /// <summary>
    /// Cleared when the move buttons are hidden and set again by EnableMoveDelay. CanMove returns
    /// it only after every screen check passes.
    /// </summary>
    bool _can_move = true;
    /// <summary>
    /// Seconds the mouse has been held under setting 3; the pad appears once this passes 0.5.
    /// </summary>
    private float _touched_time;
    /// <summary>
    /// True while the drag pad is shown. It is set after the hold delay and cleared on release.
    /// </summary>
    private bool _touched_confirm;
    /// <summary>
    /// Screen point where the pad was anchored; drag offsets are measured from it.
    /// </summary>
    private Vector3 _touched_point = Vector3.zero;
    /// <summary>
    /// Countdown between repeated pad moves while the drag stays beyond 20 units. It is 0 when the
    /// pad appears, so the first move is immediate, and it resets to 0.4 after each move.
    /// </summary>
    private float _touched_move_time;

    /// <summary>
    /// Seconds before the joystick or the held-tap mode may step again. Each directional move sets
    /// it to 0.3, so a held input gives about three steps per second.
    /// </summary>
    private float _joystick_cd;

    /// <summary>
    /// Sets the static Instance when the component is constructed, so other controllers call this
    /// object directly.
    /// </summary>
    public TouchControl() {
        Instance = this;
    }

    /// <summary>
    /// Only TeamInfoControl.Instance is null-checked; the other singletons must already exist,
    /// since Update calls this every frame.
    /// </summary>
    private bool CanMove() {
        if (TeamInfoControl.Instance != null && TeamInfoControl.Instance.IsShowing()) {
            return false;
        }
        if (DataControl.Instance._game_progress < DataControl.GameProgress.E_ENTER_GAME) {
            return false;
        }
        if (DeadControl.Instance._dead_screen.activeInHierarchy) {
            return false;
        }
        if (OpenJiTanControl.Instance.IsShowing()) {
            return false;
        }
        if (EventControl.Instance._event_dlg.activeInHierarchy) {
            return false;
        }
        if (BattleControl.Instance._battle_all.activeInHierarchy) {
            return false;
        }
        return _can_move;
    }
    
    // Use this for initialization
    void Start () {
        if (DataControl.Instance.IsOpenDream()) {
            _dream_btn.SetActive(true);
        }

        // The swap happens once at start, so the tutorial open and close handlers then toggle the
        // English dialog, and a later language change is not picked up here.
        if (Localization.language == "English") {
            _tutorial_dlg = _tutorial_dlg_en;
        }
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    /// <summary>
    /// Ignored over UI. On a 1000x800 screen, a tap at (900,500) lies inside the 120 to 680 height
    /// band. Its offset from the centre is (400,100), so the horizontal axis dominates and the move
    /// is right.
    /// </summary>
    private void FingerGestures_OnTap(Vector2 fingerPos, int tapCount) {
        if (!CanMove()) {
            return;
        }
        if (UICamera.isOverUI) {
            return;
        }
        Vector3 pos = new Vector3(fingerPos.x, fingerPos.y, 0);
        if (pos.y > Screen.height*0.15f && pos.y < Screen.height * 0.85f) {

            Vector3 mid_pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            Vector3 pos_dif = pos - mid_pos;
            // When both offsets are equal the vertical branch wins.
            if (Mathf.Abs(pos_dif.x) > Mathf.Abs(pos_dif.y))
            {
                if (pos_dif.x > 0)
                {
                    OnTouchRight();
                }
                else
                {
                    OnTouchLeft();
                }
            }
            else
            {
                if (pos_dif.y > 0)
                {
                    OnTouchUp();
                }
                else
                {
                    OnTouchDown();
                }
            }
        }
    }

    /// <summary>
    /// Any swipe direction other than the four listed triggers nothing.
    /// </summary>
    void FingerGestures_OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
        if (!CanMove()) {
            return;
        }
      
        if (direction == FingerGestures.SwipeDirection.Left) {
            OnTouchLeft();
        } else if (direction == FingerGestures.SwipeDirection.Right) {
            OnTouchRight();
        } else if (direction == FingerGestures.SwipeDirection.Up) {
            OnTouchUp();
        } else if (direction == FingerGestures.SwipeDirection.Down) {
            OnTouchDown();
        }
    }

    // Update is called once per frame
    void Update() {
        // All input, including the cooldown countdown, runs only while CanMove is true, so the
        // cooldown stays frozen while a blocking screen is up. Only one key is handled per frame,
        // in the order shown.
        if (CanMove()) {
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                OnTouchLeft();
            } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                OnTouchRight();
            } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
                OnTouchUp();
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                OnTouchDown();
            } else if (Input.GetKeyDown(KeyCode.Space)) {
                OnTouchWait();
            }

            // While cooling down the joystick is not read. The countdown also paces setting 2,
            // which checks _joystick_cd below.
            if (_joystick_cd > 0) {
                _joystick_cd -= Time.deltaTime;
            } else  if (DataControl.Instance.GetControlSetting() != 2) {

                Vector3 direction = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"),
                                           CnControls.CnInputManager.GetAxis("Vertical"),
                                           0.0f);
                if (direction == Vector3.zero)
                {
                    // A neutral stick clears any negative leftover, so the next push acts at once.
                    _joystick_cd = 0;
                }
                else
                {
                    // Picks the dominant axis within each quadrant, and ties go vertical. For
                    // example, (0.6, -0.8) falls in the second branch, 0.6 is not above 0.8, so
                    // the move is down. An x of exactly 0 uses the left-side branches, so (0, 0.5)
                    // moves up.
                    if (direction.x > 0 && direction.y >= 0)
                    {
                        if (direction.x > direction.y)
                        {
                            OnTouchRight();
                        }
                        else
                        {
                            OnTouchUp();
                        }
                    }
                    else if (direction.x > 0 && direction.y < 0)
                    {
                        if (direction.x > -direction.y)
                        {
                            OnTouchRight();
                        }
                        else
                        {
                            OnTouchDown();
                        }
                    }
                    else if (direction.x <= 0 && direction.y >= 0)
                    {
                        if (-direction.x > direction.y)
                        {
                            OnTouchLeft();
                        }
                        else
                        {
                            OnTouchUp();
                        }
                    }
                    else if (direction.x <= 0 && direction.y < 0)
                    {
                        if (-direction.x > -direction.y)
                        {
                            OnTouchLeft();
                        }
                        else
                        {
                            OnTouchDown();
                        }
                    }
                }
            }

            // Setting 2 feeds the held mouse position in as a tap whenever the cooldown has
            // expired. A held press therefore repeats steps every 0.3 s, still subject to the UI
            // check and the height band.
            if (DataControl.Instance.GetControlSetting() == 2) {
                if (_joystick_cd <= 0 && Input.GetMouseButton(0)) {
                    FingerGestures_OnTap(Input.mousePosition, 1);
                }
            } else if (DataControl.Instance.GetControlSetting() == 3) {
                if (Input.GetMouseButton(0)) {
                    if (!_touched_confirm) {
                        _touched_time += Time.deltaTime;
                        // The press must last over 0.5 s before the pad appears and anchors at the
                        // current mouse position.
                        if (_touched_time > 0.5f) {
                            _touched_confirm = true;
                            _touch_display.SetActive(_touched_confirm);
                            _touch_display.transform.localPosition = new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height /(2.5f));
                            _touched_point = Input.mousePosition;
                            _touched_move_time = 0;
                        }
                    }
                    // Computed every frame while held, but only used once the pad is confirmed.
                    Vector3 diff = Input.mousePosition - _touched_point;
                    if (_touched_confirm) {
                        // The knob follows the drag but stays within 20 units of the pad centre.
                        _touch_center.transform.localPosition = Vector3.ClampMagnitude(new Vector3(diff.x*1, diff.y*1, 0), 20);
                        // A drag of (30,10) has length about 31.6, so it moves. Because 30 exceeds
                        // 10 it goes right, and it flashes _touch_dirs[1].
                        if (diff.magnitude > 20) {
                            if (_touched_move_time > 0) {
                                _touched_move_time -= Time.deltaTime;
                            } else {
                                _touched_move_time = 0.4f;
                                if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y)) {
                                    if (diff.x > 0) {
                                        OnTouchRight();
                                        StartCoroutine(ClickTouchDir(_touch_dirs[1]));
                                    } else {
                                        OnTouchLeft();
                                        StartCoroutine(ClickTouchDir(_touch_dirs[0]));
                                    }
                                } else {
                                    if (diff.y > 0) {
                                        OnTouchUp();
                                        StartCoroutine(ClickTouchDir(_touch_dirs[2]));
                                    } else {
                                        OnTouchDown();
                                        StartCoroutine(ClickTouchDir(_touch_dirs[3]));
                                    }
                                }
                            }

                        }
                    }
                } else {
                    // Releasing resets the hold timer and hides the pad, so the next press needs
                    // the full 0.5 s again.
                    _touched_time = 0;
                    if (_touched_confirm) {
                        _touched_confirm = false;
                        _touch_display.SetActive(_touched_confirm);
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Flashes the direction cyan and grows it 1.2 times over 0.2 s. After 0.3 s it tints back to
    /// white and snaps to the scale captured at the start.
    /// </summary>
    private IEnumerator ClickTouchDir(GameObject dir) {
        TweenColor.Begin(dir, 0.2f, Color.cyan);
        Vector3 curscale = dir.transform.localScale;
        iTween.ScaleTo(dir, iTween.Hash("x", curscale.x * 1.2f, "y", curscale.y * 1.2f, "time", 0.2f));

        yield return new WaitForSeconds(0.3f);
        TweenColor.Begin(dir, 0.1f, Color.white);
        dir.transform.localScale = curscale;
    }

    /// <summary>
    /// Showing is refused while the team info or the JiTan dialog is open, and then the buttons and
    /// the flag are left unchanged. The joystick is hidden by disabling its Canvas, so its object
    /// stays active.
    /// </summary>
    public void ShowMapMoveBtns(bool isshow) {
        if (isshow) {
            if(TeamInfoControl.Instance.IsShowing() || OpenJiTanControl.Instance.IsShowing()) {
                return;
            }
            StartCoroutine(EnableMoveDelay());
        } else {
            _can_move = isshow;
        }
        _map_move_btns.SetActive(isshow);
        _joystick.GetComponent<Canvas>().enabled = isshow;
        
    }

    /// <summary>
    /// StartCoroutine runs a coroutine up to its first yield at once, so the flag is already set
    /// when ShowMapMoveBtns returns.
    /// </summary>
    IEnumerator EnableMoveDelay() {
        _can_move = true;
        yield break;
    }

    /// <summary>
    /// The arrow pulse starts before MapControl is asked to move. The same sequence is used by the
    /// right, up and down handlers.
    /// </summary>
    public void OnTouchLeft() {
        _joystick_cd = 0.3f;
        SoundManager.Instance.PlaySound("walk");
        StartCoroutine(ShowMoveForward(_move_arrows[2]));
        MapControl.Instance.PlayerMoveLeft();
    }

    public void OnTouchRight() {
        _joystick_cd = 0.3f;
        SoundManager.Instance.PlaySound("walk");
        StartCoroutine(ShowMoveForward(_move_arrows[3]));
        MapControl.Instance.PlayerMoveRight();
    }

    public void OnTouchUp() {
        _joystick_cd = 0.3f;
        SoundManager.Instance.PlaySound("walk");
        StartCoroutine(ShowMoveForward(_move_arrows[0]));
        MapControl.Instance.PlayerMoveUp();
    }

    public void OnTouchDown() {
        _joystick_cd = 0.3f;
        SoundManager.Instance.PlaySound("walk");
        StartCoroutine(ShowMoveForward(_move_arrows[1]));
        MapControl.Instance.PlayerMoveDown();       
    }

    /// <summary>
    /// Sets no cooldown and plays no sound, unlike the directional moves.
    /// </summary>
    public void OnTouchWait() {
        MapControl.Instance.PlayerMoveWait();
    }

    /// <summary>
    /// Does nothing under setting 3, where the drag pad gives its own feedback through
    /// ClickTouchDir. Otherwise it fades the arrow to 0.7 alpha and fades it out after 0.5 s.
    /// </summary>
    IEnumerator ShowMoveForward(GameObject arrow) {
        if (DataControl.Instance.GetControlSetting() == 3) {
            yield break;
        }
        TweenAlpha.Begin(arrow, 0.2f, 0.7f);
        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(arrow, 0.2f, 0);
    }

    /// <summary>
    /// Refused during battle. Movement is disabled before the dialog opens.
    /// </summary>
    public void OnTouchToturialOpen() {
        if (BattleControl.Instance._battle_all.activeInHierarchy) {
            return;
        }
        ShowMapMoveBtns(false);
        _tutorial_dlg.SetActive(true);
    }

    /// <summary>
    /// Re-enabling can be refused by ShowMapMoveBtns if the team info or JiTan dialog is open, but
    /// the tutorial closes either way.
    /// </summary>
    public void OnTouchToturialClose() {
        ShowMapMoveBtns(true);
        _tutorial_dlg.SetActive(false);
    }

    public void OnTouchOptionOpen() {
        OptionControl.Instance.Show();
    }

    public void ShowDreamBtn() {
        _dream_btn.SetActive(true);
    }
}
