// Stand-in for the NGUI plug-in: widgets with a colour, labels, textures, the grid, the tweens
// that change a widget over the frames, and Localization reading Resources/Localization.txt.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public Color color = Color.white;

    public float alpha {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget {
    public string text;
}

public class UITexture : UIWidget {
}

/// <summary>Lays its children out in cells, maxPerLine to a row (0: one row).</summary>
public class UIGrid : MonoBehaviour {
    public int maxPerLine;
    public float cellWidth = 200, cellHeight = 200;

    public void Reposition() {
        int per_line = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).localPosition = new Vector3(i % per_line * cellWidth, -(i / per_line) * cellHeight);
        }
    }
}

public static class UICamera {
    // Set by the host: whether the finger is over a widget.
    public static bool isOverUI;
}

/// <summary>Moves a widget from its value at Begin to the target over the duration.</summary>
public abstract class UITweener<T> : MonoBehaviour {
    public float duration;
    public T from, to;
    float _elapsed;

    protected static TWEEN Begin<TWEEN>(GameObject go, float duration, T value) where TWEEN : UITweener<T>, new() {
        TWEEN tween = go.GetComponent<TWEEN>() ?? go.AddComponent<TWEEN>();
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? tween.Get(widget) : value;
        tween.to = value;
        tween.duration = duration;
        tween._elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    protected abstract T Get(UIWidget widget);
    protected abstract void Set(UIWidget widget, float factor);

    protected void Update() {
        _elapsed += Time.deltaTime;
        float factor = duration > 0 ? Math.Min(1, _elapsed / duration) : 1;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) {
            Set(widget, factor);
        }
        enabled = factor < 1;
    }
}

public class TweenColor : UITweener<Color> {
    public static TweenColor Begin(GameObject go, float duration, Color color) {
        return Begin<TweenColor>(go, duration, color);
    }

    protected override Color Get(UIWidget widget) { return widget.color; }
    protected override void Set(UIWidget widget, float factor) { widget.color = Color.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener<float> {
    public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
        return Begin<TweenAlpha>(go, duration, alpha);
    }

    protected override float Get(UIWidget widget) { return widget.alpha; }
    protected override void Set(UIWidget widget, float factor) { widget.alpha = from + (to - from) * factor; }
}

/// <summary>
/// Reads the CSV data file: a KEY column, then one column per language. An unknown key gives
/// the key itself.
/// </summary>
public static class Localization {
    public static string language = "English";
    static string[][] _rows;

    public static string Get(string key) {
        if (_rows == null) {
            _rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt")).Select(line => line.Split(',')).ToArray();
        }
        int column = Array.IndexOf(_rows[0], language);
        string[] row = _rows.FirstOrDefault(r => r[0] == key);
        return row != null && column > 0 && column < row.Length ? row[column] : key;
    }
}
