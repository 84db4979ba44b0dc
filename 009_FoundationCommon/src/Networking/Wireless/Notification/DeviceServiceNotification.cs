using System.Text;
using Newtonsoft.Json;

namespace Foundation.Common.Networking.Wireless.Notification
{
    /// <summary>
    /// Notification emitted from WlanSvc concerning wireless adapter capabilities.
    /// </summary>
    public sealed record DeviceServiceNotification : WlanNotification
    {
        /// <summary>
        /// Gets the Notification Code.
        /// </summary>
        public int NotificationCode { get; internal init; }

        #region Object
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // GetType().Name rather than a fixed name, so a derived type's name is printed; the
            // sealed record makes this always DeviceServiceNotification.
            sb.Append($"{GetType().Name} {{");
            // The space before the closing brace is added only when members were printed, giving
            // "Name { A = 1 }" or "Name {}".
            if (PrintMembers(sb))
                sb.Append(' ');
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Prints the members.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <returns>System.Boolean.</returns>
        protected override bool PrintMembers(StringBuilder builder)
        {
            // Base members come first, and the separator is written only when the base printed
            // something, so no leading comma appears.
            if (base.PrintMembers(builder))
                builder.Append(", ");
            builder.Append($"{nameof(NotificationCode)} = {NotificationCode}");
            return true;
        }
        #endregion
    }
}
