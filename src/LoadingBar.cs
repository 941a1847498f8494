/*
 * Drives a sprite progress bar that fills from left to right and then glows. Start hides the full
 * glow, shrinks the body to almost no width and sets the small glow against the body. Callers feed
 * progress into updateProgress, which clamps it, shows a floored percentage, scales the body and
 * moves the small glow along with it. Reaching 1 shows the tail and sets animate. Update then
 * crossfades the small glow into the full glow and after that pulses the full glow.
 */
using UnityEngine;


public class LoadingBar : MonoBehaviour
{
    [SerializeField]
    private GameObject bodyBar;

    [SerializeField]
    private GameObject minimalGlow;

    [SerializeField]
    private GameObject finishPos;

    [SerializeField]
    private GameObject tailBar;

    [SerializeField]
    private GameObject totalGlow;

    [SerializeField]
    private TextMesh percentTextDisplay;

    /// <summary>
    /// X scale the body reaches at progress 1; updateProgress multiplies it by the clamped
    /// progress.
    /// </summary>
    [SerializeField]
    private float bodyBarTargetScale;

    private SpriteRenderer imgBodyBar;
    private SpriteRenderer imgMinimalGlow;
    private SpriteRenderer imgTotalGlow;

    /// <summary>
    /// Grows by five per second once animate is set, so the crossfade lasts about 0.2 s; above 1
    /// Update switches to pulsing. It is never reset, so the crossfade happens only once.
    /// </summary>
    private float glowCrossfade;
    private bool animate;
    private float alpha = 1f;
    // Use this for initialization
    void Start()
    {
        imgBodyBar = bodyBar.GetComponent<SpriteRenderer>();
        imgMinimalGlow = minimalGlow.GetComponent<SpriteRenderer>();
        imgTotalGlow = totalGlow.GetComponent<SpriteRenderer>();
       

        // Zero alpha keeps the full glow invisible until the crossfade raises it.
        Color c = new Color(imgTotalGlow.color.r, imgTotalGlow.color.g, imgTotalGlow.color.b, 0);

        imgTotalGlow.color = c;

        bodyBar.transform.localScale = new Vector3(0.001f, bodyBar.transform.localScale.y, bodyBar.transform.localScale.z);
        // Offsets the glow from the body's position by the body's current rendered width, so the
        // glow sits at the body's far end.
        minimalGlow.transform.position = new Vector3(bodyBar.transform.position.x + imgBodyBar.bounds.size.x, minimalGlow.transform.position.y, minimalGlow.transform.position.z);

        animate = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (animate)
        {
            if (glowCrossfade <= 1f)
            {
                glowCrossfade += Time.deltaTime * 5;
                imgMinimalGlow.color = new Color(imgMinimalGlow.color.r, imgMinimalGlow.color.g, imgMinimalGlow.color.b, 1f - glowCrossfade);
                imgTotalGlow.color = new Color(imgTotalGlow.color.r, imgTotalGlow.color.g, imgTotalGlow.color.b, glowCrossfade);
            }
            else
            {
                // Maps cosine into the range 0 to 1 with a period of about 0.785 s; for example,
                // Time.time 0 gives 1, and about 0.393 gives 0.
                alpha = Mathf.Cos(Time.time*8) * 0.5f + 0.5f;
                imgTotalGlow.color = new Color(imgTotalGlow.color.r, imgTotalGlow.color.g, imgTotalGlow.color.b, alpha);
            }
        }
    }

    public void updateProgress(float progress)
    {
        // Out-of-range input is pinned, e.g. 1.3 becomes 1 and takes the completion branch, and
        // -0.2 becomes 0.
        progress = Mathf.Clamp01(progress);

        if (progress < 1)
        {
            // Flooring makes 0.999 show "99 %", so only a clamped value of exactly 1 shows 100.
            int p = Mathf.FloorToInt(progress * 100);
            percentTextDisplay.text = p.ToString() + " %";
        }
        else
        {
            percentTextDisplay.text = "100 %";
            tailBar.SetActive(true);
            // Nothing in this class clears animate once it is set.
            animate = true;
        }

        Vector3 temp = bodyBar.transform.localScale;
        temp.x = bodyBarTargetScale * progress;
        bodyBar.transform.localScale = temp;
        // Recomputed after the rescale because the renderer's bounds already reflect the new
        // width.
        minimalGlow.transform.position = new Vector3(bodyBar.transform.position.x + imgBodyBar.bounds.size.x, minimalGlow.transform.position.y, minimalGlow.transform.position.z);
    }
}
