/*
 * Steers the player's visible object sideways toward the mouse and moves the root forward each
 * physics step. Awake registers the singleton and stores the baseline scales and flame rate. Start
 * turns the screen edges into world limits and applies the stat chosen in Game. Update clamps the
 * mouse x to the world and screen edges, moves the follow target there, and eases the renderer
 * toward it. FixedUpdate translates the root at Game's speed scaled by the distance to the mouse.
 * SetPlayerStat recolours the effects and applies level-based changes, and Kill hides the player
 * and ends the game.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    //singleton
    public static Player Instance { get; set; }

    //world
    public float m_worldEdgeLeft;
    /// <summary>
    /// World-space x limits for the steering target. Update also applies the screen-edge limits
    /// after these, so whichever bound is tighter wins.
    /// </summary>
    public float m_worldEdgeRight;

    //mouse
    public Transform m_mousePosObj;
    /// <summary>
    /// Visible child that Update slides sideways and turns toward m_mousePosObj. The root transform
    /// is only moved forward in FixedUpdate, so steering and forward motion stay on separate
    /// transforms.
    /// </summary>
    public Transform m_rendererObj;
    private Transform CurrentTransform { get; set; }
    private Transform CurrentTransformRenderer { get; set; }
    [Range(0f,10f)]
    public int m_cubeLevelTest = 8;

    //movement
    public Vector3 m_direction = Vector3.zero;
    public float m_transitionTime = 10f;
    public float m_speedRatioMax = 4f;
    public float m_speedRatioMin = 1f;
    public Renderer m_renderer;
    private Vector3 GotoPos { get; set; }
    /// <summary>
    /// Distance in front of the camera at which the mouse position becomes a world point, both for
    /// steering and for the speed ratio.
    /// </summary>
    private float m_camZDepth = 10f;

    public float m_rotSpeed = 1f;
    /// <summary>
    /// Bottom-left and top-right screen corners in world space. They are filled once in Start, and
    /// only their x values are read.
    /// </summary>
    private Vector3 m_screenToWorldEdgeLeft = Vector3.zero;
    private Vector3 m_screenToWorldEdgeRight = Vector3.zero;

    //fx
    public ParticleSystem m_pfxFlames;
    public ParticleSystem m_pfxCrash;
    public ParticleSystem m_pfxCrashSub1;
    public ParticleSystem m_pfxCrashSub2;
    public ParticleSystem m_pfxCrashSub3;
    /// <summary>
    /// Captured in Awake. Update scales the flames relative to this rate and never lets them exceed
    /// it.
    /// </summary>
    private float m_pfxFlamesInitEmissionRate;

    //player input
    private bool IsMouseDown { get; set; }
    /// <summary>
    /// Counts frames while the button is held and is reset to zero on release.
    /// </summary>
    private int m_framesSinceMouseDown;
    private int m_framesSinceMouseDownThreshold = 3;

    public enum PlayerStat
    {
        BLUE = 0, //normal
        MAGI = 1, //magnet
        FAST = 2, //fast
        ROTA = 3, //mouse follow
        BLAK = 4,
    }

    public Texture m_texColBlue;
    public Texture m_texColGreen;
    public Texture m_texColRed;
    public Texture m_texColPurple;
    public Texture m_texColBlack;
    public Color m_colBlue = Color.white;
    public Color m_colGreen = Color.white;
    public Color m_colRed = Color.white;
    public Color m_colPurple = Color.white;
    public Color m_colBlack = Color.white;

    private bool CanJump { get; set; }
    private Vector2 MouseUpPos { get; set; }

    /// <summary>
    /// Baseline scales captured in Awake. SetPlayerStat rebuilds size from these each time, so
    /// repeated calls don't compound earlier changes.
    /// </summary>
    Vector3 m_originalScale = Vector2.one;
    Vector3 m_originalISScale = Vector2.one;//interactive sphere
    public Transform m_interactiveSphere;

    //////////////////////////////////////////////////////////////////////////////////////////////

    void Awake()
	{
        // A second Player destroys only this component, not its GameObject, and returns before
        // Instance is touched.
        if (Player.Instance != null)
        {
            GameObject.Destroy(this);
            return;
        }

        Instance = this;
        CurrentTransform = this.transform;

        IsMouseDown = false;

        if (m_rendererObj)
        {
            CurrentTransformRenderer = m_rendererObj;
        }

        if (m_pfxFlames)
        {
            m_pfxFlamesInitEmissionRate = m_pfxFlames.emissionRate;
        }

        m_originalScale = this.transform.localScale;
        // m_interactiveSphere is read without a check, so it must be assigned; SetPlayerStat
        // relies on it too.
        m_originalISScale = m_interactiveSphere.localScale;
    }

    // Use this for initialization
    void Start ()
	{
        CurrentTransform = this.transform;

        if (m_rendererObj && GameCamera.Instance)
        {
            CurrentTransformRenderer = m_rendererObj;

            // The initial steering target is the horizontal screen centre plus half the renderer's
            // width, keeping the current y and z.
            Vector3 gotoPos = CurrentTransform.position;
            Vector3 camPos = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f,
                                                                                       0,
                                                                                       CurrentTransform.position.z));
            gotoPos.x = camPos.x + m_rendererObj.renderer.bounds.extents.x;
            GotoPos = gotoPos;

            // Both corners are projected using the player's z as depth.
            m_screenToWorldEdgeLeft = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(0, 0, CurrentTransform.position.z));
            m_screenToWorldEdgeRight = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, CurrentTransform.position.z));
        }

        if (Game.Instance)
        {
            SetPlayerStat(Game.Instance.GetPlayerStat());

            // Each ROTA level lowers the follow target by one local unit, so level 3 moves it down
            // by 3. The renderer faces this target every frame, so lowering it tilts the direction
            // the renderer looks.
            if (Game.Instance.GetPlayerStat() == PlayerStat.ROTA)
            {
                Vector3 lp = m_mousePosObj.transform.localPosition;

                int cubeLevel = Game.Instance.GetCubeLevel(PlayerStat.ROTA);

                lp.y -= cubeLevel * 1f;
                m_mousePosObj.transform.localPosition = lp;
            }
        }
	}

    // Update is called once per frame
    void Update()
	{
        if (Player.Instance != this)
        {
            return;
        }

        if (!m_rendererObj)
        {
            return;
        }

        //any updates involving the actual renderer object----
        if (Game.Instance && Game.Instance.GameOver)
        {
            return;
        }

        // The else-if keeps the counter from advancing twice on the press frame, because
        // GetMouseButton is also true then.
        if (Input.GetMouseButtonDown(0))
        {
            IsMouseDown = true;
            m_framesSinceMouseDown++;
        }
        else if (Input.GetMouseButton(0))
        {
            m_framesSinceMouseDown++;
            CanJump = false;
        }

        // This check is separate from the ones above, so a press and release in the same frame
        // still end in the released state.
        if (Input.GetMouseButtonUp(0))
        {
            IsMouseDown = false;
            m_framesSinceMouseDown = 0;
            MouseUpPos = Input.mousePosition;
        }

        if (GameCamera.Instance)
        {
            Vector3 screenToWorldMouse = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                                                   Input.mousePosition.y,
                                                                                                   m_camZDepth));


            float speedRatio = 1f; //0 - 1 speed ratio compared to speed of player

            Vector3 diff = CurrentTransformRenderer.position - screenToWorldMouse;
            // The ratio runs from min/max up to 1. With min 1 and max 4, a distance of 2 gives 2/4
            // = 0.5, a distance of 0.5 clamps to 1 and gives 0.25, and a distance of 10 clamps to
            // 4 and gives 1.
            speedRatio = Mathf.Clamp(diff.magnitude, m_speedRatioMin, m_speedRatioMax) / m_speedRatioMax;

            float speed = Game.Instance.m_speed * speedRatio;

            if (m_pfxFlames)
            {
                // The flame rate is the initial rate times (ratio − 0.3), kept between 25 and the
                // initial rate. With an initial rate of 100, a ratio of 1 gives 70 and a ratio of
                // 0.25 gives −5, which becomes 25.
                m_pfxFlames.emissionRate = Mathf.Clamp(m_pfxFlamesInitEmissionRate * (speedRatio - 0.3f), 25f, m_pfxFlamesInitEmissionRate);

            }

            // Starting from the renderer's own position means only x is ever steered; y and z stay
            // as they are.
            Vector3 gotoPos = CurrentTransformRenderer.position;
            Vector3 camPos = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f,
                                                                                        gotoPos.y,
                                                                                        gotoPos.z));
            // While held, the mouse x is clamped to the world edges and then to the screen edges.
            // The follow target moves there, and the renderer eases toward it.
            if (IsMouseDown)
            {
                if (screenToWorldMouse.x > m_worldEdgeRight)
                {
                    screenToWorldMouse.x = m_worldEdgeRight;
                }

                if (screenToWorldMouse.x < m_worldEdgeLeft)
                {
                    screenToWorldMouse.x = m_worldEdgeLeft;
                }

                if (screenToWorldMouse.x > m_screenToWorldEdgeRight.x)
                {
                    screenToWorldMouse.x = m_screenToWorldEdgeRight.x;
                }

                if (screenToWorldMouse.x < m_screenToWorldEdgeLeft.x)
                {
                    screenToWorldMouse.x = m_screenToWorldEdgeLeft.x;
                }

                m_mousePosObj.transform.position = new Vector3(screenToWorldMouse.x, 
                                                               m_mousePosObj.transform.position.y, 
                                                               m_mousePosObj.transform.position.z);
                gotoPos.x = m_mousePosObj.transform.position.x;

                GotoPos = gotoPos;
                // The blend factor is transitionTime × ratio × frame time. With 10, 0.5 and 0.016,
                // it is 0.08, so the renderer closes 8% of the gap this frame.
                CurrentTransformRenderer.position = Vector3.Lerp(CurrentTransformRenderer.position, GotoPos, m_transitionTime * speedRatio * Time.deltaTime);
            }
            else
            {
                // When released, the target keeps the last clamped mouse x, so the renderer keeps
                // easing toward where the press ended. This rate leaves out the speed ratio.
                gotoPos.x = m_mousePosObj.transform.position.x;

                if (gotoPos.x > m_worldEdgeRight)
                {
                    gotoPos.x = m_worldEdgeRight;
                }

                if (gotoPos.x < m_worldEdgeLeft)
                {
                    gotoPos.x = m_worldEdgeLeft;
                }

                if (gotoPos.x > m_screenToWorldEdgeRight.x)
                {
                    gotoPos.x = m_screenToWorldEdgeRight.x;
                }

                if (gotoPos.x < m_screenToWorldEdgeLeft.x)
                {
                    gotoPos.x = m_screenToWorldEdgeLeft.x;
                }

                GotoPos = gotoPos;
                CurrentTransformRenderer.position = Vector3.Lerp(CurrentTransformRenderer.position, GotoPos, m_transitionTime * Time.deltaTime);
            }

            // This runs in both branches, so the renderer always faces the follow target.
            CurrentTransformRenderer.LookAt(m_mousePosObj.transform.position);
        }
	}
    /// <summary>
    /// Forward motion lives here, separate from the per-frame steering, and is skipped under the
    /// same conditions as Update.
    /// </summary>
    public void FixedUpdate()
    {
        if (Player.Instance != this)
        {
            return;
        }

        if (!m_rendererObj)
        {
            return;
        }

        if (Game.Instance && Game.Instance.GameOver)
        {
            return;
        }


        if (!GameCamera.Instance)
        {
            return;
        }

        Vector3 screenToWorldMouse = GameCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                                               Input.mousePosition.y,
                                                                                               m_camZDepth));

        float speedRatio = 1f; //0 - 1 speed ratio compared to speed of player

        Vector3 diff = CurrentTransformRenderer.position - screenToWorldMouse;
        speedRatio = Mathf.Clamp(diff.magnitude, m_speedRatioMin, m_speedRatioMax) / m_speedRatioMax;
        float speed = Game.Instance.m_speed * speedRatio;
        // The move is in the root's local space, along the unit direction, at Game's speed times
        // the same distance ratio. Inside FixedUpdate, Unity's deltaTime returns the fixed step. A
        // zero m_direction normalizes to zero, so nothing moves.
        CurrentTransform.Translate(m_direction.normalized * speed * Time.deltaTime);
    }

    /// <summary>
    /// Shows the crash effect, stops new flame particles, ends the game in Game, hides both
    /// renderers and makes the rigidbody kinematic so physics stops moving it.
    /// </summary>
    public void Kill()
    {
        if (m_pfxCrash)
        {
            m_pfxCrash.gameObject.SetActive(true);
        }

        if (m_pfxFlames)
        {
            m_pfxFlames.enableEmission = false;
        }

        if (Game.Instance)
        {
            Game.Instance.EndGame();
        }

        // Both the steered child's renderer and the separately assigned m_renderer are hidden.
        if (m_rendererObj && m_rendererObj.renderer)
        {
            m_rendererObj.renderer.enabled = false;
        }

        if (m_renderer)
        {
            m_renderer.enabled = false;
        }

        if (rigidbody)
        {
            rigidbody.isKinematic = true;
        }
    }

    /// <summary>
    /// Applies one stat's colours and level effects. Any scale or sphere change not made by the
    /// chosen case is reset after the switch.
    /// </summary>
    public void SetPlayerStat(PlayerStat a_stat, int a_level = -1)
    {
        // Game's stored level for the stat is the default. Any a_level of 0 or more overrides it,
        // and the default −1 keeps Game's value.
        int level = Game.Instance.GetCubeLevel(a_stat);
        if (a_level >= 0)
        {
            level = a_level;
        }

        bool modifiedScale = false;
        bool modifiedScaleSphere = false;

        //placeholder effects#########################################################///
        switch(a_stat)
        {
            case PlayerStat.BLUE:
                if (m_renderer)
                {
                    m_renderer.material.SetTexture("_MainTex", m_texColBlue);
                }

                if (m_pfxFlames)
                {
                    m_pfxFlames.startColor = m_colBlue;
                }

                if (m_pfxCrash && m_pfxCrashSub1 && m_pfxCrashSub2 && m_pfxCrashSub3)
                {
                    m_pfxCrash.startColor = m_colBlue;
                    m_pfxCrashSub1.startColor = m_colBlue;
                    m_pfxCrashSub2.startColor = m_colBlue;
                    m_pfxCrashSub3.startColor = m_colBlue;
                }

                //For testing purposes
                if(level > 0)
                {
                    // Each level removes 1/20 of the baseline size on every axis. Level 8 leaves 1
                    // − 8/20 = 0.6 of the original scale.
                    Vector3 tempScale = m_originalScale;
                    float scaleLimit = 20.0f;
                    float scaledUpAmountX = m_originalScale.x / scaleLimit;
                    float scaledUpAmountY = m_originalScale.y / scaleLimit;
                    float scaledUpAmountZ = m_originalScale.z / scaleLimit;

                    tempScale.x -= scaledUpAmountX * level;
                    tempScale.y -= scaledUpAmountY * level;
                    tempScale.z -= scaledUpAmountZ * level;
                    this.transform.localScale = tempScale;
                    modifiedScale = true;
                }
                break;
            case PlayerStat.MAGI:
                if (m_renderer)
                {
                    m_renderer.material.SetTexture("_MainTex", m_texColGreen);
                }

                if (m_pfxFlames)
                {
                    m_pfxFlames.startColor = m_colGreen;
                }

                if (m_pfxCrash && m_pfxCrashSub1 && m_pfxCrashSub2 && m_pfxCrashSub3)
                {
                    m_pfxCrash.startColor = m_colGreen;
                    m_pfxCrashSub1.startColor = m_colGreen;
                    m_pfxCrashSub2.startColor = m_colGreen;
                    m_pfxCrashSub3.startColor = m_colGreen;
                }

                if (level > 0)
                {
                    // The sphere is shown and grows by the level on each axis. A baseline of 1 at
                    // level 3 becomes 4.
                    m_interactiveSphere.gameObject.SetActive(true);
                    Vector3 tempScale = m_originalISScale;
                    tempScale.x += level;
                    tempScale.y += level;
                    tempScale.z += level;
                    m_interactiveSphere.localScale = tempScale;

                    modifiedScaleSphere = true;
                }
                break;
            case PlayerStat.FAST:
                if (m_renderer)
                {
                    m_renderer.material.SetTexture("_MainTex", m_texColRed);
                }

                if (m_pfxFlames)
                {
                    m_pfxFlames.startColor = m_colRed;
                }

                if (m_pfxCrash && m_pfxCrashSub1 && m_pfxCrashSub2 && m_pfxCrashSub3)
                {
                    m_pfxCrash.startColor = m_colRed;
                    m_pfxCrashSub1.startColor = m_colRed;
                    m_pfxCrashSub2.startColor = m_colRed;
                    m_pfxCrashSub3.startColor = m_colRed;
                }

                // This adds to Game's speed rather than setting it. Level 4 adds 0.6, and every
                // call adds again.
                Game.Instance.m_speed += level * 0.15f;
                break;
            case PlayerStat.ROTA:
                if (m_renderer)
                {
                    m_renderer.material.SetTexture("_MainTex", m_texColPurple);
                }

                if (m_pfxFlames)
                {
                    m_pfxFlames.startColor = m_colPurple;
                }

                if (m_pfxCrash && m_pfxCrashSub1 && m_pfxCrashSub2 && m_pfxCrashSub3)
                {
                    m_pfxCrash.startColor = m_colPurple;
                    m_pfxCrashSub1.startColor = m_colPurple;
                    m_pfxCrashSub2.startColor = m_colPurple;
                    m_pfxCrashSub3.startColor = m_colPurple;
                }
                break;
            case PlayerStat.BLAK:
                if (m_renderer)
                {
                    m_renderer.material.SetTexture("_MainTex", m_texColBlack);
                }

                if (m_pfxFlames)
                {
                    m_pfxFlames.startColor = m_colBlack;
                }

                if (m_pfxCrash && m_pfxCrashSub1 && m_pfxCrashSub2 && m_pfxCrashSub3)
                {
                    m_pfxCrash.startColor = m_colBlack;
                    m_pfxCrashSub1.startColor = m_colBlack;
                    m_pfxCrashSub2.startColor = m_colBlack;
                    m_pfxCrashSub3.startColor = m_colBlack;
                }
                break;
        }

        // Stats other than BLUE, or BLUE at level 0, restore the baseline scale. The sphere is
        // hidden unless MAGI was applied with a level above 0.
        if(!modifiedScale)
        {
            this.transform.localScale = m_originalScale;
        }

        if(!modifiedScaleSphere)
        {
            m_interactiveSphere.gameObject.SetActive(false);
        }

        if (Game.Instance)
        {
            // Game is told which stat is active after the visuals are set.
            Game.Instance.SetPlayerStat(a_stat); //updates text
        }
    }

    /// <summary>
    /// Maps a stat to its display name, e.g. MAGI gives "PULL" and ROTA gives "AGILE". Any value
    /// not listed falls back to "BLUE".
    /// </summary>
    public static string GetCubeName(PlayerStat a_stat)
    {
        string strCubeName = "BLUE";

        switch (a_stat)
        {
            case PlayerStat.BLUE:
                strCubeName = "BLUE";
                break;
            case PlayerStat.MAGI:
                strCubeName = "PULL";
                break;
            case PlayerStat.FAST:
                strCubeName = "FAST";
                break;
            case PlayerStat.ROTA:
                strCubeName = "AGILE";
                break;
            case PlayerStat.BLAK:
                strCubeName = "BLAK";
                break;
        }

        return strCubeName;
    }
}
