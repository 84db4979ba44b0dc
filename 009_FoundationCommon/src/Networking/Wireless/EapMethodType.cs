namespace Foundation.Common.Networking.Wireless
{
    using System.Runtime.CompilerServices;
    using System.Text;
    using Foundation.Annotations;
    using Foundation.Common.Interop;

    /// <summary>
    /// EAP method type.
    /// </summary>
    public sealed record EapMethodType
    {
        /// <summary>
        /// Gets the type of the EAP authentication.
        /// </summary>
        /// <value>
        /// The type of the EAP authentication.
        /// </value>
        public EapType EapType
        {
            // Init-only with an internal setter, so values are fixed once created inside this
            // assembly.
            get;
            internal init;
        }

        /// <summary>
        /// Gets the author identifier associated with the authentication method.
        /// </summary>
        /// <value>
        /// The author identifier.
        /// </value>
        public int AuthorId
        {
            get;
            internal init;
        }

        /// <inheritdoc />
        [IgnoreCodeAnalysis(SuppressMessageTarget.Style, "IDE0058", Justification = "The logic of printing this is longer.")]
        public override string ToString()
        {
            // Replaces the record's generated text to give the output a fixed shape, e.g. "{
            // EapMethodType = { EapType=X, AuthorId=5 } }".
            var sb = new StringBuilder();
            sb.Append("{ ");
            sb.Append("EapMethodType = { ");

            // A true result means members were written, so a space is added before the closing
            // brace.
            if (this.PrintMembers(sb))
            {
                sb.Append(' ');
            }

            sb.Append('}');

            return sb.ToString();
        }

        [IgnoreCodeAnalysis(SuppressMessageTarget.Style, "IDE0058", Justification = "It's a StringBuilder!")]
        [IgnoreCodeAnalysis(SuppressMessageTarget.Design, "S3776:Cognitive Complexity of methods should not be too high", Justification = "The logic is not that bad.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0001:Simplify Names", Justification = "It doesn't work on the build server.")]
        private bool PrintMembers(StringBuilder sb)
        {
            // Guards against stack overflow if member printing ever recurses through nested
            // records.
            RuntimeHelpers.EnsureSufficientExecutionStack();

            sb.Append("EapType=");
            sb.Append(this.EapType);
            sb.Append(", AuthorId=");
            // Invariant of culture only as far as int formatting goes; the current culture applies
            // here.
            sb.Append(this.AuthorId.ToString());

            return true;
        }
    }
}
