/*
 * Eases the camera each physics step toward an offset point in the target's local space and toward
 * the target's rotation; nothing moves without a target.
 */
using UnityEngine;

public class TrafficRiderCamera : MonoBehaviour {

	[SerializeField]
	private Transform m_target = null;
	
	[SerializeField]
	private Vector3 m_localOffset;
	
	[SerializeField]
	private float m_translationForce = 0.0f;
	
	[SerializeField]
	private float m_rotationForce = 0.0f;
	
	void FixedUpdate()
	{
		if (m_target != null)
		{
			Vector3 position = m_target.TransformPoint(m_localOffset);
			// t is deltaTime times force, e.g. 0.02 × 5 closes 10% of the remaining gap per step;
			// force 0 leaves the camera still.
			transform.position = Vector3.Lerp(transform.position,position,Time.deltaTime * m_translationForce);
			
			transform.rotation = Quaternion.Lerp(transform.rotation,
			                                     m_target.transform.rotation,
			                                     Time.deltaTime*m_rotationForce);
		}
	}
	
	public Transform target
	{
		get
		{
			return m_target;
		}
		set
		{
			m_target = value;
		}
	}
}
