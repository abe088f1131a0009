/*
 * Makes a sprite's alpha drift back and forth between a low band and a high band at randomly
 * changing speeds. Start reads the SpriteRenderer and picks a first target. After the start delay,
 * each FixedUpdate eases the alpha toward the target, picks a target in the other band once within
 * 0.05 of it, and re-rolls the speed when its timer expires.
 */
using UnityEngine;

public class FCRandomFader : MonoBehaviour
{
    #region Parameters
    [SerializeField]
    protected float m_maxAlpha = 1, m_alphaRandomizer = 0.1f;

    [SerializeField]
    protected float m_minAlphaSpeed = .3f, m_maxAlphaSpeed = .5f, m_minTimeToNewAlphaSpeed = 3, m_maxTimeToNewAlphaSpeed = 5f;

    [SerializeField]
    protected float m_startDelay, m_minAlpha;
    #endregion

    #region test
    public bool m_isPaused;
    #endregion

    #region Variables
    public float MMaxAlpha
    {
        get { return m_maxAlpha; }
        // Also scales the current target: a target of 0.8 with a new value of 0.5 becomes 0.4.
        set { m_maxAlpha = value; m_targetAlpha *= value; }
    }
    protected float m_targetAlpha;
    protected float m_newAlphaSpeedFireTime;
    /// <summary>
    /// Used until the first FixedUpdate after the delay, when the fire time of 0 triggers a
    /// re-roll.
    /// </summary>
    protected float m_currentAlphaSpeed = 1;
    protected SpriteRenderer m_sprite;
    #endregion

    #region Unity explicit methods
    // Use this for initialization
    protected void Start()
    {
        m_sprite = GetComponent<SpriteRenderer>();
        ChangeTargetAlpha();
    }

    protected virtual void FixedUpdate()
    {
        if (m_isPaused)
            return;

        if (m_startDelay > 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the delay counts down
            // in seconds.
            m_startDelay -= Time.deltaTime;
        }
        else
        {
            if (Mathf.Abs(m_targetAlpha - m_sprite.color.a) <= .05f)
                ChangeTargetAlpha();

            if (Time.time >= m_newAlphaSpeedFireTime)
                ChangeAlphaSpeed();

            m_sprite.color = SetColor();
        }
    }
    #endregion

    #region Custom methods
    protected void ChangeTargetAlpha()
    {
        // A near-high alpha gets a target in the low band, otherwise in the high band. Example:
        // max 1, randomizer 0.1 and alpha 0.95 ≥ 0.9, so the target lies between m_minAlpha and
        // m_minAlpha + 0.1.
        if (m_sprite.color.a >= MMaxAlpha - m_alphaRandomizer)
        {
            m_targetAlpha = Random.Range(m_minAlpha, m_minAlpha + m_alphaRandomizer);
        }
        else
        {
            m_targetAlpha = Random.Range(MMaxAlpha - m_alphaRandomizer, MMaxAlpha);
        }

        if (name == "Sun")
            Debug.Log(m_targetAlpha);
    }

    protected void ChangeAlphaSpeed()
    {
        m_currentAlphaSpeed = Random.Range(m_minAlphaSpeed, m_maxAlphaSpeed);
        // With the default settings, the next speed change falls 3 to 5 s later.
        m_newAlphaSpeedFireTime = Random.Range(Time.time + m_minTimeToNewAlphaSpeed, Time.time + m_maxTimeToNewAlphaSpeed);
    }

    protected virtual Color SetColor()
    {
        // Moves a fraction deltaTime × speed of the remaining gap each step and keeps RGB; at 0.02
        // s and speed 0.4 that is 0.8%, so the approach slows near the target.
        return new Color(m_sprite.color.r, m_sprite.color.g, m_sprite.color.b, Mathf.Lerp(m_sprite.color.a, m_targetAlpha, Time.deltaTime * m_currentAlphaSpeed));
    }
    #endregion
}
