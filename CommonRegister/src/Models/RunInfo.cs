/*
 * Progress and result carrier: a code, counts of done and total items, and any extra object.
 * Either constructor can be used; the parameterless one leaves every value at its default.
 */
namespace CommonRegister.Models
{
    /// <summary>
    /// 运行时的信息
    /// </summary>
    internal class RunInfo
    {
        public RunInfo() { }
        public RunInfo(int code = 0, object obj = null, int succeedOrDoneCount = 0, int totalcount = 0)
        {
            Code = code;
            SucceedOrDoneCount = succeedOrDoneCount;
            TotalCount = totalcount;
            Obj = obj;
        }
        public int Code { get; set; }
        /// <summary>
        /// 成功的个数
        /// </summary>
        public int SucceedOrDoneCount { get; set; }
        /// <summary>
        /// 总数
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// 任意的其他动态实例
        /// </summary>
        public object Obj { get; set; }
        /// <summary>
        /// 进度百分比
        /// </summary>
        public double Percent
        {
            get
            {
                // Uses double division, e.g. 3 done of 4 gives 75; a TotalCount of 0 gives NaN
                // when nothing is done and positive infinity otherwise, with no exception.
                return (double)SucceedOrDoneCount / (double)TotalCount * 100;
            }
        }
    }
}
