/*
 * Represents one node of a grid of road points: it places itself from its grid indices, shows or
 * hides its four side line sprites, and tracks whether it is shown. SetDataMatrixPoint configures
 * a point before Start lays it out. Later, SetIsShow(true) reconnects lines toward shown
 * neighbours found through the Matrix, while SetIsShow(false) runs a flashing coroutine that ends
 * with the point hidden. On disappearing it strips the facing lines from found neighbours, lets
 * each of them hide itself if it has at most one shown neighbour left, and acts on the player,
 * enemies, destination, mines and coins near its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatrixPoint : MonoBehaviour
{
    /// <summary>
    /// Grid column and row; rows grow downward on screen because Start negates the Y offset.
    /// </summary>
    public int m_indexX;
    public int m_indexY;
    /// <summary>
    /// Whether the point counts as part of the road; neighbours read it through GetIsShow when
    /// deciding their own lines and whether to hide.
    /// </summary>
    private bool m_show;
    /// <summary>
    /// The four side line objects; each is expected to carry a SpriteRenderer, which BoardSetColor
    /// and the disappear effect recolor.
    /// </summary>
    public GameObject m_rightLine;
    public GameObject m_downLine;
    public GameObject m_leftLine;
    public GameObject m_topLine;
    public GameObject m_board;

    private Matrix m_matrix;
    private AppData m_appData;
    /// <summary>
    /// Only stored and returned through SetIsInobject and GetIsInObject; nothing in this class
    /// reads it.
    /// </summary>
    private bool m_isInObject;

    public Animator m_animator;

    /// <summary>
    /// Electric lines spawned by the disappear coroutine, one per found neighbour: elT goes to the
    /// point below, elL to the right, elD to the point above and elR to the left, so each letter
    /// names the neighbour's facing line rather than the direction.
    /// </summary>
    private ElectricLine elT;
    private ElectricLine elD;
    private ElectricLine elR;
    private ElectricLine elL;

    public GameObject m_elPrefab;

    void Awake()
    {
        // Fetched in Awake so Start, which runs later, can already read the grid scale and counts.
        m_appData = Singleton<AppData>.Instance;
    }

    // Use this for initialization
    void Start()
    {
        // Cells are GetScale apart and offset by the start point, with Y negated; e.g. scale 0.5,
        // start (-2, -3) and indices (4, 2) give x = 2 - 2 = 0 and y = -(-3 + 1) = 2.
        transform.localPosition = new Vector3((m_indexX * m_appData.GetScale()) + m_appData.GetStartPointX(), -(m_appData.GetStartPointY() + (m_indexY * m_appData.GetScale())), 0f);
        // Both calls read the indices and m_show, so SetDataMatrixPoint must have run before
        // Start.
        FirstMakeLine();
        FirstMakePoint();
    }

    /// <summary>
    /// Call right after instantiation and before Start, because Start positions the point and
    /// decides its visibility from these values.
    /// </summary>
    public void SetDataMatrixPoint(int x, int y, bool show, Matrix matrix)
    {
        m_indexX = x;
        m_indexY = y;
        m_show = show;
        m_matrix = matrix;
    }


    private void FirstMakeLine()
    {
        // Edge points drop the line that would point off the grid; the right edge uses the fixed
        // SQUARE_MIN_COUNT while the bottom edge uses the stage's Y count.
        if (m_indexX == 0)
        {
            m_leftLine.SetActive(false);
        }
        else if (m_indexX == AppData.SQUARE_MIN_COUNT - 1)
        {
            m_rightLine.SetActive(false);
        }
        if (m_indexY == 0)
        {
            m_topLine.SetActive(false);
        }
        else if (m_indexY == m_appData.GetSquareCountY() - 1)
        {
            m_downLine.SetActive(false);
        }
    }

    private void FirstMakePoint()
    {
        // Hiding deactivates the whole GameObject, not just its sprite.
        if (!m_show)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides one side line by code: 1 left, 2 top, 3 right, 4 down; any other value changes
    /// nothing.
    /// </summary>
    public void CheckMakeLine(int dir)
    {
        if (dir == 1)
        {
            m_leftLine.SetActive(false);
        }
        else if (dir == 2)
        {
            m_topLine.SetActive(false);
        }
        else if (dir == 3)
        {
            m_rightLine.SetActive(false);
        }
        else if (dir == 4)
        {
            m_downLine.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same codes as CheckMakeLine but shows the line, and marks the point shown whatever
    /// the code, even one that matches no side.
    /// </summary>
    public void CheckMakeLineShow(int dir)
    {

        if (dir == 1)
        {
            m_leftLine.SetActive(true);
        }
        else if (dir == 2)
        {
            m_topLine.SetActive(true);
        }
        else if (dir == 3)
        {
            m_rightLine.SetActive(true);
        }
        else if (dir == 4)
        {
            m_downLine.SetActive(true);
        }
        m_show = true;
    }


    public bool GetIsShow()
    {
        return m_show;
    }

    /// <summary>
    /// Showing takes effect at once. Hiding only starts the flashing coroutine, so GetIsShow keeps
    /// returning true for about 3.2 seconds until the coroutine clears it.
    /// </summary>
    public void SetIsShow(bool nbool)
    {
        if (!nbool)
        {
            StartCoroutine(LineDisappearEffect());
        }
        else
        {
            Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_map2");
            m_show = nbool;
            FirstMakePoint();
            // SetLine first switches all four lines on, so FirstMakeLine must come after it to
            // switch the off-grid edge lines back off.
            SetLine(nbool);
            FirstMakeLine();
            // The Matrix is told only after the local flag, object and lines are updated.
            m_matrix.SetShow(m_indexX, m_indexY);
        }
    }

    /// <summary>
    /// A side stays on only when GetMatrixRoadPoint returns a shown neighbour there. Only this
    /// point's own lines change; the neighbours' lines toward it are not touched here.
    /// </summary>
    private void SetLine(bool nbool)
    {
        m_topLine.SetActive(true);
        m_leftLine.SetActive(true);
        m_downLine.SetActive(true);
        m_rightLine.SetActive(true);
        MatrixPoint mpDown = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY + 1);
        if (mpDown == null || !mpDown.GetIsShow())
        {
            m_downLine.SetActive(false);
        }
        MatrixPoint mpRight = m_matrix.GetMatrixRoadPoint(m_indexX + 1, m_indexY);
        if (mpRight == null || !mpRight.GetIsShow())
        {
            m_rightLine.SetActive(false);
        }
        MatrixPoint mpTop = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY - 1);
        if (mpTop == null || !mpTop.GetIsShow())
        {
            m_topLine.SetActive(false);
        }
        MatrixPoint mpLeft = m_matrix.GetMatrixRoadPoint(m_indexX - 1, m_indexY);
        if (mpLeft == null || !mpLeft.GetIsShow())
        {
            m_leftLine.SetActive(false);
        }
    }

    /// <summary>
    /// Flashes for 16 steps of 0.2 s, about 3.2 s, then hides the point, removes the facing
    /// neighbour lines and applies the area effects. The point stays shown throughout the flashing.
    /// </summary>
    IEnumerator LineDisappearEffect()
    {
        Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_mapwarning"); 
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = new Color32(255, 255, 255, 0);
        BoardSetColor(new Color32(255, 255, 255, 0));
        int count = 0;

        SpriteRenderer rightLine = null;
        SpriteRenderer downLine = null;
        SpriteRenderer leftLine = null;
        SpriteRenderer topLine = null;

        // GetMatrixPoint returns a neighbour whether or not it is shown, so hidden neighbours also
        // flash and get an electric line.
        MatrixPoint mpDown = GetMatrixPoint(m_indexX, m_indexY + 1);
        if (mpDown != null)
        {
            // The top line of the neighbour below is the segment facing this point, so it flashes
            // along with this point.
            topLine = mpDown.m_topLine.GetComponent<SpriteRenderer>();
            topLine.color = new Color32(255, 255, 255, 0);

            Vector3 pos = mpDown.transform.localPosition;
            GameObject obj = Instantiate(m_elPrefab);
            elT = obj.GetComponent<ElectricLine>();
            elT.SetData(transform.localPosition, pos);
            // Passing false to SetParent keeps the object's local transform values rather than its
            // world position.
            elT.transform.SetParent(m_matrix.m_stage.m_elctricLineBoard.transform, false);
        }

        MatrixPoint mpRight = GetMatrixPoint(m_indexX + 1, m_indexY);
        if (mpRight != null)
        {
            leftLine = mpRight.m_leftLine.GetComponent<SpriteRenderer>();
            leftLine.color = new Color32(255, 255, 255, 0);

            Vector3 pos = mpRight.transform.localPosition;
            GameObject obj = Instantiate(m_elPrefab);
            elL = obj.GetComponent<ElectricLine>();
            elL.SetData(transform.localPosition, pos);
            elL.transform.SetParent(m_matrix.m_stage.m_elctricLineBoard.transform, false);
        }

        MatrixPoint mpTop = GetMatrixPoint(m_indexX, m_indexY - 1);
        if (mpTop != null)
        {
            downLine = mpTop.m_downLine.GetComponent<SpriteRenderer>();
            downLine.color = new Color32(255, 255, 255, 0);

            Vector3 pos = mpTop.transform.localPosition;
            GameObject obj = Instantiate(m_elPrefab);
            elD = obj.GetComponent<ElectricLine>();
            elD.SetData(transform.localPosition, pos);
            elD.transform.SetParent(m_matrix.m_stage.m_elctricLineBoard.transform, false);
        }

        MatrixPoint mpLeft = GetMatrixPoint(m_indexX - 1, m_indexY);
        if (mpLeft != null)
        {
            rightLine = mpLeft.m_rightLine.GetComponent<SpriteRenderer>();
            rightLine.color = new Color32(255, 255, 255, 0);

            Vector3 pos = mpLeft.transform.localPosition;
            GameObject obj = Instantiate(m_elPrefab);
            elR = obj.GetComponent<ElectricLine>();
            elR.SetData(transform.localPosition, pos);
            elR.transform.SetParent(m_matrix.m_stage.m_elctricLineBoard.transform, false);
        }

        

        // count runs from 0 to 15: even counts turn red and odd counts white, so the first step is
        // red and the last white, each held 0.2 s.
        while (count <= 15)
        {
            if (count % 2 == 0)
            {
                sr.color = new Color32(255, 0, 0, 255);
                BoardSetColor(new Color32(255, 0, 0, 255));

                if (topLine != null)
                {
                    topLine.color = new Color32(255, 0, 0, 255);
                }
                if (leftLine != null)
                {
                    leftLine.color = new Color32(255, 0, 0, 255);
                }
                if (downLine != null)
                {
                    downLine.color = new Color32(255, 0, 0, 255);
                }
                if (rightLine != null)
                {
                    rightLine.color = new Color32(255, 0, 0, 255);
                }


            }
            else
            {
                sr.color = new Color32(255, 255, 255, 255);
                BoardSetColor(new Color32(255, 255, 255, 255));

                if (topLine != null)
                {
                    topLine.color = new Color32(255, 255, 255, 255);
                }
                if (leftLine != null)
                {
                    leftLine.color = new Color32(255, 255, 255, 255);
                }
                if (downLine != null)
                {
                    downLine.color = new Color32(255, 255, 255, 255);
                }
                if (rightLine != null)
                {
                    rightLine.color = new Color32(255, 255, 255, 255);
                }


            }



            count++;
            yield return new WaitForSeconds(0.2f);
        }

        // Restores white so the point's own lines do not stay red after the last step.
        sr.color = new Color32(255, 255, 255, 255);
        BoardSetColor(new Color32(255, 255, 255, 255));

        // m_show is cleared first, so the neighbours' checks below count this point as gone.
        m_show = false;

        // Each facing neighbour line is switched off, and that neighbour rechecks its remaining
        // connections. A non-null renderer means the matching neighbour and electric line were set
        // in the same branch above.
        if (topLine != null)
        {
            topLine.gameObject.SetActive(false);
            mpDown.SelfCheckLine();
            elT.Delete();
        }
        if (leftLine != null)
        {
            leftLine.gameObject.SetActive(false);
            mpRight.SelfCheckLine();
            elL.Delete();
        }
        if (downLine != null)
        {
            downLine.gameObject.SetActive(false);
            mpTop.SelfCheckLine();
            elD.Delete();
        }
        if (rightLine != null)
        {
            rightLine.gameObject.SetActive(false);
            mpLeft.SelfCheckLine();
            elR.Delete();
        }

        // The player and nearby objects are checked from this point's position before the point
        // itself is deactivated.
        CheckDisappearArea();
        FirstMakePoint();
        Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_map");
    }

    /// <summary>
    /// Colors only this point's four line sprites; m_board is not touched.
    /// </summary>
    private void BoardSetColor(Color32 color)
    {
        SpriteRenderer sr1 = m_rightLine.GetComponent<SpriteRenderer>();
        sr1.color = color;
        SpriteRenderer sr2 = m_downLine.GetComponent<SpriteRenderer>();
        sr2.color = color;
        SpriteRenderer sr3 = m_leftLine.GetComponent<SpriteRenderer>();
        sr3.color = color;
        SpriteRenderer sr4 = m_topLine.GetComponent<SpriteRenderer>();
        sr4.color = color;
    }

    /// <summary>
    /// The player dies when closer than GetScale - 0.1, e.g. 0.9 with scale 1, so a player on this
    /// point is caught but one a full cell away is not. When the player dies, enemies, destination,
    /// mines and coins are not checked.
    /// </summary>
    private void CheckDisappearArea()
    {
        Player player = m_matrix.m_stage.GetPlayer();
        Vector3 playerPos = player.gameObject.transform.localPosition;

        float dis = Vector3.Distance(transform.localPosition, playerPos);
        if (dis < (m_appData.GetScale() - 0.1f))
        {
            Death();
        }
        else
        {
            CheckDisappearAreaEnermy();
        }
    }

    private void Death()
    {
        Player player = m_matrix.m_stage.GetPlayer();

        player.DeathProcess();

    }

    /// <summary>
    /// The distance test is strictly below one GetScale, so objects exactly one cell away are
    /// spared, while those on this point or closer are hit.
    /// </summary>
    private void CheckDisappearAreaEnermy()
    {
        for (int i = 0; i < m_matrix.m_stage.m_enermyArr.Count; i++)
        {
            Enermy eni = m_matrix.m_stage.m_enermyArr[i];
            if (Vector3.Distance(transform.localPosition, eni.gameObject.transform.localPosition) < m_appData.GetScale())
            {
                eni.SetExploerEffect();
            }
        }

        // The destination is deleted and the stage makes a new one, so a disappearing point does
        // not leave it stranded.
        Destination des = m_matrix.m_stage.GetDestination(); 
        float dis = Vector3.Distance(transform.localPosition, des.transform.localPosition);
        if (dis < m_appData.GetScale())
        {
            des.Delete();
            m_matrix.m_stage.MakeDestination();
        }

        for (int i = 0; i < m_matrix.m_stage.m_itemGroundArr.Count; i++)
        {
            Mine grd = m_matrix.m_stage.m_itemGroundArr[i];
            if (Vector3.Distance(transform.localPosition, grd.gameObject.transform.localPosition) < m_appData.GetScale())
            {
                grd.m_mineEffect.SetActive(true);
            }
        }

        for (int i = 0; i < m_matrix.m_stage.m_coinArr.Count; i++)
        {
            Coin coin = m_matrix.m_stage.m_coinArr[i];
            if (Vector3.Distance(transform.localPosition, coin.gameObject.transform.localPosition) < m_appData.GetScale())
            {
                coin.Delete();
            }
        }
    }

    /// <summary>
    /// Linear scan over every matrix point, shown or not; it returns the first match for these
    /// indices, or null when none has them.
    /// </summary>
    private MatrixPoint GetMatrixPoint(int x, int y)
    {
        MatrixPoint point = null;
        for (int i = 0; i < m_matrix.m_matrixArr.Count; i++)
        {
            MatrixPoint tmp = m_matrix.m_matrixArr[i];
            if (tmp.m_indexX == x && tmp.m_indexY == y)
            {
                point = tmp;
                break;
            }
        }
        return point;
    }

    /// <summary>
    /// Returns the shown flag of the point at column h and row w, or false when no point has those
    /// indices.
    /// </summary>
    private bool IsMakeLineX(int h, int w)
    {
        bool isRightBool = false;
        for (int i = 0; i < m_matrix.m_matrixArr.Count; i++)
        {
            MatrixPoint t = m_matrix.m_matrixArr[i];
            if (t.m_indexX == h && t.m_indexY == w)
            {
                isRightBool = t.GetIsShow();
                break;
            }
        }
        return isRightBool;
    }

    /// <summary>
    /// Returns the world position, while layout and distance checks in this class use
    /// localPosition.
    /// </summary>
    public Vector3 GetMatrixPosition()
    {
        return transform.position;
    }

    public void SetIsInobject(bool nbool)
    {
        m_isInObject = nbool;
    }

    public bool GetIsInObject()
    {
        return m_isInObject;
    }

    /// <summary>
    /// Returns the direction code of this point as seen from (x, y) (2 below, 1 left, 4 above, 3
    /// right; rows grow downward), or -1 when not adjacent.
    /// </summary>
    public int GetDir(int x, int y)
    {
        int dir = -1;
        if ((m_indexX == x) && (m_indexY == y + 1))
        {
            dir = 2;
        }
        else if ((m_indexX + 1 == x) && (m_indexY == y))
        {
            dir = 1;
        }
        else if ((m_indexX == x) && (m_indexY == y - 1))
        {
            dir = 4;
        }
        else if ((m_indexX - 1 == x) && (m_indexY == y))
        {
            dir = 3;
        }

        return dir;
    }

    /// <summary>
    /// Counts sides whose neighbour is missing or hidden. With three or four such sides, so at most
    /// one shown neighbour, the point hides itself; e.g. a point whose only shown neighbour is to
    /// the right counts 3 and disappears. It hides without the flashing effect or area checks, and
    /// the check does not spread to further neighbours.
    /// </summary>
    public void SelfCheckLine()
    {
        int lineCount = 0;
        MatrixPoint mpDown = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY + 1);
        if (mpDown == null || !mpDown.GetIsShow())
        {
            lineCount++;
        }
        else
        {

        }
        MatrixPoint mpRight = m_matrix.GetMatrixRoadPoint(m_indexX + 1, m_indexY);
        if (mpRight == null || !mpRight.GetIsShow())
        {
            lineCount++;
        }
        else
        {

        }
        MatrixPoint mpTop = m_matrix.GetMatrixRoadPoint(m_indexX, m_indexY - 1);
        if (mpTop == null || !mpTop.GetIsShow())
        {
            lineCount++;
        }
        else
        {

        }
        MatrixPoint mpLeft = m_matrix.GetMatrixRoadPoint(m_indexX - 1, m_indexY);
        if (mpLeft == null || !mpLeft.GetIsShow())
        {
            lineCount++;
        }
        else
        {

        }

        if (lineCount >= 3)
        {
            m_show = false;
            FirstMakePoint();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the current frame.
    /// </summary>
    public void Delete()
    {
        Destroy(gameObject);
    }
}
