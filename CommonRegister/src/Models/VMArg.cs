/*
 * Event args carrying a fixed input ParaObj and a settable ReturnObj that a handler can fill in
 * for the code that raised the event.
 */
using System;
namespace CommonRegister.Models
{
    internal class VMArg<T1, T2> : EventArgs
    {
        public VMArg(T1 para)
        {
            ParaObj = para;
        }
        public T1 ParaObj { get; }
        public T2 ReturnObj { get; set; }
    }
}
