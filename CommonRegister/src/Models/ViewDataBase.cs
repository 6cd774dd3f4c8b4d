/*
 * Base for the view data classes, adding running and stopping flags, a numeric result, a RunInfo
 * and the current operation type. Each settable property except CurrentOperate raises
 * PropertyChanged when assigned.
 */
using CommonRegister.Enums;
namespace CommonRegister.Models
{
    internal class ViewDataBase : BaseModel
    {
        private bool _isStopping;
        private bool _isRunning;
        private int _resultValue;
        private RunInfo _resultInfo;
        public bool IsStopping
        {
            get { return _isStopping; }
            set
            {
                _isStopping = value;
                OnPropertyChanged("IsStopping");
            }
        }
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }
        public int ResultValue
        {
            get { return _resultValue; }
            set
            {
                _resultValue = value;
                OnPropertyChanged("ResultValue");
                // ResultType is computed from the stored value, so it is announced here for its
                // bindings to refresh.
                OnPropertyChanged("ResultType");
            }
        }
        /// <summary>
        /// 直接转换的结果
        /// </summary>
        public EnumResultType ResultType
        {
            get
            {
                // The cast never checks the value, so an int with no matching EnumResultType
                // member passes through as a bare number.
                return (EnumResultType)_resultValue;
            }
        }
        public RunInfo ResultInfo
        {
            get { return _resultInfo; }
            set
            {
                _resultInfo = value;
                OnPropertyChanged("ResultInfo");
            }
        }
        /// <summary>
        /// Settable only inside the assembly and raises no change event, so bindings do not see
        /// later updates.
        /// </summary>
        public EnumCommonRegisterOperateType CurrentOperate
        {
            get; internal set;
        }
    }
}
