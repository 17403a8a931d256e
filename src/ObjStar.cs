/*
 * A touchable star: Collect credits Game, when one exists, then deactivates it.
 */
using UnityEngine;

public class ObjStar : ObjBase
{
	public override bool CanTouch()
	{
		return true;
	}

	public void Collect()
	{
		if (Game.Instance)
		{
			Game.Instance.CollectStar();
		}

		DisableObj();
	}
}
