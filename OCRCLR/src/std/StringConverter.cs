/*
 * Gives std::exception_ptr a 16-byte managed shape whose Copy and Destroy pass their pointers
 * straight to NativeFunctions, and declares an empty StringConverter class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
	internal struct exception_ptr
	{
		private long _Ptr;
		[SpecialName]
		public static unsafe void Copy(exception_ptr* dest, exception_ptr* src)
		{
			NativeFunctions.__ExceptionPtrCopy(dest, src);
		}
		[SpecialName]
		public static unsafe void Destroy(exception_ptr* ptr)
		{
			NativeFunctions.__ExceptionPtrDestroy(ptr);
		}
	}
}

internal class StringConverter
{
}
