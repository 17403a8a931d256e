/*
 * Handles the player's physics contacts. Each frame it casts a ray downward from the player and
 * applies a jump impulse on mouse release while something lies below. Collision and trigger
 * entries walk up the hit object's parents to find an ObjBase and call Player.Kill when that
 * object can't be touched. Triggers also advance the stage count and collect stars. All contact
 * handling is skipped while crashes are debug-disabled or the game is over.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    //SINGLETON
    public static PlayerCollision Instance { get; set; }

    public bool                 m_jumpEnabled;
    public Vector3              m_jumpForce = Vector3.zero;
    public float                m_jumpCheckDist = 1f;
    private bool                m_canJump;
    private int                 m_solidObjsHit;

    //////////////////////////////////////////////////////////////////////////////////////////////

    void Awake()
    {
        if (PlayerCollision.Instance != null)
        {
            GameObject.Destroy(this);
            return;
        }

        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerCollision.Instance != this)
        {
            return;
        }

        if (!m_jumpEnabled)
        {
            return;
        }

        // Reset every frame, so a jump is allowed only when this frame's ray finds something.
        m_canJump = false;

        // Any hit within m_jumpCheckDist below the player counts as ground.
        RaycastHit[] hits = Physics.RaycastAll(Player.Instance.transform.position, Vector3.down, m_jumpCheckDist);
        if(hits.Length > 0)
        {
            m_canJump = true;
        }

        if (Input.GetMouseButtonUp(0) && m_canJump)
        {
            // The force is applied in the rigidbody's local frame as an instant impulse, once per
            // release.
            Player.Instance.rigidbody.AddRelativeForce(m_jumpForce, ForceMode.Impulse);
        }
    }

    void OnCollisionEnter(Collision a_obj)
    {
        if (PlayerCollision.Instance != this)
        {
            return;
        }

        if (Game.Instance)
        {
            if (Game.Instance.m_debugCrashOff)
            {
                return;
            }

            if (Game.Instance.GameOver)
            {
                return;
            }
        }

        ObjBase objBase = FindParentObj(a_obj.gameObject);

        if (objBase && !objBase.CanTouch() && Player.Instance)
        {
            Player.Instance.Kill();
        }
    }


    void OnTriggerEnter(Collider a_obj)
    {
        if (PlayerCollision.Instance != this)
        {
            return;
        }

        if (Game.Instance)
        {
            if (Game.Instance.m_debugCrashOff)
            {
                // Returning here also skips stage counting and star collection while crashes are
                // debug-disabled.
                return;
            }

            if (Game.Instance.GameOver)
            {
                return;
            }

            if (a_obj.GetComponent<StagePassed>())
            {
                Game.Instance.UpdateStageCount(true);
            }
        }

        ObjBase objBase = FindParentObj(a_obj.gameObject);

        if (objBase && !objBase.CanTouch() && Player.Instance)
        {
            Player.Instance.Kill();
        }

        if (a_obj.GetComponent<ObjStar>())
        {
            a_obj.GetComponent<ObjStar>().Collect();
        }
    }

    /// <summary>
    /// Returns the nearest ObjBase on the object itself or an ancestor, recursing up the parent
    /// chain, or null once the root is passed without one.
    /// </summary>
    public ObjBase FindParentObj(GameObject a_obj)
    {
        if (a_obj.GetComponent<ObjBase>())
        {
            return a_obj.GetComponent<ObjBase>();
        }

        if (a_obj.transform.parent)
        {
            return FindParentObj(a_obj.transform.parent.gameObject);
        }

        return null;
    }

}
