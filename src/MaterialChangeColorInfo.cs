/*
 * Holds per-body material data for colour changes: renderers, materials, index arrays, accessory
 * objects, starting colours with their numbers, and offsets. SetStartColor copies the starting
 * colours into the materials.
 */
using UnityEngine;

public class MaterialChangeColorInfo : MonoBehaviour
{
    //各素体ごとの変化点を記す
    public int[] eleA;

    public Renderer[] m_render;

    public Material[] m_mate;

    public int[] eleB;

    public GameObject HairAcce = null;

    public GameObject Mask = null;

    public GameObject BodyAcce = null;

    //外部から読める初期色
    public Color[] StartColor;

    //外部から読める色番号
    public int[] StartColorNum;

    public Vector2[] Offsets;

    /// <summary>
    /// Pairs StartColor[i] with m_mate[i] by index, so m_mate needs at least as many entries as
    /// StartColor. Does nothing when StartColor is null or empty.
    /// </summary>
    public void SetStartColor()
    {
        if (StartColor != null && StartColor.GetLength(0) > 0)
        {
            for (int i = 0; i < StartColor.GetLength(0); i++)
            {
                m_mate[i].color = StartColor[i];
            }
            // The log is written only when the first material's name contains "Sentai".
            if (m_mate[0].name.IndexOf("Sentai") >= 0)
            {
                Debug.Log(name + " MateName=" + m_mate[0].name + "SetStartColor() Materilalに初期色を設定");
            }
        }
    }
}
