/*
 * Bindable holder for an account's product permissions and orders, in two shapes each, plus flags
 * telling the view that a fetch is under way. Every setter stores the value and raises
 * PropertyChanged with the property's own name, so bindings refresh on assignment.
 */
using System.Collections.Generic;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Models.HttpJsons.AccountSystem;
namespace CommonRegister.Models
{
    internal class AccountInfoViewData : ViewDataBase
    {
        private ProductPermission[] _permissionsData;
        private ProductOrderInfo[] _ordersData;
        /// <summary>
        /// Set true while orders are being fetched and false afterwards, so a view can show a busy
        /// state; nothing here resets it.
        /// </summary>
        private bool _isGettingOrders;
        private bool _isGettingPermission;
        //pdnobs权限项
        private List<ZendeLioPermissionsDataJson> _zendeLioPermission;
        //pdnobs订单数据
        private List<ZendeLioOrderDataJson> _zendeLioOrderData;
        /// <summary>
        /// 得到的权限
        /// </summary>
        public ProductPermission[] PermissionsData
        {
            get { return _permissionsData; }
            set
            {
                _permissionsData = value;
                OnPropertyChanged("PermissionsData");
            }
        }
        /// <summary>
        /// 得到的订单信息
        /// </summary>
        public ProductOrderInfo[] OrdersData
        {
            get { return _ordersData; }
            set
            {
                _ordersData = value;
                OnPropertyChanged("OrdersData");
            }
        }
        /// <summary>
        /// 是否正在获取订单信息
        /// </summary>
        public bool IsGettingOrders
        {
            get { return _isGettingOrders; }
            set
            {
                _isGettingOrders = value;
                OnPropertyChanged("IsGettingOrders");
            }
        }
        /// <summary>
        /// 是否正在获取权限列表
        /// </summary>
        public bool IsGettingPermission
        {
            get { return _isGettingPermission; }
            set
            {
                _isGettingPermission = value;
                OnPropertyChanged("IsGettingPermission");
            }
        }
        /// <summary>
        /// 得到的权限
        /// </summary>
        public List<ZendeLioPermissionsDataJson> ZendeLioPermissions
        {
            get { return _zendeLioPermission; }
            set
            {
                // List<T> raises no change events, so adding to or removing from this list in
                // place does not refresh bindings; assign a new list instead.
                _zendeLioPermission = value;
                OnPropertyChanged("ZendeLioPermissions");
            }
        }
        /// <summary>
        /// Order list shown alongside ZendeLioPermissions; same replace-to-notify rule.
        /// </summary>
        public List<ZendeLioOrderDataJson> ZendeLioOrderData
        {
            get { return _zendeLioOrderData; }
            set
            {
                _zendeLioOrderData = value;
                OnPropertyChanged("ZendeLioOrderData");
            }
        }
    }
}
