/*
 * Keeps up to 30 boolean flags as the bits of the int rank and reports the highest flag still set
 * after each change.
 */
using UnityEngine;

public class RankSwitcher
{
    public int rank;
    private int count;

    public RankSwitcher(int count, bool lowestTrue = false)
    {
        if (count >= 30)
        {
            DebugUtil.LogError("Not support >= 30");
        }
        // A count of 30 or more is logged and clamped to 30, so Set scans bits 29 down to 0 at
        // most.
        this.count = Mathf.Min(count, 30);
        if (lowestTrue)
        {
            this[0] = true;
        }
    }

    public bool this[int index]
    {
        get
        {
            return ((this.rank & (((int) 1) << index)) != 0);
        }
        set
        {
            if (value)
            {
                this.rank = this.rank | (((int) 1) << index);
            }
            else
            {
                this.rank = this.rank & ~(((int) 1) << index);
            }
        }
    }

    /// <summary>
    /// Returns the index of the highest set bit below count, or -1 if none is set. For example,
    /// with rank 0b101 and count 3, Set(2, false) leaves 0b001 and returns 0.
    /// </summary>
    public int Set(int index, bool value)
    {
        this[index] = value;
        for (int i = this.count - 1; i >= 0; i--)
        {
            if (((((int) 1) << i) & this.rank) != 0)
            {
                return i;
            }
        }
        return -1;
    }
}
