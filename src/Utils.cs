/*
 * UI helpers reached through Instance: tip text on one label, copying an object under a parent,
 * emptying a parent, and a grid layout deferred by a frame.
 */
using UnityEngine;
using System.Collections;

public class Utils : MonoBehaviour {
    public static Utils Instance;

    public UILabel _tip_label;

    public Utils() {
        Instance = this;
    }

    public static void ClearChildren(Transform parent) {
        foreach (Transform child in parent) {
            GameObject.Destroy(child.gameObject);
        }
    }

    // The prefab may be an inactive template, so the copy is switched on.
    public GameObject QuickInstantiate(GameObject prefab, Transform parent) {
        GameObject obj = GameObject.Instantiate(prefab, parent);
        obj.SetActive(true);
        return obj;
    }

    public IEnumerator RefreshUIGridAsyc(UIGrid grid) {
        // Yielding null resumes on the next frame, so Reposition sees children added or removed
        // during this one.
        yield return null;
        grid.Reposition();
    }

    public void ShowTip(string text) {
        _tip_label.text = text;
    }
}
