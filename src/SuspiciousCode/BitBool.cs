/// <summary>
/// Holds up to 32 flags in one unsigned integer: + sets a bit by its index, - clears one, and
/// Contains tests one.
/// </summary>
public struct BitBool {

    public uint value;

    public BitBool(uint value = 0) {
        this.value = value;
    }

    public bool Contains(int state) {
        return (value & (1 << state)) > 0;
    }

    public static implicit operator bool(BitBool b) {
        return (b.value == 0);
    }

    public static bool operator !(BitBool b) {
        return (b.value != 0);
    }

    //set bit
    public static BitBool operator +(BitBool b, int value) {
        // A negative index is handed to the - operator, so b + -3 clears bit 3. For example,
        // 0b0101 + 1 gives 0b0111.
        if (value >= 0) {
            return new BitBool(b.value | ((uint)1 << value));
        } else {
            return b - -value;
        }
    }

    //reset bit
    public static BitBool operator -(BitBool b, int value) {
        // Works like + in reverse: 0b0111 - 2 gives 0b0011, and a negative index sets bit -value.
        // C# keeps only the low five bits of a uint shift count, so index 33 acts on bit 1.
        if (value >= 0) {
            return new BitBool(b.value & ~((uint)1 << value));
        } else {
            return b + -value;
        }
    }

    public static bool operator ==(BitBool b1, BitBool b2) {
        return b1.value == b2.value;
    }

    public static bool operator !=(BitBool b1, BitBool b2) {
        return b1.value != b2.value;
    }
}
