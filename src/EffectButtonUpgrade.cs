/*
 * Switches a touch button between an active and an inactive look by raycasting each touch from
 * every camera named GUI Camera. Update reads the touches each frame and sends the began, moved
 * and ended phases to three handlers. A press on this object makes it active. A move or release
 * that hits another object makes it inactive, and one that hits this object keeps it active. The
 * shared isActive flag is what isActiveThis reports, and a touch whose ray hits nothing leaves it
 * unchanged.
 */
using UnityEngine;

public class EffectButtonUpgrade : MonoBehaviour {
    //Public And Inspector Variables
    [SerializeField]
    [Header("Imagenes de Boton")]
    private Sprite[] _Img;
    /// <summary>
    /// _Img_bar needs two sprites: 0 goes with the active look and 1 with the inactive one; _Img
    /// needs at least three, since only its entries 1 (active) and 2 (inactive) are read.
    /// </summary>
    [SerializeField]
    private Sprite[] _Img_bar;
    //Private Variables
    private bool isActive;
	void Start () {
	
	}
	
	void Update () {
        leerTouch();
	}

    void OnPointerDown(Vector3 position) {
        // Each camera named GUI Camera casts its own ray, and the 10 unit limit means only
        // colliders within that distance of the camera can be picked.
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                    // A press can only activate; a press that hits another object leaves the flag
                    // and sprites as they were.
                    if (Selection == this.gameObject)
                    {
                        isActive = true;
                        // GetComponentsInChildren includes this object and all descendants, so any
                        // child named Img or StateBar at any depth is restyled, and each must have
                        // a SpriteRenderer.
                        foreach (Transform t in this.GetComponentsInChildren<Transform>())
                        {
                            if (t.gameObject.name == "Img")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[1];
                            }
                            if (t.gameObject.name == "StateBar")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img_bar[0];
                            }
                        }
                    }
                }
            }
        }	
    }

    void OnPointerUp(Vector3 position)
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                    // A release on another object deactivates, while a release on this object
                    // applies the active look, so a press that slides off and comes back still
                    // ends active.
                    if (Selection != this.gameObject)
                    {
                        isActive = false;
                        foreach (Transform t in this.GetComponentsInChildren<Transform>())
                        {
                            if (t.gameObject.name == "Img")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[2];
                            }
                            if (t.gameObject.name == "StateBar")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img_bar[1];
                            }
                        }
                    }
                    else if (Selection == this.gameObject)
                    {
                        isActive = true;
                        foreach (Transform t in this.GetComponentsInChildren<Transform>())
                        {
                            if (t.gameObject.name == "Img")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[1];
                            }
                            if (t.gameObject.name == "StateBar")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img_bar[0];
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs for every moved touch, so dragging across the button switches its look frame by frame
    /// as the ray enters or leaves it.
    /// </summary>
    void OnPointer(Vector3 position)
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                    if (Selection != this.gameObject)
                    {
                        isActive = false;
                        foreach (Transform t in this.GetComponentsInChildren<Transform>())
                        {
                            if (t.gameObject.name == "Img")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[2];
                            }
                            if (t.gameObject.name == "StateBar")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img_bar[1];
                            }
                        }
                    }
                    else if (Selection == this.gameObject)
                    {
                        isActive = true;
                        foreach (Transform t in this.GetComponentsInChildren<Transform>())
                        {
                            if (t.gameObject.name == "Img")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[1];
                            }
                            if (t.gameObject.name == "StateBar")
                            {
                                t.gameObject.GetComponent<SpriteRenderer>().sprite = _Img_bar[0];
                            }
                        }
                    }
                }
            }
        }
    }

    void leerTouch()
    {
        // All current touches are handled in order, so with two fingers a later touch's result
        // overrides an earlier one in the same frame.
        foreach (Touch touch in Input.touches)
        {
            // The screen x and y are copied in with z left at zero.
            Vector3 position = Vector3.zero;
            position.x = touch.position.x;
            position.y = touch.position.y;
            //MouseDown
            if (touch.phase == TouchPhase.Began)
            {
                    OnPointerDown(position);

            }
            //MouseUp
            if (touch.phase == TouchPhase.Ended)
            {
                    OnPointerUp(position);
            }
            //MousePress
            if (touch.phase == TouchPhase.Moved)
            {
                    OnPointer(position);
            }
        }
    }

    /// <summary>
    /// Lets other scripts poll the flag instead of inspecting sprites.
    /// </summary>
    public bool isActiveThis()
    {
        return isActive;
    }
}
