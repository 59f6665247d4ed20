/*
 * Plain record of eleven public fields, filled only by the constructor, which copies each argument
 * unchanged and unchecked.
 */
using UnityEngine;


public class GhostCell
{
    public int m_index;
    public string m_name;
    public  int m_gem;
    public int m_buy;
    public string m_type;
    public string m_skill;
    public int m_point;

    public int m_parts;

    public int m_first;
    public int m_use;

    public string m_img;

    /// <summary>
    /// Argument order matches field declaration order, so positional callers must pass the eleven
    /// values in that same sequence.
    /// </summary>
    public GhostCell(int index, string name, int gem, int buy, string type, string skill, int point, int parts, int first,int use, string img)
    {
        m_index = index;
        m_name = name;
        m_gem = gem;
        m_buy = buy;
        m_type = type;
        m_skill = skill;
        m_point = point;
        m_parts = parts;
        m_first = first;
        m_use = use;
        m_img = img;
    }
}
