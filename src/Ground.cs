using UnityEngine;

public class Ground : MonoBehaviour
{
	public Transform[] m_groundObjs;
	int m_groundIndexStart = 0;
	int m_groundIndexEnd = 0;

	public static Ground Instance { get; set; }


	void Awake()
	{
		//  Checks if another Ground exists and this isn't it
		if (Ground.Instance != null)
		{
			Destroy(this);
			return;
		}
		Ground.Instance = this;

		// The array needs at least one segment. The last one starts as the far end of the track.
		m_groundIndexEnd = m_groundObjs.Length-1;
	}


	/// <summary>
	/// Moves the nearest segment to just beyond the farthest one, so the segments cycle as a ring.
	/// </summary>
	public void Loop()
	{
		// move the start offscreen to the end
		Transform gStart = m_groundObjs[m_groundIndexStart];
		Transform gEnd = m_groundObjs[m_groundIndexEnd];

		// extents.z * 2 is the full rendered depth, so the moved segment butts against the end
		// with no gap or overlap.
		gStart.transform.position = gEnd.transform.position + new Vector3(0, 0, (gEnd.renderer.bounds.extents.z * 2));

		// increase the end to be the start index
		m_groundIndexEnd = m_groundIndexStart;
		m_groundIndexStart++;

		// loop back to the start
		if (m_groundIndexStart >= m_groundObjs.Length)
		{
			m_groundIndexStart = 0;
		}	
	}
}
