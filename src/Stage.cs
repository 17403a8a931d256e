/*
 * A touchable pooled stage: enabling it asks Game to fill each child spawn container, and once the
 * camera passes its far end it disables the spawned objects and then itself.
 */
using UnityEngine;

public class Stage : ObjBase
{
	public enum ObjBaseTypes
	{
		CHARACTER_1,
		STAR,
	}

	public float m_minWaitDistIn = -1;
	public float m_minWaitDistOut = -1;
	public float m_length = 20;


	void Update()
	{
		// once the camera has passed the far end, go back to the pool with what was spawned
		if (GameCamera.Instance && GameCamera.Instance.transform.position.z > transform.position.z + m_length)
		{
			DisableObj();
		}
	}

	public override void EnableObj()
	{
		base.EnableObj();

		// Without a Game the stage still activates, just with nothing spawned.
		if (Game.Instance)
		{
			foreach (StageSpawnContainer container in GetComponentsInChildren<StageSpawnContainer>())
			{
				Game.Instance.SpawnObjFromPool(container);
			}
		}
	}

	public override void DisableObj()
	{
		foreach (StageSpawnContainer container in GetComponentsInChildren<StageSpawnContainer>())
		{
			container.DisableSpawnedObj();
		}

		base.DisableObj();
	}

	public override bool CanTouch()
	{
		return true;
	}
}
