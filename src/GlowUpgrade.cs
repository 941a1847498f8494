/*
 * Pulses three glow sprites by recomputing their alpha every frame from a sine of the time, giving
 * all three the first glow's original RGB.
 */
using UnityEngine;

public class GlowUpgrade : MonoBehaviour {
    //Public And Inspector Variables
    [SerializeField]
    private SpriteRenderer[] _glows;
    //Private Variables
    private Color _originColor;
    private float alpha;
	void Start () {
        // Needs at least three renderers, and all three take the first one's colour.
        _originColor = _glows[0].color;
        _glows[0].color = new Color(_originColor.r, _originColor.g, _originColor.b, 1f);
        _glows[1].color = new Color(_originColor.r, _originColor.g, _originColor.b, 1f);
        _glows[2].color = new Color(_originColor.r, _originColor.g, _originColor.b, 1f);

	}
	
	void Update () {
        // sin(3t) swings between -1 and 1 with a period of about 2.1 s; at t = 0.5 it is about
        // 0.997.
        alpha = Mathf.Sin(Time.time *3);
       
        _glows[0].color = new Color(_originColor.r, _originColor.g, _originColor.b, alpha);
        // The offsets of 0.5 and 1 keep the second and third glows' alpha above the first by those
        // amounts at every moment.
        _glows[1].color = new Color(_originColor.r, _originColor.g, _originColor.b, alpha + 0.5f);
        _glows[2].color = new Color(_originColor.r, _originColor.g, _originColor.b, alpha + 1f);
	}
}
