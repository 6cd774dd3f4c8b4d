/*
 * Declares an opaque 16-byte type with one unread long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _EVENT_DESCRIPTOR
{
	private long Reserved;
}
