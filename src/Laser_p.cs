/*
 * A laser item run by animator triggers. SetData stores bonus seconds and activates it, and Light
 * fires "Light" and schedules "Diss" after item type 1's duration plus the bonus. End or Out hide
 * it, and each 2D trigger entry is logged.
 */
using UnityEngine;

public class Laser_p : MonoBehaviour {

	[SerializeField]
	public Animator m_animator;

	AppData m_appData;

	void Awake()
	{
		m_appData = Singleton<AppData>.Instance;	
	}

	public void StartTrigger()
	{
		m_animator.SetTrigger("Start");
	}

	public void Light()
	{
		int stayTime = m_appData.GetItemType(1).m_dur + m_itemPlus;
        Invoke("Diss", stayTime);
		m_animator.SetTrigger("Light");
	}

    int m_itemPlus = 0;
    public void SetData(int itemPlus)
    {
        m_itemPlus = itemPlus;
        this.gameObject.SetActive(true);
    }

    public void Diss()
	{
		m_animator.SetTrigger("Diss");
	}

	public void End()
	{
		Out();
	}

	public void Out()
	{
		this.gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
        Debug.Log("LASER_P");
	}
}
