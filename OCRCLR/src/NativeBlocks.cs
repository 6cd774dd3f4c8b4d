/*
 * Declares opaque fixed-size value types whose byte counts come only from the StructLayout Size,
 * so managed code can reserve or point to storage of an exact length without knowing what it
 * holds. NativeCppClass marks each one as an unmanaged type. UnsafeValueType on NativeBlock35
 * through NativeBlock52 makes the runtime treat locals of those types as buffers that could
 * overflow. The single private Reserved field is never read here; its type sets only the first
 * bytes and the alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 35), UnsafeValueType, NativeCppClass]
internal struct NativeBlock35
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, UnsafeValueType]
internal struct NativeBlock36
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 37), UnsafeValueType, NativeCppClass]
internal struct NativeBlock37
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 38), UnsafeValueType, NativeCppClass]
internal struct NativeBlock38
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 39), UnsafeValueType, NativeCppClass]
internal struct NativeBlock39
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass, UnsafeValueType]
internal struct NativeBlock40
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 41), UnsafeValueType, NativeCppClass]
internal struct NativeBlock41
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 42), UnsafeValueType, NativeCppClass]
internal struct NativeBlock42
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 43), NativeCppClass, UnsafeValueType]
internal struct NativeBlock43
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 44), UnsafeValueType, NativeCppClass]
internal struct NativeBlock44
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 47), UnsafeValueType, NativeCppClass]
internal struct NativeBlock47
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 49), NativeCppClass, UnsafeValueType]
internal struct NativeBlock49
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 50), NativeCppClass, UnsafeValueType]
internal struct NativeBlock50
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 51), UnsafeValueType, NativeCppClass]
internal struct NativeBlock51
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 52), NativeCppClass, UnsafeValueType]
internal struct NativeBlock52
{
	private long Reserved;
}

/// <summary>
/// From here the blocks declare a 4-byte int field, so their alignment follows int, even where a
/// size matches a long-field block, as NativeBlock44 and NativeIntBlock44 do.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass]
internal struct NativeIntBlock20
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 44), NativeCppClass]
internal struct NativeIntBlock44
{
	private int Reserved;
}

/// <summary>
/// Same size and field as NativeIntBlock20, but a separate type, so values of the two cannot be
/// assigned to each other.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass]
internal struct NativeIntBlock20B
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass]
internal struct NativeIntBlock28
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass]
internal struct NativeIntBlock36
{
	private int Reserved;
}

/// <summary>
/// Same layout as NativeIntBlock44 but a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44), NativeCppClass]
internal struct NativeIntBlock44B
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 52), NativeCppClass]
internal struct NativeIntBlock52
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
internal struct NativeIntBlock12
{
	private int Reserved;
}

/// <summary>
/// Here the declared size equals the one long field, so the field covers the whole block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct NativeBlock8
{
	private long Reserved;
}
