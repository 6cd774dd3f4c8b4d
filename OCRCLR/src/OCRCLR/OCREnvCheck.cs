namespace OCRCLR
{
    public unsafe class OCREnvCheck
    {
        /// <summary>
        /// True only when both the operating system and the processor report AVX support; either
        /// one alone is not enough.
        /// </summary>
        public static bool CheckAvx()
        {
            bool bOSSupport = Module1.CheckAVXSupport();
            bool bCPUSupport = Module1.CheckSupportByISA();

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
