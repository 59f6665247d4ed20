/*
 * A timed gun item. Each enable fires a bullet into the ITEM_BOARD object every
 * AppData.BULLET_MAKE_TIME seconds, starting at once. After item type 4's duration plus a bonus,
 * firing stops and the parent is hidden. SetData stores the bonus and activates the parent, which
 * leads to OnEnable and so to Start.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {

	[SerializeField]
	public GameObject m_bulletPrefeb;
	[SerializeField]
	public Transform m_shootPoint;
	[SerializeField]
	public Transform m_itemBoard;
	Coroutine m_bulletCoroutine;
	AppData m_appData;

    public GameObject m_fireEffect;

	void Awake()
	{
		m_appData = Singleton<AppData>.Instance;	
	}
	void Start () {
		// A restart replaces the firing and the timer of an earlier start.
		CancelInvoke();
		if (m_bulletCoroutine != null) StopCoroutine(m_bulletCoroutine);
		// The board is found by tag on every start, replacing any value set in the Inspector.
		m_itemBoard = GameObject.FindGameObjectWithTag("ITEM_BOARD").transform;
        // For example, a duration of 10 with a bonus of 3 stops firing after 13 seconds.
        int durTime = m_appData.GetItemType(4).m_dur+ m_itemPlus;
        m_bulletCoroutine = StartCoroutine(StartBullet());
        Invoke("StopMakeBullet", durTime);
    }

    /// <summary>
    /// Bonus seconds. SetData sets it before activating, because Start reads it straight away.
    /// </summary>
    int m_itemPlus = 0;
    public void SetData(int itemPlus)
    {
        m_itemPlus = itemPlus;
        gameObject.transform.parent.gameObject.SetActive(true);
    }   

    IEnumerator StartBullet()
    {
        while (true)
        {
            Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_gun");
            m_fireEffect.SetActive(true);
            MakeBullet();
            yield return new WaitForSeconds(AppData.BULLET_MAKE_TIME);
        }
    }

    void MakeBullet()
	{
		GameObject bulletObj = Instantiate(m_bulletPrefeb);
		Bullet bulletScript = bulletObj.GetComponent<Bullet>();
        // The bullet's type is taken from this GameObject's name.
        bulletScript.SetBulletType(name);
        
        // With no parent yet, this sets the world position. Parenting without keeping world
        // position then makes the shoot point's world position the bullet's local position on the
        // board.
        bulletObj.transform.localPosition = m_shootPoint.position;
        bulletObj.transform.SetParent(m_itemBoard,false);
	}

	void StopMakeBullet()
	{
		StopCoroutine(m_bulletCoroutine);
        // Hiding the parent also disables this gun, so the next activation starts a new round.
        transform.parent.gameObject.SetActive(false);
	}

    void OnEnable()
    {
        Start();
    }
}
