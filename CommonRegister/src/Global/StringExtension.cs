using CommonRegister.HelpersInternal;

namespace CommonRegister.Global
{
    /// <summary>
    /// String extensions.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// The JSON text as a T, or default when it is empty or not valid.
        /// </summary>
        public static T DeserializeObject<T>(this string s)
        {
            return ConvertHelper.DeserializeObject<T>(s);
        }
    }
}
