/*
 * Wraps one of several child particle objects as a play-once effect: SetData selects the child by
 * index and caches its duration, Play positions and starts it, and Stop runs automatically after
 * that duration.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{

    public GameObject[] m_particleArr;
    ParticleSystem m_particleSystem;
    GameObject m_particle;
    /// <summary>
    /// True from Play until Stop, so callers can tell whether the effect is running.
    /// </summary>
    bool m_isUse;

    public float m_dur;

    // Use this for initialization
    public void SetData(int type)
    {
        m_particle = m_particleArr[type];
        m_particleSystem = m_particle.GetComponent<ParticleSystem>();
        m_dur = m_particleSystem.duration;
    }

    public void Stop()
    {
        m_particleSystem.Stop();
        m_isUse = false;
        m_particle.SetActive(false);
    }

    public void Play(Vector3 position)
    {
        this.gameObject.SetActive(true);
        transform.localPosition = position;
        m_isUse = true;
        m_particleSystem.Play();
        // Stop is scheduled by its name as a string, so renaming that method would silently break
        // the automatic stop.
        Invoke("Stop", m_dur);
        m_particle.SetActive(true);
    }


    public bool IsUse()
    {
        return m_isUse;
    }

    public float GetDur()
    {
        return m_dur;
    }
}
