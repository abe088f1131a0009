/*
 * Overrides the render queues of this renderer's materials from m_queues at Awake.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{

    [SerializeField]
    protected int[] m_queues = new int[] {3000};

    protected void Awake()
    {
        var mats = GetComponent<Renderer>().materials;
        // Stops at the shorter array: 3 materials with {3000} change only the first.
        for (int i = 0; i < mats.Length && i < m_queues.Length; ++i)
            mats[i].renderQueue = m_queues[i];
    }
}
