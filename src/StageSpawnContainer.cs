using UnityEngine;

// where a stage spawns a character or a star from the pools
public class StageSpawnContainer : MonoBehaviour
{
	public Stage.ObjBaseTypes m_objType;
	ObjBase m_spawnedObj;


	public void SetSpawnedObj(ObjBase a_obj)
	{
		m_spawnedObj = a_obj;
	}

	// the spawned object leaves with its stage
	public void DisableSpawnedObj()
	{
		if (m_spawnedObj)
		{
			m_spawnedObj.DisableObj();
			m_spawnedObj = null;
		}
	}
}
