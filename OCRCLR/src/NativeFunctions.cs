using System;
using System.Runtime.Intrinsics.X86;

/// <summary>
/// The module's native functions.
/// </summary>
internal static unsafe class NativeFunctions
{
    /// <summary>
    /// True when AVX can be used, which needs the operating system to save the AVX registers.
    /// </summary>
    internal static bool CheckAVXSupport()
    {
        return Avx.IsSupported;
    }

    /// <summary>
    /// True when the processor's instruction set has AVX (CPUID leaf 1, ECX bit 28).
    /// </summary>
    internal static bool CheckSupportByISA()
    {
        return X86Base.IsSupported && (X86Base.CpuId(1, 0).Ecx & (1 << 28)) != 0;
    }

    internal static void __ExceptionPtrCopy(void* dest, void* src)
    {
        Buffer.MemoryCopy(src, dest, sizeof(std.exception_ptr), sizeof(std.exception_ptr));
    }

    internal static void __ExceptionPtrDestroy(void* ptr)
    {
        new Span<byte>(ptr, sizeof(std.exception_ptr)).Clear();
    }
}
