/*
 * Measures frame rate and hides LODObjects to match it. Frames are counted in one-second windows
 * and summed. Every m_refreshRate seconds the average over those windows picks a level, but only
 * the first time. Each refresh culls every LODObject at or above that level and restores the
 * filtered ones below it.
 */
using UnityEngine;
using System.Collections;

public class PerformanceScript : MonoBehaviour 
{  
	[SerializeField]
	private int[] m_lodFPS;
	[SerializeField]
	private float m_refreshRate;

	[SerializeField]
	private TextMesh _Txt_FPS;
	[SerializeField]
	private TextMesh _Txt_Message;

	[SerializeField]
	private bool _MostrarFPS = false;
	
    private ArrayList m_filtered;
    private float _timerFPS = 0.0f;
    private int _CountFrame = 0;
	private int _CountFrameInTime = 0;

    private int m_lod;

    int m_sumFPS;

    private float m_promTMR;
    private float m_promFPS;

    void Awake()
    {
        m_lod = -1;
        m_filtered = new ArrayList();
    }
   
    void Update () 
	{
		if (_timerFPS >= 1)        // Calcula FPS en 1 seg
        {
			if (_MostrarFPS)
				_Txt_FPS.text = _CountFrame.ToString();

	        _timerFPS = 0;
            m_sumFPS += _CountFrame;

			_CountFrameInTime += 1;
	        _CountFrame = 0;
        }
        else
        {
			_CountFrame += 1;
            _timerFPS += Time.deltaTime;
        }

        m_promTMR += Time.deltaTime;
		if (m_promTMR >= m_refreshRate)
		{

            // Both operands are ints, so the division truncates: 170 frames over 3 windows gives
            // 56.
            m_promFPS = m_sumFPS / _CountFrameInTime;

            if (m_lod == -1)
            {
                m_lod = CalculateLOD(m_promFPS);
            }

            LODObject[] objs = FindLODGroups();
            Filter(m_lod, objs);

            m_promTMR = 0;
            m_sumFPS = 0;
			_CountFrameInTime = 0;
		}
    }

    public void Filter(int lod, LODObject[] list)  
	{	
	    foreach(LODObject o in list) 
		{
	      if (o.LOD >= lod) 
	      {
	        o.Cull(this);
	      }
	    }

	    // A copy is walked because Restore calls RemoveFilteredObject, which changes m_filtered.
	    ArrayList filtered = (ArrayList) m_filtered.Clone();

	    foreach(LODObject o in filtered) 
		{
	      if (o.LOD < lod) 
	      {
	        o.Restore();
	      }
	    }
	}

    public void CalculateLOD() { }
    
    public int CalculateLOD(float fps)
    {
		if (m_lodFPS.Length <= 0)
			return 0;

			// Scans from the highest threshold down and returns the first one met. With {0, 30,
			// 50} and 40 fps it returns 1, so objects with LOD 1 or more are hidden.
			for(int i = m_lodFPS.Length-1;i >= 0; i--) 
			{
				if (_MostrarFPS)
					_Txt_Message.text = "fps: " + fps.ToString() + "lodFPS: " + m_lodFPS[i].ToString();
				
				
				if(fps>=m_lodFPS[i])
			        return i;
			}

            return 0;  
    }

    LODObject[] FindLODGroups() 
	{
        return (LODObject[]) Object.FindObjectsOfType(typeof(LODObject));
    }

    public void AddFilteredObject(LODObject o) 
	{
        if (!m_filtered.Contains(o)) 
		{
            m_filtered.Add(o);
        }
    }

    public void RemoveFilteredObject(LODObject o) 
	{
        m_filtered.Remove(o);
    }
}
