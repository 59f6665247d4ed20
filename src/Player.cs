/*
 * Moves a player piece cell by cell over a Matrix grid, applies the chosen ghost's skill bonus,
 * spawns bomb and mine items and ends the stage on death. SetData picks a random empty spawn cell
 * and stores the Matrix and Stage, and Start moves the object to that cell, so SetData has to run
 * before Start. Input goes through GetFindDirAndMove, which starts the Move coroutine. Trigger
 * callbacks keep m_indexX/m_indexY as the current cell and t_indexX/t_indexY as the cell being
 * headed to. An active saw or laser makes the player ignore cells and enemies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {

	public float m_moveSpeed;
	private Vector3 m_moveVector;
	private Transform m_transform;
	private Vector3 m_playerNowPosition;

	public int m_indexX;
	public int m_indexY;

	private Matrix m_matrix;
	private Stage m_stage;

	/// <summary>
	/// Set on every trigger stay and cleared when leaving a matrix point, but never read in this
	/// class.
	/// </summary>
	private bool m_isMoveOk;

	private bool m_isGoRight;
	private bool m_isGoUp;
	private bool m_isGoDown;
	private bool m_isGoLeft;

	/// <summary>
	/// 0 means idle and 1 means moving; GetFindDirAndMove ignores input while it is 1.
	/// </summary>
	private int  m_playerState;
	private float m_playerSpeed;

	public Transform m_playerImage;
	public Utilities.Animation.SpriteAnimation m_playerAni;

	public GameObject m_appearEffect;

	public GameObject m_gunObject;
	public GameObject m_sawObject;
	public GameObject m_minePrefeb;
	public GameObject m_bombPrefeb;
	public GameObject m_laser_pPObject;
	public GameObject m_laser_lObject;

	private AppData m_appData;

	private Coroutine m_moveCoroutine;

	/// <summary>
	/// Skill bonuses filled by SetSkill from the selected ghost; each stays 0 unless that ghost has
	/// the matching skill.
	/// </summary>
	public int m_itemplus_Gun;
	public int m_itemplus_Laser;
	public int m_itemplus_Saw;
	public int m_itemplus_Gem;
	public int m_itemplus_Mine;
	public int m_itemplus_Score;
	public string m_playerName;

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	// Use this for initialization
	void Start () {
		// Set before SetGhostCell so a "Speed" skill adds on top of the base speed instead of
		// being overwritten.
		m_moveSpeed = AppData.PLAYER_SPEED;
		SetGhostCell ();
		m_transform = transform;
		this.transform.position = m_playerNowPosition;
		m_appearEffect.SetActive (true);

		// On a continue, the saw is switched on at once; enabling it makes Saw schedule its own
		// shutdown.
		if (m_appData.GetContinuePopUp ()) {
			m_sawObject.SetActive (true);
		}

		// State 0 only resets the state and adds no score.
		SetState (0);
	}

	private void SetGhostCell() {
		int type = m_appData.GetPlayerIndex ();
		m_playerAni.ChangePlaying (type.ToString ());
		ArrayList arr = m_appData.m_dataDic ["SHOP_GHOST"];
		// Uses the first ghost whose m_index matches the selected player index; with no match, the
		// bonuses and name keep their defaults.
		for (int i = 0; i < arr.Count; i++) {
			GhostCell sc = (GhostCell)arr [i];
			if (type == sc.m_index) {
				SetSkill (sc);
				m_playerName = sc.m_name;
				break;
			}
		}
	}

	private void SetSkill(GhostCell ghostCell) {
		// Exactly one bonus is set per ghost, and an unrecognised skill string leaves every bonus
		// at 0.
		if(ghostCell.m_skill.Equals("Laser")) {
			m_itemplus_Laser = ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Saw")) {
			m_itemplus_Saw = ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Speed")) {
			m_moveSpeed += ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Gun")) {
			m_itemplus_Gun = ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Gem")) {
			m_itemplus_Gem = ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Mine")) {
			m_itemplus_Mine = ghostCell.m_point;
		} else if(ghostCell.m_skill.Equals("Score")) {
			m_itemplus_Score = ghostCell.m_point;
		}
	}
	// 이동 방향을 찾아서 바로 무브시킨다.
	public void GetFindDirAndMove (float x, float y) {
		if(m_playerState == 1) {
			return;
		}

		// 대각선으로 올라가면 부자연스러우므로 강제 방향 보정.
		float roundX = Mathf.RoundToInt(x);
		float roundY = Mathf.RoundToInt(y);

		// A diagonal input is reduced to its larger axis, for example x=0.8, y=0.6 rounds to (1,1)
		// and becomes (1,0); equal magnitudes cancel to (0,0), which targets the current cell.
		if((roundX == 1 && roundY == 1) || (roundX == -1 && roundY == 1) || (roundX == -1 && roundY == -1) || (roundX == 1 && roundY == -1)) {
			if(Mathf.Abs(x) > Mathf.Abs(y)) {
				roundY = 0;
			} else if(Mathf.Abs(x) < Mathf.Abs(y)) {
				roundX = 0;
			} else {
				roundY = 0;
				roundX = 0;
			}
		}

		// The last direction is kept so OnTriggerExit2D can work out the cell being entered.
		t_h = (int)roundX;
		t_v = (int)roundY;

		int targetX = m_indexX + Mathf.RoundToInt(roundX);
		// Y is subtracted because grid rows grow downward, so an upward input (y=1) moves to row
		// m_indexY-1.
		int targetY = m_indexY - Mathf.RoundToInt(roundY);
		MatrixPoint mp = m_matrix.GetMatrixRoadPoint (targetX, targetY);

		// A null road point means no passable cell in that direction, so nothing moves.
		if(mp != null) {
			PlayerToward (Mathf.RoundToInt(roundX), Mathf.RoundToInt(roundY));

			if(this.gameObject != null) {
				m_moveCoroutine = StartCoroutine (Move (mp));
			}
		}
	}

	private void PlayerToward(int x, int y) {
		if(x == 0 && y == 1) {
			SoundManager.Instance.playOneShot ("EFFECT", "eff_pcmoveTop");
		} else if (x == 0 && y == -1) {
			SoundManager.Instance.playOneShot ("EFFECT", "eff_pcmoveTop");
		} else if(x == 1 && y == 0) {
			SoundManager.Instance.playOneShot ("EFFECT", "eff_pcmoveLR");
		} else if(x == -1 && y == 0) {
			SoundManager.Instance.playOneShot ("EFFECT", "eff_pcmoveLR");
		}
	}

	IEnumerator Move(MatrixPoint matrixPoint) {
		SetState (1);

		while(true) {
			// MoveTowards never overshoots and lands exactly on the target, so the exact zero
			// check below is reached.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, matrixPoint.transform.localPosition, m_moveSpeed * Time.deltaTime);
			float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);

			// 0에 점이이 도달하면 종료.
			if(dis == 0) {
				// Records the reached cell as current and marks it occupied before the state
				// returns to idle.
				GetRoad(matrixPoint);
				break;
			}

			yield return null;
		}

		SetState (0);
	}

	// 점수지타입 선언.
	private void SetState(int state) {
		switch(state) {
		case 0:{
			break;
		}
		case 1:{
			// Each started move adds MOVE_SCORE_PLUS to the stage score.
			m_stage.SetScore(AppData.MOVE_SCORE_PLUS);
			break;
		}
		}

		m_playerState = state;
	}
	// 플레이어 스폰.
	public void SetData(Matrix matrix, Stage stage) {
		m_matrix = matrix;
		m_stage = stage;
		List<MatrixPoint> list = m_matrix.GetMatrixEmptyPointArr ();

		// Random.Range with integers excludes the upper bound, so any index from 0 to Count-1 can
		// be picked.
		if (list != null) {
			int num = Random.Range (0, list.Count);
			MatrixPoint mp = list [num];
			m_playerNowPosition = mp.GetMatrixPosition ();
			GetRoad (mp);
		}
	}

	/// <summary>
	/// t_h/t_v hold the last move direction; t_indexX/t_indexY hold the cell the player is heading
	/// to, which equals the current cell until it leaves one.
	/// </summary>
	int t_h;
	int t_v;
	int t_indexX;
	int t_indexY;
	private void GetRoad(MatrixPoint matrixPoint) {
		m_indexX = matrixPoint.m_indexX;
		m_indexY = matrixPoint.m_indexY;

		t_indexX = m_indexX;
		t_indexY = m_indexY;

		matrixPoint.SetIsInobject (true);

		m_matrixPoint = matrixPoint;
	}

	private float m_h;
	private float m_v;
	private MatrixPoint m_matrixPoint;

	/// <summary>
	/// Touching a matrix point snaps the player onto it, and touching an enemy kills it; the saw or
	/// a laser skips both. A bomb explosion kills even while an item is active.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		string tag = other.gameObject.tag;
		if (tag.Equals ("MATRIXPOINT")) {
			if (m_sawObject.activeSelf) {
				return;
			}
			if (m_laser_pPObject.activeSelf || m_laser_lObject.activeSelf) {
				return;
			}
			MatrixPoint matrixPoint = other.gameObject.GetComponent<MatrixPoint> ();
			this.transform.localPosition = other.transform.localPosition;

			GetRoad(matrixPoint);
		} else if (tag.Equals ("ENERMY")) {
			if (m_sawObject.activeSelf) {
				return;
			}
			if (m_laser_pPObject.activeSelf || m_laser_lObject.activeSelf) {
				return;
			}
			DeathProcess();
		} else if(tag.Equals("BOMB_EXPLOER")) {
			SoundManager.Instance.playOneShot ("EFFECT", "eff_pcdeath");
			ParticleEffect dE = m_stage.GetDeathEffect();
			dE.Play(transform.localPosition);
			this.gameObject.SetActive(false);
			// The stage is ended only after the death effect's duration, so the effect plays out
			// first.
			Invoke("Death", dE.GetDur());
		}
	}

	public void DeathProcess() {
		SoundManager.Instance.playOneShot ("EFFECT", "eff_pcdeath");
		ParticleEffect dE = m_stage.GetDeathEffect();
		dE.Play(transform.localPosition);
		this.gameObject.SetActive(false);
		Invoke("Death", dE.GetDur());
	}
	// 적스폰 닿고 호출. 진행중지.
	private void Death() {
		// Stage state 2 is set here once the death effect has finished.
		m_stage.SetState (2);
	}

	// 폭탄 아이템.
	public void MakeBomb() {
		GameObject obj = Instantiate (m_bombPrefeb);
		Bomb bomb = obj.GetComponent<Bomb> ();
		bomb.SetBomb (m_stage, m_matrix, m_matrixPoint);
		obj.transform.SetParent (m_stage.m_mineBoard.transform, false);

		m_stage.m_itemBombArr.Add (bomb);
	}

	// 영구폭탄.
	public void MakeMine() {
		// The count is the base constant plus the ghost bonus, for example 3 plus 2 gives five
		// mines, all placed at the current cell.
		for(int i = 0; i < AppData.MINE_MAKE_COUNT + m_itemplus_Mine; i++) {
			GameObject obj = Instantiate (m_minePrefeb);
			Mine mine = obj.GetComponent<Mine> ();
			mine.SetMine (m_stage, m_matrix, m_matrixPoint);
			obj.transform.SetParent (m_stage.m_mineBoard.transform, false);

			m_stage.m_itemGroundArr.Add (mine);
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		m_isMoveOk = true;
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.tag.Equals ("MATRIXPOINT")) {
			m_isMoveOk = false;
			MatrixPoint matrixPoint = other.gameObject.GetComponent<MatrixPoint> ();
			// Frees the cell just left, and the target becomes that cell offset by the last
			// direction, with Y again subtracted.
			matrixPoint.SetIsInobject (false);

			t_indexX = m_indexX + t_h;
			t_indexY = m_indexY - t_v;
		}
	}

	public Vector3 GetPlayerPosition() {
		return transform.localPosition;
	}

	// 사라짐.
	public void Delete() {
		if (m_moveCoroutine != null) {
			// The move coroutine is stopped before the object is destroyed.
			StopCoroutine (m_moveCoroutine);
		}
		Destroy (this.gameObject);
	}
	// 플레이어 최종위치인덱스.
	public int GetTargetX() {
		return t_indexX;
	}
	public int GetTargetY() {
		return t_indexY;
	}

	// 플레이어 위치.
	public int GetTargetIndexX() {
		return m_indexX;
	}
	public int GetTargetIndexY() {
		return m_indexY;
	}

	private Gun m_gunL;
	private Gun m_gunR;
	// 총아이템.
	public void GunActive() {
		// Both guns are looked up by child name under the gun object, and each receives the same
		// gun bonus.
		GameObject gunObjL = m_gunObject.transform.Find ("Gun_L").gameObject;
		GameObject gunObjR = m_gunObject.transform.Find ("Gun_R").gameObject;

		m_gunL = gunObjL.GetComponent <Gun> ();
		m_gunL.SetData (m_itemplus_Gun);

		m_gunR = gunObjR.GetComponent <Gun> ();
		m_gunR.SetData (m_itemplus_Gun);
	}

	public bool isItemPlaying() {
		bool isDur = false;
		// These are the same three objects that make OnTriggerEnter2D ignore cells and enemies.
		if (m_sawObject.activeSelf || m_laser_lObject.activeSelf || m_laser_pPObject.activeSelf) {
			isDur = true;
		}
		return isDur;
	}

	public void SawActive() {
		m_saw = m_sawObject.GetComponent<Saw> ();
		m_saw.SetData (m_itemplus_Saw);
	}

	private Saw m_saw;
	private Laser_p m_lp;
	private Laser_l m_ll;

	public void PLaserActive() {
		m_lp = m_laser_pPObject.GetComponent<Laser_p> ();
		m_lp.SetData (m_itemplus_Laser);
	}

	public void LLaserActive() {
		m_ll = m_laser_lObject.GetComponent<Laser_l> ();
		m_ll.SetData (m_itemplus_Laser);
	}
}
