/*
 * Drives one enemy on the stage's grid: it picks a kind from the current score, appears on a
 * random empty cell, then walks from cell to cell leaving a trail of line segments until something
 * it touches destroys it. SetData must run before Start, because Start reaches SetLocation, which
 * reads the stage, matrix and kind that SetData stores. After the appear effect's duration,
 * StartGo shows the enemy and enters SetEnermyState, a small state machine whose coroutines each
 * end by calling it again for the next step. GetRoad is the shared hinge: it records the current
 * cell in m_indexX/m_indexY, m_pastMatrixPoint and m_roadArr, and it refills m_goArr with the
 * shown neighbours that the movers pick from. m_lineQueue holds the drawn segments oldest first,
 * so ClearLine always erases the far end of the trail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Kind 1 moves one cell and then its tail object follows and erases the trail. Kind 2 keeps moving
/// until at least two cell positions are recorded, and then the tail follows them all. Kind 3
/// wanders with a trail of constant segment count. Kind 4 steers toward the player with a constant
/// trail and explodes on entering state 1 once ENERMY_Z_DESTROY seconds have passed since its first
/// move.
/// </summary>
public class Enermy : MonoBehaviour
{
    /// <summary>
    /// Indexed by m_enermyType - 1. SetTailLocation reads it only for kinds 1 and 2, and
    /// SetMakeLine reads it for the current kind.
    /// </summary>
    public GameObject[] m_tailPrefabs;
    /// <summary>
    /// Prefab carrying a DrawLine component; SetMakeLineRender makes one copy per trail segment.
    /// </summary>
    public GameObject m_lineRender;
    private int m_index;
    /// <summary>
    /// Grid indices of the cell the enemy last arrived at. GetRoad sets them, and GetFindDir
    /// compares them with the player's indices. GetRoadCount also overwrites them with whatever
    /// cell it inspects.
    /// </summary>
    private int m_indexX;
    private int m_indexY;
    /// <summary>
    /// The values m_indexX/m_indexY held before GetRoad moved them to a new cell.
    /// </summary>
    private int m_preIndexX;
    private int m_preIndexY;

    /// <summary>
    /// Start point of the next trail segment. Each SetMakeLineRender draws from here to the given
    /// position, and the movers then move this point forward.
    /// </summary>
    private Vector3 m_preLinePosition;

    /// <summary>
    /// InitDir sets all four to true, and GetRoad then clears each one whose neighbour in that
    /// direction is missing or not shown.
    /// </summary>
    private bool m_isGoRight;
    private bool m_isGoUp;
    private bool m_isGoDown;
    private bool m_isGoLeft;

    /// <summary>
    /// Grid lookup taken from the stage in SetData. Throughout this class, a null result from
    /// GetMatrixRoadPoint means there is no road at those indices.
    /// </summary>
    private Matrix m_matrix;
    private AppData m_appData;

    /// <summary>
    /// Always 1 to 4 once SetEnermyType has run. It also indexes m_tailPrefabs and the stage's
    /// appear effects as value minus one.
    /// </summary>
    public int m_enermyType;
    /// <summary>
    /// Last value passed to SetEnermyState: 0 begins a round, 1 moves the head one leg, 2 moves the
    /// tail one leg.
    /// </summary>
    public int m_enermyState;

    private Stage m_stage;
    /// <summary>
    /// Moving tail marker used by TailMove. It is created only for kinds 1 and 2, and SetCollider
    /// hides or shows it together with the head.
    /// </summary>
    public GameObject m_tailObj;

    /// <summary>
    /// Trail segments, oldest first. The list is null until SetLocation or SetEnermyState creates
    /// it. For kinds 3 and 4, a non-null list is how state 1 tells the first move apart from later
    /// ones.
    /// </summary>
    private List<GameObject> m_lineQueue;

    /// <summary>
    /// Walkable neighbours of the current cell, rebuilt by GetRoad. The random picks in Move,
    /// Move_W and StartMove_W index into it, after WaitForRoad has waited for it to fill.
    /// </summary>
    private List<MatrixPoint> m_goArr = new List<MatrixPoint>();
    /// <summary>
    /// Positions of the cells reached. Every GetRoad call appends one, even for the same cell;
    /// TailMove consumes them from the front, and state 0 empties the list.
    /// </summary>
    private List<Vector3> m_roadArr = new List<Vector3>();

    /// <summary>
    /// Distance units per second; each frame a mover advances m_enermySpeed * Time.deltaTime.
    /// </summary>
    private float m_enermySpeed;

    public EffectExploer m_effectExploer = null;
    /// <summary>
    /// SetLocation replaces this with the stage's appear effect for this kind.
    /// </summary>
    public ParticleEffect m_effectAppear = null;

    /// <summary>
    /// Cached by SetCollider. GetFindDir reads its enabled flag, so SetCollider must have run
    /// before any chase starts.
    /// </summary>
    private Collider2D m_collider2d;

    /// <summary>
    /// Colour passed to every DrawLine. SetEnermyType sets it together with the sprite.
    /// </summary>
    private Color32 m_tailColor;

    /// <summary>
    /// Time.time at which a kind 4 enemy first enters state 1. Later state 1 entries measure the
    /// elapsed time against it.
    /// </summary>
    private float m_startTime;

    /// <summary>
    /// Detour flags for GetFindDir, kept between calls. Both start false, and every branch that
    /// sets one clears the other, so at most one is ever true.
    /// </summary>
    private bool notFindX = false;
    private bool notFindY = false;

    /// <summary>
    /// The cell last passed to GetRoad, which is where the enemy stands after arriving. It is used
    /// to rebuild m_goArr when a pick is no longer valid.
    /// </summary>
    private MatrixPoint m_pastMatrixPoint;

    private void Awake()
    {
        // SetEnermyType, which SetData calls, reads the score through this. Awake runs when the
        // object is instantiated, so the field is set before SetData can be called.
        m_appData = Singleton<AppData>.Instance;
    }

    // Use this for initialization
    void Start()
    {
        // MakeObject places the enemy, plays the appear effect and schedules StartGo. Until then
        // the enemy stays hidden with its collider off.
        MakeObject();

        // Runs after MakeObject so that the tail object it has just created is hidden too.
        SetCollider(false);
    }

    /// <summary>
    /// 이펙트를 보여준다.
    /// </summary>
    private void MakeObject() {
        SetLocation();

    }

    /// <summary>
    /// 적 데이터를 세팅한다.
    /// </summary>
    /// <param name="stage"></param>
    public void SetData(Stage stage, int index)
    {
        m_stage = stage;
        m_matrix = m_stage.m_matrix;
        m_index = index;

        // The kind is fixed here, once per enemy and before Start positions it. SetLocation and
        // every mover branch on it.
        SetEnermyType();
    }

    /// <summary>
    /// 선 오브젝트를 만든다.
    /// </summary>
    /// <param name="pos"></param>
    private void SetMakeLine(Vector3 pos)
    {
        GameObject obj = m_tailPrefabs[m_enermyType-1];
        // The local position is set before SetParent with worldPositionStays false, so the value
        // is kept as a position relative to the line board.
        GameObject lineObj = GameObject.Instantiate(obj);
        lineObj.transform.localPosition = pos;
        lineObj.transform.SetParent(m_stage.m_lineBoard.transform, false);

        // Queued like the DrawLine segments, so ClearLine removes these as well.
        m_lineQueue.Add(lineObj);
    }

    /// <summary>
    /// 선 오브젝트를 만든다.
    /// </summary>
    /// <param name="pos"></param>
    private void SetMakeLineRender(Vector3 pos)
    {
        GameObject makeDrawLine = GameObject.Instantiate(m_lineRender);
        DrawLine drawLine = makeDrawLine.GetComponent<DrawLine>();

        // Each segment spans from the previous line point to pos, in the kind's tail colour.
        drawLine.SetData(m_preLinePosition, pos, m_tailColor);
        makeDrawLine.transform.SetParent(m_stage.m_lineBoard.transform, false);
 
        // Appended at the end, while ClearLine removes from index 0, so the trail is erased oldest
        // first.
        m_lineQueue.Add(makeDrawLine);
    }

    /// <summary>
    /// 첫 라인을 지운다.
    /// </summary>
    private void ClearLine() {
        // Does nothing when the queue is empty.
        if (m_lineQueue.Count > 0)
        {
            GameObject obj = m_lineQueue[0];
            // Destroy is deferred to the end of the frame, but the list entry is removed now so
            // that the next call takes the following segment.
            Destroy(obj);
            m_lineQueue.Remove(obj);
        }
    }

    /// <summary>
    /// 모든 라인을 삭제합니다.
    /// </summary>
    private void ClearLineNormal()
    {
        // Destroys every segment and empties the list. It expects the list to exist, which holds
        // for kinds 1 and 2, the only kinds whose TailMove calls it.
        for (int i = m_lineQueue.Count -1; i>=0; i--)
        {
            GameObject obj = m_lineQueue[i];
            Destroy(obj);
        }
        m_lineQueue.Clear();
    }

    /// <summary>
    /// 라인을 모두 지운다.
    /// </summary>
    private void ClearLineAll() {
        // Null-checked because kinds 3 and 4 have no list until their first move.
        if (m_lineQueue != null)
        {
            for (int i = m_lineQueue.Count - 1; i >= 0; i--)
            {
                GameObject obj = m_lineQueue[i];
                Destroy(obj);
            }
            m_lineQueue.Clear();
        }

        // The tail marker is destroyed along with the trail; only kinds 1 and 2 create one.
        Destroy(m_tailObj);
    }

    /// <summary>
    /// 점선 위치를 세팅한다.
    /// </summary>
    private void SetTailLocation() {
        // Kinds 3 and 4 get no tail marker; their own movers shorten the trail from the front
        // instead.
        if (m_enermyType != 4 && m_enermyType != 3) { 
            m_tailObj = Instantiate(m_tailPrefabs[m_enermyType-1]);
            // Starts on the head's spot, so TailMove later walks it along m_roadArr behind the
            // head.
            m_tailObj.transform.localPosition = transform.localPosition;
            m_tailObj.transform.SetParent(m_stage.transform,false);
        }
    }

    /// <summary>
    /// 적 타입을 세팅
    /// </summary>
    private void SetEnermyType() {
        // Score bands are tested in order, and the first band whose limit the score does not
        // exceed wins. Random.Range(int, int) excludes its maximum, so Range(0, 100) yields 0 to
        // 99.
        int score = m_appData.GetScore();
        if (score <= AppData.ROOT_SCORE)
        {
            m_enermyType = 1;
            m_enermySpeed = AppData.ENERMY_SPEED_B;
        }
        else if(score <= AppData.ROOT_SCORE_50)
        {
            int rnd = UnityEngine.Random.Range(0, 100);
            // 0 to 70 is 71 of 100 values, so kind 1 comes up about 71% of the time and kind 2
            // about 29%.
            if (rnd <= 70)
            {
                m_enermyType = 1;
                m_enermySpeed = AppData.ENERMY_SPEED_B;
            }
            else {
                m_enermyType = 2;
                m_enermySpeed = AppData.ENERMY_SPEED_L;
            }
        }
        else if (score <= AppData.ROOT_SCORE_70)
        {
            // Kind 1 gets 61%. The other 39% splits 16 in 40 to kind 3 (about 15.6% overall), and
            // the rest goes to kind 2 (about 23.4%).
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd <= 60)
            {
                m_enermyType = 1;
                m_enermySpeed = AppData.ENERMY_SPEED_B;
            }
            else {
                int rnd2 = UnityEngine.Random.Range(0, 40);
                if (rnd2 <= 15)
                {
                    m_enermyType = 3;
                    m_enermySpeed = AppData.ENERMY_SPEED_W;
                }
                else
                {
                    m_enermyType = 2;
                    m_enermySpeed = AppData.ENERMY_SPEED_L;
                }
            }
        }
        else if (score <= AppData.ROOT_SCORE_100)
        {
            // Kind 1 gets 51%. Of the rest, 41 in 50 gives kind 4 (about 40.2% overall), and the
            // remaining 9 in 50 split 16 in 40 to kind 3 (about 3.5%) and to kind 2 (about 5.3%).
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd <= 50)
            {
                m_enermyType = 1;
                m_enermySpeed = AppData.ENERMY_SPEED_B;
            }
            else
            {
                int rnd2 = UnityEngine.Random.Range(0, 50);
                if (rnd2 <= 40)
                {
                    m_enermyType = 4;
                    m_enermySpeed = AppData.ENERMY_SPEED_Z;
                }
                else
                {
                    int rnd3 = UnityEngine.Random.Range(0, 40);
                    if (rnd3 <= 15)
                    {
                        m_enermyType = 3;
                        m_enermySpeed = AppData.ENERMY_SPEED_W;
                    }
                    else
                    {
                        m_enermyType = 2;
                        m_enermySpeed = AppData.ENERMY_SPEED_L;
                    }
                }
            }
        }
        else
        {
            // Kind 1 gets 46%. Of the rest, 11 in 55 gives kind 4 (about 10.8%), then 16 in 40 of
            // the remainder gives kind 3 (about 17.3%), and kind 2 takes about 25.9%.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd <= 45)
            {
                m_enermyType = 1;
                m_enermySpeed = AppData.ENERMY_SPEED_B;
            }
            else
            {
                int rnd2 = UnityEngine.Random.Range(0, 55);
                if (rnd2 <= 10)
                {
                    m_enermyType = 4;
                    m_enermySpeed = AppData.ENERMY_SPEED_Z;
                }
                else
                {
                    int rnd3 = UnityEngine.Random.Range(0, 40);
                    if (rnd3 <= 15)
                    {
                        m_enermyType = 3;
                        m_enermySpeed = AppData.ENERMY_SPEED_W;
                    }
                    else
                    {
                        m_enermyType = 2;
                        m_enermySpeed = AppData.ENERMY_SPEED_L;
                    }
                }
            }
        }

        //이미지 변경 설정
        SpriteRenderer sp = GetComponent<SpriteRenderer>();
        // Sprite and trail colour follow the kind. Resources.Load only finds assets placed under a
        // Resources folder.
        if (m_enermyType == 1)
        {
            sp.sprite = Resources.Load<Sprite>("Images/Game/head_enemy");
            m_tailColor = new Color32(255, 250, 129, 255);
        }
        else if (m_enermyType == 2)
        {
            sp.sprite = Resources.Load<Sprite>("Images/Game/head_enemy_02");
            m_tailColor = new Color32(223, 255, 240, 255);
        }
        else if (m_enermyType == 3)
        {
            sp.sprite = Resources.Load<Sprite>("Images/Game/head_enemy_03");
            m_tailColor = new Color32(235, 193, 255, 255);
        }
        else if (m_enermyType == 4)
        {
            sp.sprite = Resources.Load<Sprite>("Images/Game/head_enemy_04");
            m_tailColor = new Color32(255, 160, 160, 255);
        }
    }

    /// <summary>
    /// 위치를 적용한다. 평면공간에서 타입에 따라...
    /// </summary>
    private void SetLocation() {
        // The start cell is drawn uniformly from the matrix's empty points. Random.Range(0, Count)
        // needs a Count of at least one to give a valid index.
        List<MatrixPoint> matrixET = m_matrix.GetMatrixEmptyPointArr();
        if (matrixET != null)
        {
            int rnd = UnityEngine.Random.Range(0, matrixET.Count);

            MatrixPoint matrixPoint = matrixET[rnd];
            // GetRoad fills m_goArr and sets m_indexX/m_indexY for this cell before any move. The
            // m_roadArr entry it adds is cleared when state 0 begins.
            GetRoad(matrixPoint);

            transform.localPosition = matrixPoint.transform.localPosition;
            // Must follow the line above, because the tail copies the head's now-set position.
            SetTailLocation();

            // The effect is chosen by kind minus one, and its duration is also how long the enemy
            // stays hidden.
            m_effectAppear = m_stage.GetAppearEffect(m_enermyType-1);
            m_effectAppear.Play(transform.localPosition);

            if (m_enermyType == 1 || m_enermyType == 2)
            {
                if (m_lineQueue == null)
                {
                    m_lineQueue = new List<GameObject>();
                }
            }

            // Invoke calls StartGo by name after the effect's duration.
            Invoke("StartGo",m_effectAppear.GetDur());
        }
        else {
            // Without a list the enemy never starts and stays hidden with its collider off.
            Debug.Log("NULL");
        }
    }

    /// <summary>
    /// 충돌 처리 설정
    /// </summary>
    private void SetCollider(bool nbool)
    {
        // Collider, sprite and tail marker are switched together, so a hidden enemy can be neither
        // hit nor seen.
        m_collider2d = GetComponent<CircleCollider2D>();
        m_collider2d.enabled = nbool;

        SpriteRenderer sp = GetComponent<SpriteRenderer>();
        sp.enabled = nbool;

        if (m_tailObj != null) { 
            m_tailObj.SetActive(nbool);
        }
    }
    
    /// <summary>
    /// 시작하기
    /// </summary>
    private void StartGo() {
        // Collisions become possible only from this point on, after the appear effect has
        // finished.
        SetCollider(true);
        SetEnermyState(0);
    }

    /// <summary>
    /// 상태를 세팅한다.
    /// </summary>
    public void SetEnermyState(int state) {
        m_enermyState = state;
        // Movement is a loop: each coroutine started here calls back into this method when its leg
        // ends, choosing the next state.
        switch (state)
        {
            case 0:
                // Drops positions left over from the previous round, including the spawn cell
                // added by SetLocation.
                m_roadArr.Clear();
                if (m_enermyType == 1 || m_enermyType == 2)
                {
                    if (m_lineQueue == null)
                    {
                        m_lineQueue = new List<GameObject>();
                    }
                    // Kinds 1 and 2 hand control to the stage here; this method does not move them
                    // on to state 1 by itself.
                    m_stage.IsEnermyMove();
                }
                else
                {
                    // Kinds 3 and 4 skip the stage and begin moving at once.
                    SetEnermyState(1);
                }

                break;
            case 2:
                StartCoroutine(TailMove());
                break;
            case 1:
                if (m_enermyType == 1 || m_enermyType == 2)
                {
                    StartCoroutine(Move());
                }
                else if (m_enermyType == 3)
                {
                    // A null list means this is the first leg. StartMove_W creates the list and
                    // lets the trail grow, while Move_W keeps its length.
                    if (m_lineQueue != null) { 
                        StartCoroutine(Move_W());
                    }
                    else
                    {
                        StartCoroutine(StartMove_W());
                    }
                }
                else if (m_enermyType == 4)
                {
                    if (m_lineQueue != null)
                    {
                        // Expiry is checked only on entering state 1. For example, with a limit of
                        // 10 and a first move at 3.0 s, the first state 1 entry after 13.0 s
                        // explodes the enemy without awarding any score.
                        float dur = Time.time - m_startTime;
                        if (dur > AppData.ENERMY_Z_DESTROY)
                        {
                            SetExploerEffect();
                        }
                        else
                        { 
                            StartCoroutine(Move_Z());
                        }
                    }
                    else
                    {
                        // First entry: the new list doubles as the started marker, and the expiry
                        // clock starts now.
                        m_lineQueue = new List<GameObject>();
                        m_startTime = Time.time; 
                        StartCoroutine(StartMove_Z());
                    }
                }
                break;
        }
    }

    //뱀 이동
    private IEnumerator Move()
    {
        // Only kind 1 pauses before each leg.
        if (m_enermyType == 1)
        {
            yield return new WaitForSeconds(AppData.WAIT_TIME);
        }

        // With no walkable neighbour, the coroutine waits inside WaitForRoad until one appears.
        if (m_goArr.Count == 0) yield return StartCoroutine(WaitForRoad());
        int rnd = UnityEngine.Random.Range(0, m_goArr.Count);
        MatrixPoint matrixPoint = m_goArr[rnd];

        // m_goArr was built on arrival. If the picked cell has since stopped being shown, the list
        // is rebuilt from the current cell and a new pick is made. That GetRoad call also appends
        // the current position to m_roadArr again.
        if (!matrixPoint.GetIsShow())
        {
            GetRoad(m_pastMatrixPoint);
            if (m_goArr.Count == 0) yield return StartCoroutine(WaitForRoad());
            int rnd2 = UnityEngine.Random.Range(0, m_goArr.Count);
            matrixPoint = m_goArr[rnd2];
        }

        int dir = matrixPoint.GetDir(m_indexX, m_indexY);

        m_preLinePosition = transform.localPosition;

        while (true)
        {
            // MoveTowards returns the target exactly once it is within one step, so the dis == 0
            // test below is eventually met.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, matrixPoint.transform.localPosition, m_enermySpeed * Time.deltaTime);

            float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);
            float disLine = Vector3.Distance(m_preLinePosition, transform.localPosition);

            // A segment is added every scale * TAIL_GAP of travel. For example, with scale 1, a
            // gap of 0.5 and 0.1 moved per frame, one segment is added every fifth frame.
            if (disLine >= this.m_appData.GetScale() * AppData.TAIL_GAP)
            {
                SetMakeLineRender(transform.localPosition);
                m_preLinePosition = transform.localPosition;
            }

            if (dis == 0)
            {
                // A last segment closes the gap to the cell, then GetRoad records the cell and
                // rebuilds the choices for the next leg.
                SetMakeLineRender(transform.localPosition);
                GetRoad(matrixPoint);
                break;
            }

            yield return null;
        }

        // Kind 1 lets the tail follow after every leg. Kind 2 moves again until m_roadArr holds
        // more than one position, which is normally after its second leg, and then the tail
        // follows.
        if (m_enermyType == 1)
        {
            SetEnermyState(2);
        }
        else if(m_enermyType == 2)
        {
            if(m_roadArr.Count > 1)
            { 
                SetEnermyState(2);
            }
            else
            {
                SetEnermyState(1);
            }
        }
    }

    //시작 출발
    private IEnumerator StartMove_W()
    {
        // Creating the list marks the first leg as done, so state 1 will choose Move_W from now
        // on.
        if (m_lineQueue == null) { 
            m_lineQueue = new List<GameObject>();
        }

        if (m_goArr.Count == 0) yield return StartCoroutine(WaitForRoad());
        int rnd = UnityEngine.Random.Range(0, m_goArr.Count);
        MatrixPoint matrixPoint = m_goArr[rnd];

        // dir selects an axis move: 1 lowers x, 3 raises x, 2 lowers y and 4 raises y. Any other
        // value falls back to MoveTowards.
        int dir = matrixPoint.GetDir(m_indexX, m_indexY);

        m_preLinePosition = transform.localPosition;

        float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);

        while (dis > 0)
        {
            if (dir == 2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (m_enermySpeed * Time.deltaTime), 0);
            }
            else if (dir == 4)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (m_enermySpeed * Time.deltaTime), 0);
            }
            else if (dir == 1)
            {
                transform.localPosition = new Vector3(transform.localPosition.x - (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
            }
            else if (dir == 3)
            {
                transform.localPosition = new Vector3(transform.localPosition.x + (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, matrixPoint.transform.localPosition, m_enermySpeed * Time.deltaTime);
            }

            dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);
            float disLine = Vector3.Distance(m_preLinePosition, transform.localPosition);

            // Segments are added but never removed on this first leg, so the trail's segment count
            // is fixed here.
            if (disLine >= this.m_appData.GetScale() * AppData.TAIL_GAP)
            {
                SetMakeLineRender(transform.localPosition);
                m_preLinePosition = transform.localPosition;
            }

            // An axis step can jump past the cell instead of landing on it. Within 0.1, or within
            // one step when a step is longer, it counts as arrived, and the position is snapped
            // to the cell after the loop.
            if (dis <= Mathf.Max(0.1f, m_enermySpeed * Time.deltaTime))
            {
                dis = 0;
            }

            yield return null;
        }


        // Snapping removes any overshoot left by the axis steps.
        transform.localPosition = matrixPoint.transform.localPosition;
        SetMakeLineRender(transform.localPosition);
        GetRoad(matrixPoint);
        // Back to state 1, which now finds the list and runs Move_W.
        SetEnermyState(1);
    }

    //뱀 이동 wan 뱀 이동
    private IEnumerator Move_W()
    {
        // Same leg as StartMove_W, except that every new segment removes the oldest one.
        if (m_goArr.Count == 0) yield return StartCoroutine(WaitForRoad());
        int rnd = UnityEngine.Random.Range(0, m_goArr.Count);
        MatrixPoint matrixPoint = m_goArr[rnd];

        int dir = matrixPoint.GetDir(m_indexX, m_indexY);

        m_preLinePosition = transform.localPosition;

        float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);

        while (dis > 0)
        {
            if (dir == 2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (m_enermySpeed * Time.deltaTime), 0);
            }
            else if (dir == 4)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (m_enermySpeed * Time.deltaTime), 0);
            }
            else if (dir == 1)
            {
                transform.localPosition = new Vector3(transform.localPosition.x - (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
            }
            else if (dir == 3)
            {
                transform.localPosition = new Vector3(transform.localPosition.x + (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, matrixPoint.transform.localPosition, m_enermySpeed * Time.deltaTime);
            }

            dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);
            float disLine = Vector3.Distance(m_preLinePosition, transform.localPosition);

            if (disLine >= this.m_appData.GetScale() * AppData.TAIL_GAP)
            {
                SetMakeLineRender(transform.localPosition);
                m_preLinePosition = transform.localPosition;
                // One segment removed for each one added keeps the trail at the count built on the
                // first leg.
                ClearLine();
            }

            // For example, at speed 3 and 60 frames per second a step is 0.05, so the 0.1 floor
            // applies. At speed 12 a step is 0.2, and that larger value is used instead.
            if(dis <= Mathf.Max(0.1f, m_enermySpeed * Time.deltaTime))
            {
                dis = 0;
            }

            yield return null;
        }


        transform.localPosition = matrixPoint.transform.localPosition;
        SetMakeLineRender(transform.localPosition);
        // The closing segment is paired with a removal too, so the count stays constant.
        ClearLine();
        GetRoad(matrixPoint);
        SetEnermyState(1);
    }

    /// <summary>
    /// 가야할 방향을 꺽는다. 기본적으로 Enemy 는 타입에 상관없이 플레이어를 찾는다.
    /// </summary>
    /// <returns></returns>
    private MatrixPoint GetFindDir()
    {
        // Returns the next cell to head for. It returns null when the enemy already shares the
        // player's cell while its collider is enabled.
        MatrixPoint findMatrix = null;
        Player player = m_stage.GetPlayer();

        int playerIndexX = player.m_indexX;
        int playerIndexY = player.m_indexY;
        Vector3 playerLocation = player.gameObject.transform.localPosition;

        float dis = Vector3.Distance(transform.localPosition, playerLocation);
        // A null result makes the Z movers wait 0.1 s and ask again.
        if (m_indexX == playerIndexX && m_indexY == playerIndexY && this.m_collider2d.enabled == true)
        {
            return null;
        }
        else if (dis < m_appData.GetScale())
        {
            // Within one scale unit of the player, it aims at the player's target cell, or at the
            // player's own cell when that target is the enemy's cell.
            if (player.GetTargetX() == m_indexX && player.GetTargetY() == m_indexY)
            {
                findMatrix = m_matrix.GetMatrixRoadPoint(playerIndexX, playerIndexY);
            }
            else {
                findMatrix = m_matrix.GetMatrixRoadPoint(player.GetTargetX(), player.GetTargetY());
            }
        }
        else
        {
            // Greedy single step: the branches below are tried in order and at most one runs. x is
            // closed first while notFindX is clear. Once x matches, y is stepped, and if that y
            // step is blocked, notFindX is set and no step is taken. The later branches mirror
            // this for y with notFindY.
            int toX = m_indexX;
            int toY = m_indexY;

            // For example, with the enemy at (5,3), the player at (2,3) and a road at (4,3), this
            // branch sets toX to 4 and the target becomes (4,3).
            if (m_indexX > playerIndexX && m_matrix.GetMatrixRoadPoint(toX - 1, toY) != null && notFindX == false)
            {
                toX--;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexX < playerIndexX && m_matrix.GetMatrixRoadPoint(toX + 1, toY) != null && notFindX == false)
            {
                toX++;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexX == playerIndexX && m_indexY > playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY - 1) != null && notFindX == false)
            {
                toY--;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexX == playerIndexX && m_indexY > playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY - 1) == null && notFindX == false)
            {
                // Blocked vertically in the player's column, so the detour from GetRoadToTargetX
                // below is used instead.
                notFindX = true;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexX == playerIndexX && m_indexY < playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY + 1) != null && notFindX == false)
            {
                toY++;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexX == playerIndexX && m_indexY < playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY + 1) == null && notFindX == false)
            {
                notFindX = true;
                if (notFindY == true)
                {
                    notFindY = false;
                }
            }
            else if (m_indexY > playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY - 1) != null && notFindY == false)
            {
                toY--;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }
            else if (m_indexY < playerIndexY && m_matrix.GetMatrixRoadPoint(toX, toY + 1) != null && notFindY == false)
            {
                toY++;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }
            else if (m_indexY == playerIndexY && m_indexX > playerIndexX && m_matrix.GetMatrixRoadPoint(toX - 1, toY) != null && notFindY == false)
            {
                toX--;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }
            else if (m_indexY == playerIndexY && m_indexX > playerIndexX && m_matrix.GetMatrixRoadPoint(toX - 1, toY) == null && notFindY == false)
            {
                // Blocked horizontally in the player's row, so the detour from GetRoadToTargetY
                // below is used instead.
                notFindY = true;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }
            else if (m_indexY == playerIndexY && m_indexX < playerIndexX && m_matrix.GetMatrixRoadPoint(toX + 1, toY) != null && notFindY == false)
            {
                toX++;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }
            else if (m_indexY == playerIndexY && m_indexX < playerIndexX && m_matrix.GetMatrixRoadPoint(toX + 1, toY) == null && notFindY == false)
            {
                notFindY = true;
                if (notFindX == true)
                {
                    notFindX = false;
                }
            }

            // The detour cell may lie several cells away along the row or column, and the movers
            // travel to it in a single leg.
            if (notFindX)
            {
                findMatrix = GetRoadToTargetX(toX, toY, playerIndexX, playerIndexY);
            }
            if (notFindY)
            {
                findMatrix = GetRoadToTargetY(toX, toY, playerIndexX, playerIndexY);
            }

            // If no branch stepped, toX/toY still equal the enemy's own cell, and that cell is
            // looked up.
            if (notFindX == false && notFindY == false)
            {
                findMatrix = m_matrix.GetMatrixRoadPoint(toX, toY);
            }
        }

        return findMatrix;
    }

    /// <summary>
    /// x 값을 가져간다.
    /// </summary>
    /// <returns></returns>
    private MatrixPoint GetRoadToTargetX(int indexX, int indexY, int pIndexX, int pIndexY)
    {
        // Scans row indexY for a road cell whose neighbour toward the player's row is also road,
        // first leftward from indexX to 0. It returns null when no cell qualifies, which includes
        // the case where indexY equals pIndexY, since neither inner branch applies then. For
        // example, with the enemy at (5,3) and the player at (5,7), it checks (5,3) with (5,4),
        // then (4,3) with (4,4), and so on.
        MatrixPoint findMatrix = null;
        bool resetX = true;

        for (int i = indexX; i >= 0; i--)
        {
            MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(i, indexY);
            if (pMatrix != null)
            {
                if (indexY > pIndexY)
                {
                    if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX, pMatrix.m_indexY - 1) != null)
                    {
                        findMatrix = pMatrix;
                        resetX = false;
                        break;
                    }
                }
                else if (indexY < pIndexY)
                {
                    if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX, pMatrix.m_indexY + 1) != null)
                    {
                        findMatrix = pMatrix;
                        resetX = false;
                        break;
                    }
                }
            }
        }

        // Runs only when the leftward scan found nothing, and continues rightward to the last
        // column.
        if (resetX)
        {
            for (int i = indexX; i < m_appData.GetSquareCountX(); i++)
            {
                MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(i, indexY);
                if (pMatrix != null)
                {
                    if (indexY > pIndexY)
                    {
                        if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX, pMatrix.m_indexY - 1) != null)
                        {
                            findMatrix = pMatrix;
                            resetX = false;
                            break;
                        }
                    }
                    else if (indexY < pIndexY)
                    {
                        if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX, pMatrix.m_indexY + 1) != null)
                        {
                            findMatrix = pMatrix;
                            resetX = false;
                            break;
                        }
                    }
                }
            }
        }

        return findMatrix;
    }

    /// <summary>
    /// y 값을 가져간다.
    /// </summary>
    /// <returns></returns>
    private MatrixPoint GetRoadToTargetY(int indexX, int indexY, int pIndexX, int pIndexY)
    {
        // Column version of GetRoadToTargetX. It scans column indexX from indexY toward index 0,
        // then toward the last row, for a road cell whose neighbour toward the player's column is
        // also road. It returns null when no cell qualifies or when indexX equals pIndexX.
        MatrixPoint findMatrix = null;
        bool resetY = true;

        for (int i = indexY; i >= 0; i--)
        {
            MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(indexX, i);
            if (pMatrix != null)
            {
                if (indexX > pIndexX)
                {
                    if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX - 1, pMatrix.m_indexY) != null)
                    {
                        findMatrix = pMatrix;
                        resetY = false;
                        break;
                    }
                }
                else if (indexX < pIndexX)
                {
                    if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX + 1, pMatrix.m_indexY) != null)
                    {
                        findMatrix = pMatrix;
                        resetY = false;
                        break;
                    }
                }
            }
        }

        if (resetY)
        {
            for (int i = indexY; i < m_appData.GetSquareCountY(); i++)
            {
                MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(indexX, i);
                if (pMatrix != null)
                {
                    if (indexX > pIndexX)
                    {
                        if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX - 1, pMatrix.m_indexY) != null)
                        {
                            findMatrix = pMatrix;
                            resetY = false;
                            break;
                        }
                    }
                    else if (indexX < pIndexX)
                    {
                        if (m_matrix.GetMatrixRoadPoint(pMatrix.m_indexX + 1, pMatrix.m_indexY) != null)
                        {
                            findMatrix = pMatrix;
                            resetY = false;
                            break;
                        }
                    }
                }
            }
        }

        return findMatrix;
    }

    /// <summary>
    /// x 값의 좌표를 한 번 체크한다.
    /// </summary>
    /// <returns></returns>
    private int GetFindDirectionX(int indexY)
    {
        // Returns the x of the first road cell in row indexY, scanning from 0, that has enough
        // shown neighbours: at least 3 at either end of the row, all 4 elsewhere. It returns 0
        // both when no cell qualifies and when column 0 qualifies. GetRoadCount overwrites
        // m_indexX/m_indexY with each cell it checks.
        int direct = 0;

        for (int i = 0; i < m_appData.GetSquareCountX(); i++)
        {
            MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(i, indexY);
            if (pMatrix != null)
            {
                int cnt = GetRoadCount(pMatrix);
                if (i == 0 || i == (m_appData.GetSquareCountX()-1))
                {
                    if (cnt >= 3)
                    {
                        direct = i;
                        break;
                    }
                }
                else {
                    if (cnt > 3)
                    {
                        direct = i;
                        break;
                    }
                }
            }
        }

        return direct;
    }

    /// <summary>
    /// y 값의 좌표를 한 번 체크한다.
    /// </summary>
    /// <returns></returns>
    private int GetFindDirectionY(int indexX)
    {
        // Column version of GetFindDirectionX, with the same thresholds, the same 0 result and the
        // same side effect on m_indexX/m_indexY.
        int direct = 0;

        for (int i = 0; i < m_appData.GetSquareCountY(); i++)
        {
            MatrixPoint pMatrix = m_matrix.GetMatrixRoadPoint(indexX, i);
            if (pMatrix != null)
            {
                int cnt = GetRoadCount(pMatrix);
                if (i == 0 || i == (m_appData.GetSquareCountY()-1))
                {
                    if (cnt >= 3)
                    {
                        direct = i;
                        break;
                    }
                }
                else
                {
                    if (cnt > 3)
                    {
                        direct = i;
                        break;
                    }
                }
            }
        }

        return direct;
    }

    /// <summary>
    /// x 가 같으면 yd 를 가져온다 .
    /// </summary>
    /// <param name="playerY"></param>
    /// <returns></returns>
    private MatrixPoint GetDirectionX(int playerY)
    {
        // The test reads only m_indexY and playerY, not the element. The result is therefore
        // m_goArr[0] when m_indexY > playerY and the list is non-empty, and null otherwise.
        MatrixPoint findMatrix = null;
        for (int i = 0; i < m_goArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_goArr[i];
            if (m_indexY > playerY)
            {
                findMatrix = matrixPoint;
                break;
            }
        }

        return findMatrix;
    }

    //시작 출발
    private IEnumerator StartMove_Z()
    {
        // Kind 4's first leg: like StartMove_W, but the target comes from GetFindDir instead of a
        // random neighbour.
        MatrixPoint matrixPoint = GetFindDir();
        if (matrixPoint == null)
        {
            yield return new WaitForSeconds(0.1f);
            // The retry starts Move_Z directly rather than going through state 1, so no expiry
            // check is made on these retries.
            StartCoroutine(Move_Z());
        }
        else
        {
            int dir = matrixPoint.GetDir(m_indexX, m_indexY);

            m_preLinePosition = transform.localPosition;

            float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);

            while (dis > 0)
            {
                if (dir == 2)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (m_enermySpeed * Time.deltaTime), 0);
                }
                else if (dir == 4)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (m_enermySpeed * Time.deltaTime), 0);
                }
                else if (dir == 1)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x - (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
                }
                else if (dir == 3)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x + (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
                }
                else
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, matrixPoint.transform.localPosition, m_enermySpeed * Time.deltaTime);
                }

                dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);
                float disLine = Vector3.Distance(m_preLinePosition, transform.localPosition);

                // Kind 4 lays a segment every scale * 0.02 of travel; with scale 50, for example,
                // that is one per unit.
                if (disLine >= this.m_appData.GetScale() * 0.2f * 0.1f)
                {
                    SetMakeLineRender(transform.localPosition);
                    m_preLinePosition = transform.localPosition;
                }

                if (dis <= Mathf.Max(0.1f, m_enermySpeed * Time.deltaTime))
                {
                    dis = 0;
                }

                yield return null;
            }


            transform.localPosition = matrixPoint.transform.localPosition;
            SetMakeLineRender(transform.localPosition);
            GetRoad(matrixPoint);
            // State 1 now sees the list, checks expiry, and runs Move_Z.
            SetEnermyState(1);
        }
    }

    //뱀 이동
    private IEnumerator Move_Z()
    {
        // Same chase leg as StartMove_Z, except that each new segment removes the oldest, so the
        // trail keeps the length built on the first leg.
        MatrixPoint matrixPoint = GetFindDir();
        if (matrixPoint == null)
        {
            yield return new WaitForSeconds(0.1f);
            // Retries itself every 0.1 s for as long as GetFindDir returns null.
            StartCoroutine(Move_Z());
        }
        else
        {
            int dir = matrixPoint.GetDir(m_indexX, m_indexY);

            m_preLinePosition = transform.localPosition;

            float dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);

            while (dis > 0)
            {
                if (dir == 2)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - (m_enermySpeed * Time.deltaTime), 0);
                }
                else if (dir == 4)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (m_enermySpeed * Time.deltaTime), 0);
                }
                else if (dir == 1)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x - (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
                }
                else if (dir == 3)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x + (m_enermySpeed * Time.deltaTime), transform.localPosition.y, 0);
                }
                else
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, matrixPoint.transform.localPosition, m_enermySpeed * Time.deltaTime);
                }

                dis = Vector3.Distance(transform.localPosition, matrixPoint.transform.localPosition);
                float disLine = Vector3.Distance(m_preLinePosition, transform.localPosition);

                if (disLine >= this.m_appData.GetScale() * 0.2f * 0.1f)
                {
                    SetMakeLineRender(transform.localPosition);
                    m_preLinePosition = transform.localPosition;
                    ClearLine();
                }

                if (dis <= Mathf.Max(0.1f, m_enermySpeed * Time.deltaTime))
                {
                    dis = 0;
                }

                yield return null;
            }


            transform.localPosition = matrixPoint.transform.localPosition;
            SetMakeLineRender(transform.localPosition);
            ClearLine();
            GetRoad(matrixPoint);
            SetEnermyState(1);
        }
    }

    /// <summary>
    /// 점선 이동한다.
    /// </summary>
    private IEnumerator TailMove() {

        // Needs m_tailObj and a non-empty m_roadArr, so it is reached only for kinds 1 and 2 after
        // a Move leg.
        m_preLinePosition = m_tailObj.transform.localPosition;

        // One leg: the tail walks to the oldest recorded cell position.
        Vector3 toRoadPosition = m_roadArr[0];
        while (true) {
            m_tailObj.transform.localPosition = Vector3.MoveTowards(m_tailObj.transform.localPosition, toRoadPosition, m_enermySpeed * Time.deltaTime);
            float dis = Vector3.Distance(m_tailObj.transform.localPosition, toRoadPosition);
            float disLine = Vector3.Distance(m_preLinePosition, m_tailObj.transform.localPosition);

            // Every scale * TAIL_GAP the tail travels erases the oldest segment. Move laid
            // segments at the same spacing and speed, so the tail erases the trail at the pace it
            // was drawn.
            if (disLine >= this.m_appData.GetScale() * AppData.TAIL_GAP)
            {
                m_preLinePosition = m_tailObj.transform.localPosition;
                ClearLine();
            }

            if (dis == 0)
            {
                // Remove deletes the first equal position, which is the entry just reached.
                m_roadArr.Remove(toRoadPosition);
                break;
            }

            yield return null;
        }

        // Kind 1 clears what is left of the trail and starts a new round. Kind 2 keeps following
        // recorded positions until none remain, then clears and restarts.
        if (m_enermyType == 1)
        {
            ClearLineNormal();
            SetEnermyState(0);
        }
        else if (m_enermyType == 2)
        {
            if(m_roadArr.Count > 0)
            { 
                SetEnermyState(2);
            }
            else
            {
                ClearLineNormal();
                SetEnermyState(0);
            }
        }
    }

    /// <summary>
    /// With no shown neighbour left the enemy stays on its cell and looks again every 0.1 s.
    /// </summary>
    private IEnumerator WaitForRoad()
    {
        while (m_goArr.Count == 0)
        {
            yield return new WaitForSeconds(0.1f);
            // GetRoad on the current cell refills m_goArr, and on every retry it also appends that
            // cell's position to m_roadArr.
            GetRoad(m_pastMatrixPoint);
        }
    }

    private void InitDir()
    {
        // Resets the flags and the neighbour list before GetRoad tests each direction.
        m_isGoRight = true;
        m_isGoUp = true;
        m_isGoDown = true;
        m_isGoLeft = true;
        m_goArr.Clear();
    }

    /// <summary>
    /// 주변의 맥스 칸 수를 가져온다.
    /// </summary>
    /// <param name="matrixPoint"></param>
    /// <returns></returns>
    private int GetRoadCount(MatrixPoint matrixPoint)
    {
        // Counts the shown road neighbours (0 to 4) of the given cell. As a side effect it writes
        // that cell's indices into m_indexX/m_indexY, changing the enemy's recorded cell.
        int result = 0;

        m_indexX = matrixPoint.m_indexX;
        m_indexY = matrixPoint.m_indexY;

        MatrixPoint down = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY + 1);
        if (down == null || down.GetIsShow() == false)
        {
        }
        else {
            result++;
        }

        MatrixPoint right = m_matrix.GetMatrixRoadPoint(m_indexX + 1, m_indexY);
        if (right == null || right.GetIsShow() == false)
        {
        }
        else {
            result++;
        }

        MatrixPoint up = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY - 1);
        if (up == null || up.GetIsShow() == false)
        {
        }
        else {
            result++;
        }

        MatrixPoint left = m_matrix.GetMatrixRoadPoint(m_indexX - 1, m_indexY);
        if (left == null || left.GetIsShow() == false)
        {
        }
        else {
            result++;
        }

        return result;
    }

    /// <summary>
    /// RandomMove
    /// </summary>
    private void GetRoad(MatrixPoint matrixPoint)
    {
        // Must run on every arrival, because the movers and WaitForRoad rely on it to keep the
        // current cell, the tail path and the choices in step.
        m_pastMatrixPoint = matrixPoint;
        m_roadArr.Add(matrixPoint.transform.localPosition);

        InitDir();

        m_preIndexX = m_indexX;
        m_preIndexY = m_indexY;

        m_indexX = matrixPoint.m_indexX;
        m_indexY = matrixPoint.m_indexY;

        // Neighbours are tested in the order down (y+1), right (x+1), up (y-1), left (x-1), and a
        // missing or hidden cell blocks that way. The movers' random picks are uniform over
        // whatever was added.
        MatrixPoint down = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY + 1);
        if (down == null || down.GetIsShow() == false)
        {
            //아래로 가지 못한다.
            m_isGoDown = false;
        }
        else {
            m_goArr.Add(down);
        }

        MatrixPoint right = m_matrix.GetMatrixRoadPoint(m_indexX + 1, m_indexY);
        if (right == null || right.GetIsShow() == false)
        {
            //우측으로 가지 못한다.
            m_isGoRight = false;
        }
        else {
            m_goArr.Add(right);
        }

        MatrixPoint up = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY - 1);
        if (up == null || up.GetIsShow() == false)
        {
            //위로 가지 못한다.
            m_isGoUp = false;
        }
        else {
            m_goArr.Add(up);
        }

        MatrixPoint left = m_matrix.GetMatrixRoadPoint(m_indexX - 1, m_indexY);
        if (left == null || left.GetIsShow() == false)
        {
            //좌측으로 가지 못한다.
            m_isGoLeft = false;
        }
        else {
            m_goArr.Add(left);
        }
    }

    /// <summary>
    /// 충돌처리 태그들
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Each weapon tag awards the apply value of its own item entry (BULLET reads item 4, for
        // example) before exploding. Touching the player explodes with no score, and tags not
        // listed are ignored.
        if (other.gameObject.tag.Equals("BULLET"))
        {
            int point = m_appData.GetItemType(4).m_apply;
            m_stage.SetScore(point);
            SetExploerEffect();
        }
        else if (other.gameObject.tag.Equals("SAW"))
        {
            int point = m_appData.GetItemType(5).m_apply;
            m_stage.SetScore(point);
            SetExploerEffect();
        }
        else if (other.gameObject.tag.Equals("MINE"))
        {
            int point = m_appData.GetItemType(7).m_apply;
            m_stage.SetScore(point);
            // Only the mine plays an extra sound here.
            Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_mineExplosion");
            SetExploerEffect();
        }
		else if (other.gameObject.tag.Equals("LASER_P"))
		{
			int point = m_appData.GetItemType(1).m_apply;

			m_stage.SetScore(point);
			SetExploerEffect();
		}
		else if (other.gameObject.tag.Equals("LASER_L"))
		{
			int point = m_appData.GetItemType(2).m_apply;

			m_stage.SetScore(point);
			SetExploerEffect();
		}
		else if (other.gameObject.tag.Equals("BOMB_EXPLOER"))
		{
			int point = m_appData.GetItemType(6).m_apply;
			m_stage.SetScore(point);
			SetExploerEffect();	
		}
		else if (other.gameObject.tag.Equals("PLAYER"))
		{
			SetExploerEffect();
		}
    }

    /// <summary>
    /// 폭발 이벤트
    /// </summary>
    public void SetExploerEffect()
    {
        ParticleEffect effect = m_stage.GetDeathEffect();
        // The enemy is still removed when no death effect is available.
        if(effect != null) { 
            effect.Play(transform.localPosition);
        }

        Delete();
    }

    /// <summary>
    /// 객체를 삭제한다.
    /// </summary>
    public void Delete()
    {
        StopCoroutine(Move());
        StopCoroutine(TailMove());
        StopCoroutine(StartMove_Z());
        StopCoroutine(Move_Z());
        StopCoroutine(StartMove_W());
        StopCoroutine(Move_W());

        // The trail and tail marker are separate objects under the line board and the stage, so
        // they are destroyed explicitly.
        ClearLineAll();

        // Destroy takes effect at the end of the frame, so gameObject and its Enermy component are
        // still reachable for the removal below.
        UnityEngine.Object.Destroy(gameObject);

        m_stage.m_enermyArr.Remove(gameObject.GetComponent<Enermy>());
    }
}
