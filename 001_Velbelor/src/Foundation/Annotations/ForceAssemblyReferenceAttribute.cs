using System;

namespace Foundation.Annotations
{
    /// <summary>
    /// Used to prevent aggressive sweeper (rather than me) like ReSharper removing dependencies directly readed from assembly metadata
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        public ForceAssemblyReferenceAttribute(Type forcedType)
        {
            ForcedType = forcedType;
            // Routing the type through a call keeps it visibly used, so code-cleanup tools leave
            // the reference in place.
            KeepTypeReferenced(ForcedType);
        }

        public Type ForcedType { get; }

        /// <summary>
        /// Does nothing; the call alone is what matters.
        /// </summary>
        internal static void KeepTypeReferenced(Type dummy)
        {
        }
    }
}
