/*
 * Swings this object's z rotation back and forth between randomly chosen angles while it runs
 * FixedUpdate. Once the start delay has run out, each physics step checks whether the current
 * target has been reached within 1 degree, picks a new target on the opposite side of zero, and
 * re-rolls the smoothing time on a random timer. It then moves toward the target with
 * SmoothDampAngle. The target, the smoothing time, the time of the next re-roll and the damping
 * velocity are all kept in fields that persist between steps.
 */
using UnityEngine;

public class FCRandomTweener : MonoBehaviour
{
    [SerializeField]
    private float m_minRotation = 30f;
    [SerializeField]
    private float m_maxRotation = -10f;
    [SerializeField]
    private float m_minRotationSpeed = 1.5f;
    [SerializeField]
    private float m_maxRotationSpeed = 3f;
    [SerializeField]
    private float m_minTimeToNewRotationSpeed = 3f;
    [SerializeField]
    private float m_maxTimeToNewRotationSpeed = 5f;
    [SerializeField]
    private float m_startDelay = 0f;

    /// <summary>
    /// Target angle in degrees, either in 0..m_minRotation or in m_maxRotation..0. It starts at 0,
    /// so an object resting at z = 0 picks its first real target on the first active step.
    /// </summary>
    private float m_targetRotation;
    private float m_currentRotationSpeed = 1f;
    private float m_newRotationSpeedFireTime = 0f;
    /// <summary>
    /// Velocity state that SmoothDampAngle reads and updates by ref. It must survive between steps,
    /// or the motion would restart from rest each frame.
    /// </summary>
    private float m_currentVelocity;

    public bool m_isPaused = false;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        // Pausing also freezes the start-delay countdown.
        if (m_isPaused)
        {
            return;
        }

        if(m_startDelay > 0)
        {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the delay
            // counts down in physics steps.
            m_startDelay -= Time.deltaTime;
            return;
        }

        // eulerAngles.z is always reported in 0..360, so a negative target is compared through
        // 360. For target -5 and z = 355, |360 - 355 - 5| = 0 counts as reached. For target 20 and
        // z = 19.5, |19.5 - 20| = 0.5 also counts.
        if (Mathf.Abs(360f - (transform.eulerAngles.z) + m_targetRotation) <= 1f && m_targetRotation < 0f || Mathf.Abs(transform.eulerAngles.z - m_targetRotation) <= 1f && m_targetRotation >= 0f)
        {
            ChangeTargetRotation();
        }

        // m_newRotationSpeedFireTime starts at 0, so the first active step always rolls a speed.
        if (Time.time >= m_newRotationSpeedFireTime)
        {
            ChangeRotationSpeed();
        }

        // Extra smoothing time of 0.1 per degree still to travel, so large swings start slower.
        // For z = 20 and target -5: |20 + 5| * 0.1 = 2.5 seconds is added.
        float cornerSpeed = 0f;
        if (transform.eulerAngles.z >= 360 + m_maxRotation)
        {
            cornerSpeed = Mathf.Abs(360f - (transform.eulerAngles.z) + m_targetRotation) * 0.1f;
        }
        else
        {
            cornerSpeed = Mathf.Abs(transform.eulerAngles.z - m_targetRotation) * 0.1f;
        }

        // SmoothDampAngle takes the shortest way around 360, so a negative target is approached
        // across 0. The x and y angles are written back unchanged.
        transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, Mathf.SmoothDampAngle(transform.eulerAngles.z, m_targetRotation, ref m_currentVelocity, m_currentRotationSpeed + cornerSpeed));
    }

    private void ChangeTargetRotation()
    {
       // With the default m_maxRotation of -10, z from 350 to 360 means the object sits on the
       // negative side. It then gets a target in 0..m_minRotation; any other angle gets a target
       // in m_maxRotation..0.
       if (transform.eulerAngles.z >= 360 + m_maxRotation)
       {
            m_targetRotation = Random.Range(0f, m_minRotation);
        }
       else
       {
            m_targetRotation = Random.Range(m_maxRotation, 0f);
        }
    }

    private void ChangeRotationSpeed()
    {
        // This value is used as the SmoothDampAngle smoothing time, so a larger roll gives a
        // slower swing.
        m_currentRotationSpeed = Random.Range(m_minRotationSpeed, m_maxRotationSpeed);
        // Schedules the next re-roll at a random moment 3 to 5 seconds ahead with the defaults.
        m_newRotationSpeedFireTime = Random.Range(Time.time + m_minTimeToNewRotationSpeed, Time.time + m_maxTimeToNewRotationSpeed);
    }
}
