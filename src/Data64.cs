using System;
using System.Runtime.InteropServices;

/// <summary>
/// 64 bits seen either as two ints (data, pair) or as one UInt64 (i64); MSInt keeps its
/// masked value here.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Explicit)]
public struct Data64
{
    [FieldOffset(0)]
    public int data;
    [FieldOffset(4)]
    public int pair;
    [FieldOffset(0)]
    public UInt64 i64;
}
