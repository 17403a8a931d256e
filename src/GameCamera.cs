/*
 * Follows the player along z only. The x and y stay at the camera's start position plus
 * m_cameraOffset, and the offset's z is added to the player's z.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public Vector3 m_cameraOffset = Vector3.zero;
	private Vector3 m_startPosition = Vector3.zero;

	public static GameCamera Instance { get; set; }
	public Transform CurrentTransform { get; set; }


	void Awake()
	{
		//  Checks if another GameCamera exists and this isn't it
		if (GameCamera.Instance != null)
		{
			Destroy(this);
			return;
		}
		GameCamera.Instance = this;

		CurrentTransform = transform;
		m_startPosition = transform.position;
	}


	void Update()
	{
		if(GameCamera.Instance != this)
			return;

		if(Player.Instance)
		{
			transform.position = new Vector3(m_startPosition.x + m_cameraOffset.x, m_startPosition.y + m_cameraOffset.y, Player.Instance.transform.position.z + m_cameraOffset.z);
		}
	}
}
