/*
 * Turns a press and release on this UI element into a swipe that moves the player. Press records
 * the world-space mouse position, but is ignored while a popup is open or the AppData state is not
 * 1. Release compares that position with the current world position and, if the distance reaches
 * minSwipeDist, passes the normalized direction to Stage.MovePlayer. Release runs without the
 * popup or state checks.
 */
using UnityEngine;

using UnityEngine.EventSystems;


public class TouchController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IDragHandler
{
    public Stage m_stage;

    private AppData m_appData;

    private float minSwipeDist;

    private Vector2 swipeDirection;
    private Vector3 mouseDownPos;

    private bool swiped;
    private Vector2 touchDownPos;


    void Awake()
	{
        m_appData = Singleton<AppData>.Instance;
        Vector2 _currentScreenResolution = new Vector2(Screen.width, Screen.height);
		minSwipeDist = Mathf.Max(_currentScreenResolution.x, _currentScreenResolution.y) / 14;
        // This overwrites the screen-based value, so AppData.SWIPE_DIS, in world units, is the
        // threshold used.
        minSwipeDist = AppData.SWIPE_DIS;

	}



    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_appData.GetPopup())
        {
            return;
        }

        if (m_appData.GetState() != 1)
        {
            return;
        }
        touchDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        swiped = false;
    }


    public void OnDrag(PointerEventData _eventData)
    {
        if (Singleton<AppData>.Instance.GetPopup())
        {
            return;
        }

        if (m_appData.GetState() != 1)
        {
            return;
        }
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        Vector2 currentPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // This local shadows the field; checkSwipe reads the field, which press resets to false
        // and release sets to true.
        bool swiped = checkSwipe(touchDownPos, currentPoint);

        swipeDirection = (currentPoint - touchDownPos).normalized;
        if (swiped)
        {
            onSwipeDetected(swipeDirection);
        }
        this.swiped = true;

    }


    private void TouchSound(string name)
    {
        if (name.Equals("0") || name.Equals("2") || name.Equals("4"))
        {
            SoundManager.Instance.playOneShot("EFFECT", "eff_move135");
        }

        else
        {
            SoundManager.Instance.playOneShot("EFFECT", "eff_move24");
        }
    }

    private bool checkSwipe(Vector3 downPos, Vector3 currentPos)
    {
        if (swiped)
        {
            return false;
        }

        // Example: a press at (0,0) and release at (0.3,0.4) give 0.5, which is a swipe if
        // SWIPE_DIS is at most 0.5.
        if (((Vector2)(currentPos - downPos)).magnitude >= minSwipeDist)
        {
            return true;
        }
        return false;
    }

    private void onSwipeDetected(Vector2 swipeDirection)
    {
        m_stage.MovePlayer(swipeDirection.x, swipeDirection.y);
        swiped = true;
    }


}
