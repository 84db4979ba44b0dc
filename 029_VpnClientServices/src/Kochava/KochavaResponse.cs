/*
 * Maps the JSON reply of the tracking endpoint, of which only the numeric "success" field is read.
 */
namespace Velbelor.Windows.Services.Kochava
{
    using System.Runtime.Serialization;

    [DataContract]
    internal sealed class KochavaResponse
    {
        [DataMember(Name = "success")]
        public int Success { get; set; }
    }
}
