/*
 * Declares an opaque 1120-byte type, the largest fixed size in these files.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 1120), UnsafeValueType, NativeCppClass]
internal struct _ModelLoad
{
	private long Reserved;
}
