/*
 * Tests an Animator by hand. A non-negative inspector value replays that state hash every frame,
 * and holding A or D moves the Turn float at two units per second, stopping at -1 and 1.
 */
using UnityEngine;

public class TestAnimatorChange : MonoBehaviour
{
    [SerializeField]
    private Animator _Animator;

    [SerializeField]
    private Animation[] _Animations;

    private float _val;

    [SerializeField]
    private int _AnimationPlay = -1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_AnimationPlay != -1)
        {
            _Animator.Play(_AnimationPlay);
        }

        if (Input.GetKey(KeyCode.A))
        {
            _val = _val - Time.deltaTime * 2;
            if (Mathf.Abs(_val) < 1f)
            {
                _Animator.SetFloat("Turn", _val);
            }
            else
            {
                // At the limit _val snaps to -1, but Turn keeps the last value it received below 1
                // in size.
                _val = -1;
            }
        }

        if (Input.GetKey(KeyCode.D))
        {
            _val = _val + Time.deltaTime * 2;
            if (Mathf.Abs(_val) < 1f)
            {
                _Animator.SetFloat("Turn", _val);
            }
            else
            {
                _val = 1;
            }
        }

    }
}
