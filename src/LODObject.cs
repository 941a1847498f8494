/*
 * Lets PerformanceScript hide this object when its LOD is at or above the chosen level and show it
 * again later. The object is registered in the script's filtered list while hidden and removed
 * from it when restored or destroyed.
 */
using UnityEngine;

public class LODObject : MonoBehaviour 
{
	[SerializeField]
	private int m_LOD;
	public int LOD { get { return m_LOD; } }
	
	private PerformanceScript m_filterer;
	
	public void Cull(PerformanceScript filterer) 
	{	
		if (gameObject.activeSelf) 
		{
			m_filterer = filterer;
			m_filterer.AddFilteredObject(this);
			gameObject.SetActive(false);
		}
	}
	
	public void Restore() 
	{
		if (!gameObject.activeSelf) 
		{
			gameObject.SetActive(true);
			
			if (m_filterer != null) 
			{
				m_filterer.RemoveFilteredObject(this);
			}
		}		

	}
	
	void OnDestroy() 
	{
		if (m_filterer != null) 
		{
			m_filterer.RemoveFilteredObject(this);
		}
	}
}
