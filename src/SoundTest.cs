using UnityEngine;

public class SoundTest : MonoBehaviour {

    private float pitchModifier;
    private float minPitch = 1f;
    private float maxPitch = 2f;
    private float maxSpeed = 20f;
    [SerializeField]
    private float currentSpeed = 10f;
	// Use this for initialization
	void Start () {
        audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
        // Maps currentSpeed linearly onto the pitch range 1 to 2. For example, speed 10 out of 20
        // gives pitch 1.5. The pitch is not clamped, so a speed above 20 raises it above 2.
        pitchModifier = (maxPitch - minPitch);
        audio.pitch = (minPitch + (currentSpeed / maxSpeed) * pitchModifier);
	}
}
