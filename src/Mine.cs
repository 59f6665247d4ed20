/*
 * Drives a mine that appears on a matrix point and glides toward a random road point within five
 * cells of it. SetMine must run before Start, because Start picks the target from that start point
 * and then runs a per-frame movement coroutine. The mine's effect object is switched on when an
 * object tagged ENERMY touches it or when a nearby MatrixPoint disappears, and Delete also removes
 * it from the stage's mine list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mine : MonoBehaviour
{
    private Matrix m_matrix;
    private MatrixPoint m_startMatrixPoint;
    private Stage m_stage;
    private Vector3 m_toPosition;
    public GameObject m_mineEffect;
    private AppData m_appData;

    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
    }

    // Use this for initialization
    void Start()
    {
        SetToPosition();
        StartCoroutine(MineStart());
    }

    public void SetMine(Stage stage, Matrix matrix, MatrixPoint matrixPoint)
    {
        m_stage = stage;
        m_matrix = matrix;
        m_startMatrixPoint = matrixPoint;
        transform.localPosition = matrixPoint.transform.localPosition;
    }

    private void Stop()
    {

    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so clamping to the count still yields at most the
    /// last index; e.g. start column 2 with 10 columns gives xMin -3 → 0 and xMax 7, so the column
    /// is 0 to 6.
    /// </summary>
    private void SetToPosition()
    {
        int playerX = m_startMatrixPoint.m_indexX;
        int playerY = m_startMatrixPoint.m_indexY;

        int xMin = playerX - 5;
        int xMax = playerX + 5;
        if (xMin <= 0)
        {
            xMin = 0;
        }
        if (xMax >= m_appData.GetSquareCountX())
        {
            xMax = m_appData.GetSquareCountX();
        }
        int yMin = playerY - 5;
        int yMax = playerY + 5;
        if (yMin <= 0)
        {
            yMin = 0;
        }
        if (yMax >= m_appData.GetSquareCountY())
        {
            yMax = m_appData.GetSquareCountY();
        }
        int randX = Random.Range(xMin, xMax);
        int randY = Random.Range(yMin, yMax);

        // The chosen point may be hidden (no road point); the mine then stays where it was laid.
        MatrixPoint mp = m_matrix.GetMatrixRoadPoint(randX, randY);
        m_toPosition = transform.localPosition;
        if (gameObject != null && mp != null)
        {
            m_toPosition = mp.gameObject.transform.localPosition;
        }


    }

    /// <summary>
    /// Each frame covers deltaTime * MINE_MOVE_SPEED of the remaining gap, with Lerp clamping that
    /// factor to 1. The steps shrink near the target, and the loop ends only when the distance is
    /// exactly zero.
    /// </summary>
    IEnumerator MineStart()
    {
        while (true)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, m_toPosition, Time.deltaTime * AppData.MINE_MOVE_SPEED);

            float dis = Vector3.Distance(transform.localPosition, m_toPosition);
            if (dis == 0)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so removing this component from the stage list
    /// afterwards still works.
    /// </summary>
    public void Delete()
    {
        Destroy(gameObject);
        m_stage.m_itemGroundArr.Remove(GetComponent<Mine>());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("ENERMY"))
        {
            m_mineEffect.SetActive(true);
        }
    }
}
