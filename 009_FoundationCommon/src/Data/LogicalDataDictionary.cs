using System.Runtime.Remoting.Messaging;

namespace Foundation.Common.Data
{
    /// <summary>
    /// The values of an ambient scope, kept in the logical call context under a slot of the scope
    /// type, so they flow to the calls and tasks started inside the scope. UndoStorage puts back
    /// what the slot held before.
    /// </summary>
    internal sealed class LogicalDataDictionary : Dictionary<string, object>
    {
        private readonly object _previous;

        public LogicalDataDictionary(Type tag, IDictionary<string, object> dictionary)
            : base(dictionary ?? new Dictionary<string, object>(), StringComparer.Ordinal)
        {
            Tag = tag;
            _previous = CallContext.LogicalGetData(SlotName(tag));
            CallContext.LogicalSetData(SlotName(tag), this);
        }

        public Type Tag { get; }

        public static bool IsInstalled(Type tag) => CallContext.LogicalGetData(SlotName(tag)) != null;

        public bool IsEmpty() => Count == 0;

        public void UndoStorage() => CallContext.LogicalSetData(SlotName(Tag), _previous);

        private static string SlotName(Type tag) => "Foundation.Common.Data.Ambient:" + tag.AssemblyQualifiedName;
    }

    /// <summary>
    /// Codes that exception messages carry to tell their origin.
    /// </summary>
    internal enum XlfExceptions
    {
        Ambient = 1
    }

    internal static class XlfExceptionsExtensions
    {
        public static string GetConstant(this XlfExceptions code) => "XLF-" + code.ToString().ToUpperInvariant();
    }
}
