/*
 * Plain record whose constructor copies each of six arguments into its matching public field,
 * without checks or derived values.
 */
using UnityEngine;

public class GemCell
{
    public int m_index;
    public string m_name;
    public string m_code;
    public int m_cash;
    public int m_buy;
    public string m_img;
    public GemCell(int index, string name, string code, int cash, int buy, string img)
    {
        m_index = index;
        m_name = name;
        m_code = code;
        m_cash = cash;
        m_buy = buy;
        m_img = img;
    }
}
