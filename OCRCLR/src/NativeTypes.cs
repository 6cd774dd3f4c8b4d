/*
 * Declares opaque value types, one for each native type name, each reduced to a StructLayout byte
 * size and one private Reserved field that nothing here reads. Managed code can hold pointers to
 * these types or reserve storage of the right length. None of them has a managed member that
 * exposes its contents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The nested EHParameters is a separate type and not a field, so its 32 bytes do not count toward
/// the outer 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
internal struct EHExceptionRecord
{
	private long Reserved;

	[StructLayout(LayoutKind.Sequential, Size = 32), CLSCompliant(false), NativeCppClass]
	public struct EHParameters
	{
		private long Reserved;
	}
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HDC__
{
	private int Reserved;
}

/// <summary>
/// Public, unlike the handle types around it, because the public class OCRImpl has a protected
/// field of type HINSTANCE__*. C# requires a protected member's type to be at least as accessible
/// as the member.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
public struct HINSTANCE__
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HWND__
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ICLRRuntimeHost
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ICorRuntimeHost
{
	private long Reserved;
}

/// <summary>
/// Public for the same reason as HINSTANCE__: the protected field m_pOcrObj of OCRImpl points to
/// it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct IOCRWordIntelligent
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IUnknown
{
	private long Reserved;
}

/// <summary>
/// Has no layout attribute and no fields of its own; all 152 bytes are in the nested
/// InstructionSet_Internal type.
/// </summary>
[NativeCppClass]
internal struct InstructionSet
{
	[StructLayout(LayoutKind.Sequential, Size = 152), NativeCppClass, UnsafeValueType]
	internal struct InstructionSet_Internal
	{
		private long Reserved;
	}
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _CUSTOM_SYSTEM_EVENT_TRIGGER_CONFIG
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _Collvec
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass]
internal struct _Ctypevec
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 44), UnsafeValueType, NativeCppClass]
internal struct _Cvtvec
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), UnsafeValueType, NativeCppClass]
internal struct _DEVICE_DATA_SET_RANGE
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass, UnsafeValueType]
internal struct _DEVICE_DSM_DEFINITION
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 28), UnsafeValueType, NativeCppClass]
internal struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 36), UnsafeValueType, NativeCppClass]
internal struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES_OUTPUT
{
	private int Reserved;
}

/// <summary>
/// Like _ldiv_t, this 8-byte type declares an int field, while ICLRRuntimeHost, IUnknown and _iobuf
/// declare a long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct _Mbstatet
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass]
internal struct _TP_CALLBACK_ENVIRON_V3
{
	private long Reserved;
}

/// <summary>
/// At 592 bytes this is the largest type in this file, and UnsafeValueType makes the runtime treat
/// locals of it as buffers that could overflow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 592), UnsafeValueType, NativeCppClass]
internal struct _WIN32_FIND_DATAW
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct __crt_locale_data_public
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct __crt_locale_pointers
{
	private long Reserved;
}

/// <summary>
/// Has the same 16-byte, int-field layout as _GUID but is a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct __s_GUID
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct __std_exception_data
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct __std_type_info_data
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct _iobuf
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct _ldiv_t
{
	private int Reserved;
}

/// <summary>
/// Twice the size of _ldiv_t, and it uses a long field where _ldiv_t uses an int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _lldiv_t
{
	private long Reserved;
}

/// <summary>
/// This type, _s__RTTIBaseClassDescriptor and _s__RTTICompleteObjectLocator2 all take 36 bytes with
/// an int field; only the first two carry UnsafeValueType.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, UnsafeValueType]
internal struct _s__CatchableType
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 36), UnsafeValueType, NativeCppClass]
internal struct _s__RTTIBaseClassDescriptor
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass]
internal struct _s__RTTIClassHierarchyDescriptor
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass]
internal struct _s__RTTICompleteObjectLocator2
{
	private int Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass]
internal struct _s__ThrowInfo
{
	private int Reserved;
}

/// <summary>
/// At 56 bytes this is larger than _stat64i32 and stat below, which share 48 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass, UnsafeValueType]
internal struct _stat64
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 48), UnsafeValueType, NativeCppClass]
internal struct _stat64i32
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 152), NativeCppClass]
internal struct lconv
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass, UnsafeValueType]
internal struct stat
{
	private long Reserved;
}

[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass]
internal struct tagMSG
{
	private long Reserved;
}

/// <summary>
/// Sized at 568 bytes with a long field, whereas _WIN32_FIND_DATAW uses an int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 568), NativeCppClass, UnsafeValueType]
internal struct tagPROCESSENTRY32W
{
	private long Reserved;
}
