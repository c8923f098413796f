/*
 * Holds a uint with a shifted, offset copy so that changed memory can be detected. If the two
 * copies disagree, reading rebuilds the value from the copy. An all-zero struct counts as valid
 * and holds 0.
 */
using UnityEngine;

public struct UIntGuard
{
    private const uint k = 840823u;

    private uint value1, value2;

    public uint Value
    {
        get
        {
            if (!IsValid())
                value1 = ((value2 >> 2) | (value2 << 30)) - k;

            return value1;
        }
        set
        {
            value1 = value;
            value2 = ((value1 + k) << 2) | ((value1 + k) >> 30);
        }
    }

    public bool IsValid()
    {
        if (value1 == 0 && value2 == 0)
        {
            Value = 0;
        }

        return (((value1 + k) << 2) | ((value1 + k) >> 30)) == value2;
    }
}
