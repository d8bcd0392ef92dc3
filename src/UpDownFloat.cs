using UnityEngine;

public class UpDownFloat : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loops forever, bobbing 10 units up and back from the starting local position.
        iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y + 10, "islocal", true, "loopType", "pingPong", "easetype", iTween.EaseType.easeInOutSine));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
