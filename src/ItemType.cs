/*
 * Plain record of six public fields set once by the constructor; the index argument is stored in
 * m_itemIndex, the only field named differently.
 */
using UnityEngine;

public class ItemType
{  /** 인덱스*/
    public int m_itemIndex;
    public string m_name;
    public int m_dur;
    public int m_appear;
    public int m_score;
    public int m_apply;

    public ItemType(int index, string name, int dur, int appear, int score, int apply)
    {
        m_itemIndex = index;
        m_name = name;
        m_dur = dur;
        m_appear = appear;
        m_score = score;
        m_apply = apply;
    }
}
