using Xunit;

public class BitBoolTests
{
    [Fact]
    public void SetAndResetBitsByIndex()
    {
        BitBool state = new BitBool();
        state = state + 3;
        state = state + 0;
        Assert.True(state.Contains(3));
        Assert.True(state.Contains(0));
        Assert.False(state.Contains(1));
        // Bits 0 and 3 are set: 1 + 8 = 9.
        Assert.Equal(9u, state.value);

        // a negative index resets the bit, as the code reads it
        state = state + -3;
        Assert.False(state.Contains(3));
        state = state - 0;
        Assert.Equal(new BitBool(0), state);
    }
}
