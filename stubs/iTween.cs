// Stand-in for the iTween plug-in: MoveTo and ScaleTo over the frames, once or ping-pong.
// The stand-in engine has local positions only, so "islocal" changes nothing.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Adds a component that interpolates local position or scale each frame, once or ping-pong; unlike
/// iTween, a "z" argument is ignored and a missing easetype gives linear rather than easeOutExpo.
/// </summary>
public class iTween : MonoBehaviour {
    public enum EaseType { linear, easeInOutSine }

    bool _scale;
    bool _ping_pong;
    EaseType _ease;
    float _duration;
    float _elapsed;
    Vector3 _from, _to;

    public static Hashtable Hash(params object[] args) {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Launch(target, args, false);
    }

    public static void ScaleTo(GameObject target, Hashtable args) {
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool scale) {
        iTween tween = target.AddComponent<iTween>();
        tween._scale = scale;
        tween._from = scale ? target.transform.localScale : target.transform.localPosition;
        tween._to = new Vector3(Value(args, "x", tween._from.x), Value(args, "y", tween._from.y), tween._from.z);
        tween._duration = Value(args, "time", 1);
        tween._ease = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween._ping_pong = "pingPong".Equals(args["loopType"]);
    }

    static float Value(Hashtable args, string key, float fallback) {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update() {
        _elapsed += Time.deltaTime;
        float factor = Math.Min(1, _elapsed / _duration);
        if (_ping_pong) {
            float phase = _elapsed / _duration % 2;
            factor = phase > 1 ? 2 - phase : phase;
        }
        if (_ease == EaseType.easeInOutSine) {
            factor = (float)(1 - Math.Cos(Math.PI * factor)) / 2;
        }
        Vector3 value = _from + (_to - _from) * factor;
        if (_scale) {
            transform.localScale = value;
        } else {
            transform.localPosition = value;
        }
        if (!_ping_pong && _elapsed >= _duration) {
            Destroy(this);
        }
    }
}
