/*
 * Reports whether AVX can be used: CheckAvx returns true only when both NativeFunctions checks
 * return true, and it calls both even when the first fails.
 */
namespace OCRCLR
{
    public unsafe class OCREnvCheck
    {
        public static bool CheckAvx()
        {
            bool bOSSupport = NativeFunctions.CheckAVXSupport();
            bool bCPUSupport = NativeFunctions.CheckSupportByISA();

            if (bOSSupport && bCPUSupport)
            {
                return true;
                
            }
            else
            {
                return false;
            }
        }
    }
}
