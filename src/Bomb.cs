/*
 * Throws a bomb from its start grid point along an arc to a random visible grid point, then
 * explodes it. SetBomb must run before Start, because Start reads the stage and Move uses the
 * velocities SetBomb computes. Each frame, Move places the bomb through MoveTarget and scales it
 * up with height z. Once z reaches zero it waits three seconds, hides the area and sprite, plays
 * the stage's effect and enables the explosion collider. After the effect's duration, Delete
 * destroys the bomb and drops it from the stage's list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Bomb : MonoBehaviour {

	private float g = 9.8f;
	
	private float speed = 2.0f;

	public Transform m_area;

	private ParticleEffect m_exploer;

	public GameObject m_expCollider;

	private Stage m_stage;

	private Matrix m_matrix;

	private MatrixPoint m_startMatrixPoint;

	private Vector3 m_targetPosition;

	private Vector3 Start_pos;

	
	private AppData m_appData;

	private float vx;
	private float vy;
	private float vz;

	private SpriteRenderer m_sr;

	private float timer = 0;

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}
	
	void Start () {
		m_sr = GetComponent<SpriteRenderer>();
		m_exploer = m_stage.GetBombEffect();
		StartCoroutine(Move());
	}


	public void SetBomb( Stage stage, Matrix matrix, MatrixPoint matrixPoint) {
		m_stage = stage;
		m_matrix = matrix;
		m_startMatrixPoint = matrixPoint;
		this.transform.localPosition = matrixPoint.transform.localPosition;

		Start_pos = this.transform.localPosition;
		List<MatrixPoint> _matrixMaxArr = m_matrix.GetMatrixShowPointArr();
		int _idx = Random.Range(0, _matrixMaxArr.Count);
		MatrixPoint _matrixPointTemp = _matrixMaxArr[_idx];

		m_targetPosition = _matrixPointTemp.transform.localPosition;


		vx = (m_targetPosition.x - Start_pos.x) / 2.0f;
		vy = (m_targetPosition.y - Start_pos.y) / 2.0f;
		// The velocities assume a flight of timer = 2, and 19.6 is 0.5 * g * 2 * 2, so z is back
		// at target z when timer hits 2. With speed 2 that takes about one second. Example: equal
		// start and target z give vz = 9.8 and a peak of 4.9 at timer 1.
		vz = (m_targetPosition.z - Start_pos.z + 19.6f) / 2.0f; 
	}

	IEnumerator Move () {
		while(true) {
			this.transform.localPosition = MoveTarget();

			float size_rate = this.transform.localPosition.z;
			if(size_rate <= 0) {
				size_rate = 0;
				this.transform.localScale = new Vector2(1.0f + size_rate, 1.0f + size_rate);

				break;
			} else {
				this.transform.localScale = new Vector2(1.0f + size_rate, 1.0f + size_rate);
				yield return null;
			}
		}
		yield return new WaitForSeconds(3.0f);
		m_area.gameObject.SetActive(false);
		m_sr.enabled = false;
		m_exploer.Play(this.transform.localPosition);
		m_expCollider.SetActive(true);
		yield return new WaitForSeconds(m_exploer.GetDur());
		Delete();
	}
	

	private Vector3 MoveTarget() {

		timer += Time.deltaTime * speed;
		float x = Start_pos.x + vx * timer;
		float y = Start_pos.y + vy * timer;
		float  z = Start_pos.z + vz * timer - 0.5f * g * timer * timer; 

		return new Vector3(x,y,z);
		
	}

	public void Delete () {
		Destroy(this.gameObject);
		m_stage.m_itemBombArr.Remove(this.GetComponent<Bomb>());
	}

}
