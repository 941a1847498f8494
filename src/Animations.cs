using UnityEngine;

/// <summary>
/// The Animator comes from the inspector and is never looked up at runtime.
/// </summary>
public class Animations : MonoBehaviour 
{
	///Attributes
	[SerializeField] private Animator _animador;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
