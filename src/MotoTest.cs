/*
 * On Start, runs a coroutine that waits one second per loop forever and does nothing else; the
 * enable hooks are empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotoTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(Routine());
	}

    IEnumerator Routine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
