/*
 * Declares an opaque 16-byte type with an int field, like __s_GUID.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16), UnsafeValueType, NativeCppClass]
internal struct _GUID
{
	private int Reserved;
}
