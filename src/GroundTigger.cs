/*
 * When the player's collider enters this trigger, calls Ground.Loop, which moves the rearmost
 * ground piece ahead of the frontmost one.
 */
using UnityEngine;

public class GroundTigger : MonoBehaviour
{
	void OnTriggerEnter(Collider a_obj)
	{
		if (PlayerCollision.Instance && a_obj.gameObject == PlayerCollision.Instance.gameObject)
		{
			if (Ground.Instance)
			{
				Ground.Instance.Loop();
			}
		}
	}
}
