using UnityEngine;

/// <summary>
/// One segment of an enemy trail, drawn by the LineRenderer on the same object.
/// </summary>
public class DrawLine : MonoBehaviour {

	public void SetData(Vector3 start, Vector3 end, Color32 color) {
		LineRenderer line = GetComponent<LineRenderer>();
		line.SetPosition(0, start);
		line.SetPosition(1, end);
		line.startColor = color;
		line.endColor = color;
	}
}
