using UnityEngine;

// a pooled object of the game: a character, a star or a stage
public class ObjBase : MonoBehaviour
{
	public bool IsObjActive
	{
		get { return gameObject.activeSelf; }
	}

	public virtual void EnableObj()
	{
		gameObject.SetActive(true);
	}

	public virtual void DisableObj()
	{
		gameObject.SetActive(false);
	}

	public void SetPosition(Vector3 a_pos)
	{
		transform.position = a_pos;
	}

	// a character can't be touched: the player dies touching it
	public virtual bool CanTouch()
	{
		return false;
	}
}
