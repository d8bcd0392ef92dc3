/*
 * Waits _delay seconds after start, then floats the object 100 local units up over 0.9 s.
 * Meanwhile it tints cyan, then black, and destroys the object 1 s after the rise begins.
 */
using UnityEngine;
using System.Collections;

public class TransportEffect : MonoBehaviour {

    public float _delay;
	// Use this for initialization
	void Start () {
        StartCoroutine(Show());
	}

    IEnumerator Show() {

        yield return new WaitForSeconds(_delay);

        iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y + 100, "time", 0.9f, "islocal", true, "easetype", iTween.EaseType.easeInOutSine));
        TweenColor.Begin(gameObject, 0.3f, Color.cyan);
        yield return new WaitForSeconds(0.5f);
        TweenColor.Begin(gameObject, 0.3f, Color.black);

        yield return new WaitForSeconds(0.5f);

        GameObject.Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}
