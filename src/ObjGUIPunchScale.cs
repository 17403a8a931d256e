/*
 * EnablePunch restarts a countdown; each Update scales the Awake scale by 1 + m_punchAmount ×
 * timeLeft / m_punchTime, so the defaults go from about 1.5× back to 1× in half a second.
 */
using UnityEngine;

// punches its object's scale up, then lets it settle back
public class ObjGUIPunchScale : MonoBehaviour
{
	public float m_punchAmount = 0.5f;
	public float m_punchTime = 0.5f;
	Vector3 m_originalScale = Vector3.one;
	float m_punchTimeLeft = 0;


	void Awake()
	{
		m_originalScale = transform.localScale;
	}

	public void EnablePunch()
	{
		m_punchTimeLeft = m_punchTime;
	}

	void Update()
	{
		if (m_punchTimeLeft <= 0)
		{
			return;
		}

		m_punchTimeLeft = Mathf.Max(m_punchTimeLeft - Time.deltaTime, 0);
		transform.localScale = m_originalScale * (1 + m_punchAmount * m_punchTimeLeft / m_punchTime);
	}
}
