/*
 * Pulls stars toward this object. Trigger enter and exit add and remove each ObjStar's transform
 * from a list. Update moves every listed transform toward the sphere at m_pullForce units per
 * second, and stops pulling once the game is over.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagiSphere : MonoBehaviour
{
	List<Transform> m_objects = new List<Transform>();

	public float m_pullForce = 1;

	public static MagiSphere Instance { get; set; }


	void Awake()
	{
		//  Checks if another MagiSphere exists and this isn't it
		if (MagiSphere.Instance != null)
		{
			Destroy(this);
			return;
		}
		MagiSphere.Instance = this;
	}


	void Update()
	{
		if(MagiSphere.Instance != this)
			return;

		if(Game.Instance.GameOver)
			return;

		for (int i=0; i<m_objects.Count; i++)
		{
			Transform pullObj = m_objects[i];
			Vector3 dir = transform.position - pullObj.position;
			
			// Normalizing the direction keeps the speed constant whatever the distance.
			pullObj.position += dir.normalized * (m_pullForce * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider a_obj)
	{
		if (MagiSphere.Instance != this)
			return;
		
		if (a_obj.GetComponent<ObjStar>())
		{
			m_objects.Add(a_obj.transform);
		}
	}

	void OnTriggerExit(Collider a_obj)
	{
		if (MagiSphere.Instance != this)
			return;
		
		if (a_obj.GetComponent<ObjStar>())
		{
			// Removes one matching entry, so a star that entered twice stays in the list once.
			m_objects.Remove(a_obj.transform);
		}
	}
}
