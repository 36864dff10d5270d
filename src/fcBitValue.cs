/// <summary>
/// Wraps an int as a bit set: Set ORs mask bits in, Reset clears them, IsValue is true when any
/// mask bit is set, and Init zeroes all bits.
/// </summary>
public class fcBitValue
{
    private int _value;
    public int p_value
    {
        get { return _value; }
        set { _value = value; }
    }

    public fcBitValue() { }

    public fcBitValue(int value)
    {
        _value = value;
    }

    public void Init()
    {
        _value = 0;
    }

    public void Set(int value)
    {
        _value |= value;
    }

    public void Reset(int value)
    {
        _value &= ~value;
    }

    public bool IsValue(int value)
    {
        return ((_value & value) != 0) ? true : false;
    }
}
