// Stand-in for the native share plugin: logs the text the system share sheet would offer.
using UnityEngine;

public class GeneralSharing : MonoBehaviour
{
	public void ShareApp()
	{
		Debug.Log("[Share] Try this game! https://play.google.com/store/apps/details?id=" + Application.identifier);
	}
}
