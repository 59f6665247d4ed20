/*
 * Runs the gacha draw sequence each time the panel is enabled. OnEnable hides the result and the
 * particles, then starts the effect sound and visuals. After five seconds, or when StopGachaEffect
 * is called sooner, the effects stop and the result object is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaPanel : MonoBehaviour {

    [SerializeField]
    public GameObject m_gachaEffect;

    [SerializeField]
    public GameObject m_gachaResult;
    [SerializeField]
    public GameObject m_gachaParticleCircleEffect;

    void PlayGachaEffect()
    {
        Singleton<SoundManager>.Instance.playDontOverride("EFFECT", "eff_gatcha1", true);
        m_gachaEffect.SetActive(true);
        
        m_gachaParticleCircleEffect.SetActive(true);
        Invoke("StopGachaEffect", 5f);
    }

    public void StopGachaEffect()
    {
        Singleton<SoundManager>.Instance.stop("EFFECT", "eff_gatcha1");
        m_gachaEffect.SetActive(false);
        m_gachaParticleCircleEffect.SetActive(false);
        ShowResult();
    }
    void ShowResult()
    {
        // Clears the pending five-second timer, so an early StopGachaEffect call is not followed
        // by a second stop and result.
        CancelInvoke();
        Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_gatcha2");
        m_gachaResult.SetActive(true);
    }

    void OnEnable()
    {
        m_gachaResult.SetActive(false);
        m_gachaParticleCircleEffect.SetActive(false);
        PlayGachaEffect();
    }

}
