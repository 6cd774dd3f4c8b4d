/*
 * Declares a 16-byte opaque type and four nested 4-byte types, each with an int at offset 0 and a
 * further nested type holding one short.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _EVENT_DATA_DESCRIPTOR
{
	/// <summary>
	/// The nested types are declarations and not fields, so they add nothing to these 16 bytes.
	/// </summary>
	private long Reserved;

	[StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
	internal struct DescriptorValueA
	{
		[FieldOffset(0)]
		private int Value;

		/// <summary>
		/// Only a short is declared, so the last 2 of the 4 bytes come from Size alone.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
		internal struct DescriptorValueAExt
		{
			private short StackFailCount;
		}
	}

	[StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
	internal struct DescriptorValueB
	{
		[FieldOffset(0)]
		private int Value;

		[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
		internal struct DescriptorValueBExt
		{
			private short ClaimCount;
		}
	}

	[StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
	internal struct DescriptorValueC
	{
		[FieldOffset(0)]
		private int Value;

		[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
		internal struct DescriptorValueCExt
		{
			private short EarlySuspendThreshold;
		}
	}

	[StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
	internal struct DescriptorValueD
	{
		[FieldOffset(0)]
		private int Value;

		[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
		internal struct DescriptorValueDExt
		{
			private short VCSwitchThreshold;
		}
	}
}
