/*
 * Turns pointer presses and drags on a background image into a joystick vector clamped to length
 * 1, moving a child knob image to match and hiding the knob on release. All pointer handlers do
 * nothing unless the AppData state is 1, and other code reads the vector through
 * GetHorizontalValue and GetVerticalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystic : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	Image bgImg;
	Image joysticImg;

	private Vector3 inputVector;

    private AppData m_appData;



    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
    }

    void Start() {

		bgImg = GetComponent<Image> ();
		// The knob must be the first child of this background image.
		joysticImg = transform.GetChild (0).GetComponent<Image> ();

		inputVector = Vector3.zero;
		joysticImg.rectTransform.anchoredPosition = Vector3.zero;
	}

	public virtual void OnDrag(PointerEventData ped){

        if (m_appData.GetState() != 1)
        {
            return;
        }

        Vector2 pos = Vector2.zero;

		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (bgImg.rectTransform, ped.position,ped.pressEventCamera, out pos)) {
			pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

			// Example: a local point of (100,100) on a 200x200 background gives (1,1), which the
			// next line normalizes to about (0.707,0.707).
			inputVector = new Vector3 (pos.x * 2, pos.y * 2, 0);
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

			// The knob moves at most a third of the background size, such as 66.7 units on a
			// 200-wide background.
			joysticImg.rectTransform.anchoredPosition = new Vector3 (inputVector.x * (bgImg.rectTransform.sizeDelta.x / 3), inputVector.y * (bgImg.rectTransform.sizeDelta.y / 3));
		}
    }

	public virtual void OnPointerDown(PointerEventData ped){

        if (m_appData.GetState() != 1)
        {
            return;
        }
        joysticImg.color = new Color(255,255,255,255);
		OnDrag (ped);
	}

	public virtual void OnPointerUp(PointerEventData ped){

        if (m_appData.GetState() != 1)
        {
            return;
        }

        InitJoystic ();
	}

    public void InitJoystic()
    {
        joysticImg.color = new Color(255, 255, 255, 0);
        inputVector = Vector3.zero;
        joysticImg.rectTransform.anchoredPosition = Vector3.zero;
    }
    
	public float GetHorizontalValue(){
		return inputVector.x;
	}
	public float GetVerticalValue(){
		return inputVector.y;
	}
}
