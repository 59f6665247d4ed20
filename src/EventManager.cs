/*
 * Declares EventManager as a memberless subclass of Singleton<EventManager>.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class EventManager : Singleton<EventManager>
{

	public EventManager()
    {
    }
}
