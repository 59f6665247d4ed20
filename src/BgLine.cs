/*
 * Scales a background line to the grid cell size from AppData. Objects named "1" or "3" get that
 * size on y, all others on x, and z is set to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgLine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string name = this.gameObject.name;
		float scale = Singleton<AppData>.Instance.GetScale();
		if (name.Equals("1") || name.Equals("3"))
        {
			this.transform.localScale = new Vector3(this.transform.localScale.x, scale, 0);
		}
		else
		{
			this.transform.localScale = new Vector3(scale, this.transform.localScale.y, 0);
		}
	}
	
}
