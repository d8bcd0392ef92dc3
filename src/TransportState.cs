/*
 * Switches a transport point between an active look and an idle look. Active shows the ground
 * white and rotating with particles emitting; idle greys the ground, stops rotation and stops
 * emission.
 */
using UnityEngine;

public class TransportState : MonoBehaviour {

    public UITexture _ground;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetEffect(bool iseffect) {
        if(iseffect) {
            _ground.color = Color.white;
            _ground.GetComponent<AutoRotate>().enabled = true;
            // Particles are looked up on every call, so children added later are included.
            // Inactive children are skipped by this lookup.
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles) {
                particle.enableEmission = true;
            }
        } else {
            _ground.color = Color.gray;
            _ground.GetComponent<AutoRotate>().enabled = false;
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles) {
                particle.enableEmission = false;
            }
        }
    }
}
