/*
 * Copies the parent TextMesh's text into this TextMesh at start and on every frame, so the shadow
 * text stays in step.
 */
using UnityEngine;

public class ShadowTextController : MonoBehaviour
{
    [SerializeField] TextMesh parentText;
    [SerializeField] TextMesh thisText;

    private string valAnt = string.Empty;

	void Start ()
	{
        if (valAnt != parentText.text)
        {
            thisText.text = parentText.text;
        }
	}

    void Update()
    {
        if (valAnt != parentText.text)
        {
            thisText.text = parentText.text;
        }
    }
}
