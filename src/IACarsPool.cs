/*
 * Builds a fixed pool of traffic cars under one parent object by instantiating the prefab list
 * cyclically. It hands out inactive cars by a round-robin cursor, and resets or counts them
 * through IACarController.
 */
using UnityEngine;

public class IACarsPool {

	private GameObject[] pool;
	private int CantAutos;
	private int AutSelect; //seleccionado
	
	public IACarsPool(int pCant)
	{
		GameObject parentObject = new GameObject();
		parentObject.name = "IACarPool";
		pool = new GameObject[pCant];
		
		int i = 0;
		CantAutos = pCant;
		while (i < pCant)
		{
			foreach (GameObject o in GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getIACarsList())
			{
				if (i < pCant)
				{
					// With 3 prefabs A, B, C and pCant 7 the pool becomes A B C A B C A.
					pool[i] = (GameObject) Object.Instantiate(o, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
					pool[i].transform.parent = parentObject.transform;
				}
				i += 1;
			}
		}
	}
	
	/// <summary>
	/// Gets the next inactive IA car of the pool.
	/// </summary>
	/// <returns>
	/// The IA car, or null if all are active.
	/// </returns>
	public GameObject getIACar()
	{
		bool wrapped = false;
		if (AutSelect == CantAutos)
		{
			AutSelect = 0;
			wrapped = true;
		}

		// Each checked slot advances the cursor, so the next search starts after the car just
		// returned.
		for (int i = AutSelect; i < CantAutos; i ++)
		{
			AutSelect ++;
			if (!pool [i].GetComponent<IACarController>().getIsActive())
			{
				return pool [i];
			}
		}
		// A scan from the cursor to the end that finds nothing retries once from 0; a scan that
		// already wrapped returns null.
		if (wrapped)
		{
			return null;
		}

		return this.getIACar();
	}
	
	public void init()
	{
		foreach(GameObject o in pool)
		{
			o.GetComponent<IACarController>().setIsActive(false);
			o.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			o.transform.rotation =  Quaternion.identity;
		}
	}

	public int cantIACarActive()
	{
		int i = 0;
		foreach(GameObject o in pool)
		{
			if (o.GetComponent<IACarController>().getIsActive())
			{
				i ++;
			}
		}
		return i;
	}
}
