/*
 * Builds and queries the grid of MatrixPoint objects. MakeMatrix creates one point per cell for
 * AppData's X and Y counts, all shown, and then SetNoShowRefresh makes the neighbours of each
 * hidden point draw an edge toward it. The queries scan m_matrixArr from start to end, matching on
 * index pairs and the shown state. They cover shown neighbours, the neighbour nearest to a
 * position, hidden rows and columns, the centre, free cells and counts. MatrixReset deletes every
 * point and builds the grid again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Matrix : MonoBehaviour
{

    AppData m_appData;

    
    public GameObject m_matrixPointPrefab;
    
    /// <summary>
    /// Filled x-major: a 3 by 2 grid gives (0,0),(0,1),(1,0),(1,1),(2,0),(2,1). Lookups match the
    /// stored indices, not the list position.
    /// </summary>
    public List<MatrixPoint> m_matrixArr = new List<MatrixPoint>();

    public GameObject m_elPrefab;

    public Stage m_stage;

    int count;

    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
    }

    void Start()
    {
       MakeMatrix();
    }

    void MakeMatrix()
    {
        for (int i = 0; i < m_appData.GetSquareCountX(); i++)
        {
            for (int j = 0; j < m_appData.GetSquareCountY(); j++)
            {
                GameObject matrixPointObj = Instantiate(m_matrixPointPrefab);
                MatrixPoint matrixPointScript = matrixPointObj.GetComponent<MatrixPoint>();
                // IsShow always returns true, so every new point starts shown. This same Matrix is
                // passed in as the owner.
                matrixPointScript.SetDataMatrixPoint(i, j, IsShow(), this.GetComponent<Matrix>());
                matrixPointObj.transform.SetParent(this.transform, false);
                m_matrixArr.Add(matrixPointScript);
            }
        }

        // Runs only after all points exist, so the neighbour lookups can find them.
        SetNoShowRefresh();
    }

    /// <summary>
    /// 미노출 라인 재설정
    /// </summary>
    public void  SetNoShowRefresh()
    {
        // Each hidden point has all of its existing neighbours react, whether or not those
        // neighbours are shown.
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];

            if (!matrixPoint.GetIsShow())
            {
                SetNoShow(matrixPoint.m_indexX, matrixPoint.m_indexY);
            }
        }
    }
    /// <summary>
    /// Each neighbour gets its own code: the one above 2, right 1, below 4, left 3. Coordinates off
    /// the grid match nothing and are skipped.
    /// </summary>
    public void  SetNoShow(int x,int y)
    {
        GetMatrixPoint(x,y+1,2);
        GetMatrixPoint(x + 1, y , 1);
        GetMatrixPoint(x, y -1, 4);
        GetMatrixPoint(x - 1, y , 3);
    }

    /// <summary>
    /// Stops at the first point with a matching index pair, so coordinates such as -1 match
    /// nothing.
    /// </summary>
    void GetMatrixPoint(int x,int y,int dir)
    {
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            if (matrixPoint.m_indexX == x&& matrixPoint.m_indexY == y)
            {
                matrixPoint.CheckMakeLine(dir);
                break;
            }

        }
    }


    /// <summary>
    /// Uses the same direction codes as SetNoShow, but calls CheckMakeLineShow.
    /// </summary>
    public void  SetShow(int x, int y)
    {
        GetMatrixShowPoint(x, y + 1, 2);
        GetMatrixShowPoint(x + 1, y, 1);
        GetMatrixShowPoint(x, y - 1, 4);
        GetMatrixShowPoint(x - 1, y, 3);
    }

    void GetMatrixShowPoint(int x, int y, int dir)
    {
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            // Unlike GetMatrixPoint, only shown neighbours react here.
            if (matrixPoint.GetIsShow() && matrixPoint.m_indexX == x && matrixPoint.m_indexY == y)
            {
                matrixPoint.CheckMakeLineShow(dir);
                break;
            }
        }
    }

    // 장애물 갔다가 되돌아 올때 쓰자
    public MatrixPoint GetMatrixTargetPoint(Vector3 pPosition,int x,int y)
    {
        MatrixPoint matrixPointRet = null;

        // A road point missing because it is off the grid or hidden returns null and counts as
        // infinitely far.
        MatrixPoint top = GetMatrixRoadPoint(x, y+1);
        MatrixPoint right = GetMatrixRoadPoint(x + 1, y);
        MatrixPoint down = GetMatrixRoadPoint(x, y-1);
        MatrixPoint left = GetMatrixRoadPoint(x - 1, y);

        float retF = 0;
        // Only a strictly smaller distance replaces the choice, so ties keep the earlier side in
        // the order top, right, down, left. pPosition is compared with the points' local
        // positions.
        float topF = top == null ? float.MaxValue : Vector3.Distance(pPosition, top.transform.localPosition);
        retF = topF;
        matrixPointRet = top;

        float rightF = right == null ? float.MaxValue : Vector3.Distance(pPosition, right.transform.localPosition);
        float downF = down == null ? float.MaxValue : Vector3.Distance(pPosition, down.transform.localPosition);
        float leftF = left == null ? float.MaxValue : Vector3.Distance(pPosition, left.transform.localPosition);

        // Each side is compared with the nearest so far; null when no side is there.
        if (retF > rightF)
        {
            retF = rightF;
            matrixPointRet = right;
        }
        if (retF > downF)
        {
            retF = downF;
            matrixPointRet = down;
        }
        if (retF > leftF)
        {
            retF = leftF;
            matrixPointRet = left;
        }

        return matrixPointRet;
    }

    /// <summary>
    /// Returns null for coordinates off the grid or for a point that is hidden.
    /// </summary>
    public MatrixPoint GetMatrixRoadPoint(int x, int y)
    {
        MatrixPoint matrixPointRet = null;
        
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            if (matrixPoint.m_indexX == x && matrixPoint.m_indexY == y && matrixPoint.GetIsShow())
            {
                matrixPointRet = matrixPoint;
                break;
            }
        }

        return matrixPointRet;
    }

    /// <summary>
    /// True when no hidden point is in column x, which includes any x outside the grid.
    /// </summary>
    public bool IsRightRoadX(int x)
    {
        bool ret = true;

        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];

            
            if (!matrixPoint.GetIsShow()&&matrixPoint.m_indexX == x )
            {
                ret = false;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// True when no hidden point is in row Y, which includes any Y outside the grid.
    /// </summary>
    public bool IsRightRoadY(int Y)
    {
        bool ret = true;

        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
             

            if (!matrixPoint.GetIsShow() && matrixPoint.m_indexY == Y)
            {
                ret = false;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// For example, a 5 by 5 grid with one hidden point returns 24.
    /// </summary>
    public int  GetMatrixPointCount()
    {
        int ret = 0;
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            if (matrixPoint.GetIsShow())
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Because this is always true, a fresh or reset grid starts with every point shown.
    /// </summary>
    bool IsShow()
    {
        return true;
    }

    public MatrixPoint GetMatrixCenter()
    {
        MatrixPoint ret = null;
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            // Half the count, rounded down: 7 gives the middle index 3, and even counts give the
            // upper middle index.
            if (matrixPoint.m_indexX == m_appData.GetSquareCountX() / 2 && matrixPoint.m_indexY == m_appData.GetSquareCountY() / 2)
            {
                ret = matrixPoint;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// The result may be empty; callers get a new list on each call.
    /// </summary>
    public List<MatrixPoint> GetMatrixEmptyPointArr()
    {
        List<MatrixPoint> ret = new List<MatrixPoint>();
        Player player = m_stage.GetPlayer();
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];

            if (player == null )
            {
                if (matrixPoint.GetIsShow() && !matrixPoint.GetIsInObject())
                {
                    ret.Add(matrixPoint);
                }
            }else
            {
                // Both indices must differ from the player's, so a player at (2,3) rules out every
                // (2,y) and every (x,3), not just its own cell.
                if (matrixPoint.GetIsShow() && !matrixPoint.GetIsInObject()
                    && player.m_indexX != matrixPoint.m_indexX && player.m_indexY != matrixPoint.m_indexY)
                {
                    ret.Add(matrixPoint);
                }
            }
            
        }
        return ret;
    }

    /// <summary>
    /// A new list of every hidden point, in grid order.
    /// </summary>
    public List<MatrixPoint> GetMatrixNoShowPointArr()
    {
        List<MatrixPoint> ret = new List<MatrixPoint>();
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];

            if (!matrixPoint.GetIsShow())
            {
                ret.Add(matrixPoint);
            }
        }
        return ret;
    }

    /// <summary>
    /// A new list of every shown point, in grid order.
    /// </summary>
    public List<MatrixPoint> GetMatrixShowPointArr()
    {
        List<MatrixPoint> ret = new List<MatrixPoint>();
        for (int i = 0; i < m_matrixArr.Count; i++)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];

            if (matrixPoint.GetIsShow() )
            {
                ret.Add(matrixPoint);
            }
        }
        return ret;
    }


    public void MatrixReset()
    {
        // Walking backwards keeps the removals from shifting the entries still to be visited. The
        // rebuilt grid starts fully shown.
        for (int i = m_matrixArr.Count-1; i >=0; i--)
        {
            MatrixPoint matrixPoint = m_matrixArr[i];
            matrixPoint.Delete();
            m_matrixArr.Remove(matrixPoint);
        }
        MakeMatrix();
    }

}
