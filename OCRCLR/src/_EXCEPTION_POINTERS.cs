/*
 * Declares an opaque 16-byte type whose only field is an unread long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
	private long Reserved;
}
