/*
 * Holds a read-only record of index, name, note and exp, and derives an id string and a sprite
 * path from the index.
 */
using UnityEngine;

/// <summary>
/// 馬のデータをまとめている
/// </summary>
public class UmaData
{
    private int index;
    private string name;
    private string phonetic;
    private string note;
    private int exp;
    private string id;

    /// <summary>
    /// The index feeds both derived strings: index 0 gives "uma_0" and the sprite path "UMA/Lv1".
    /// </summary>
    public UmaData(int index, string name, string note, int exp)
    {
        this.index = index;
        this.name = name;
        this.note = note;
        this.exp = exp;
        id = "uma_" + index;
    }

    public int Index { get { return this.index; } }

    public string Name { get { return this.name; } }

    // 備考
    public string Note { get { return note; } }

    public int Exp { get { return this.exp; } }

    // 現状UmaDataは画像を1枚しか持たない前提
    public string SpriteName { get { return "UMA/Lv" + (index + 1); } }

}
