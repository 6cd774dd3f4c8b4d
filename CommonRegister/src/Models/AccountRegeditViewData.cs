/*
 * Plain holder of an email and passcode, with no change notifications.
 */
namespace CommonRegister.Models
{
    internal class AccountRegeditViewData
    {
        public string Email { get; set; }
        public string Passcode { get; set; }
    }
}
