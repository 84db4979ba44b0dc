namespace Foundation.Common.Data.Fusion
{
    /// <summary>
    /// Messages of the contract binder, the ambient scopes and the execution queue.
    /// </summary>
    internal static class Resources
    {
        public const string ContractFusionInterfaceInvalidSummary = "The contract interface is not valid: it must be a public interface of properties only.";
        public const string BinderType_ImplementInterface_Acccessor_property_type_cannot_be_an_interface = "The type of property {0} cannot be an interface.";
        public const string BinderType_ImplementInterface_Could_not_resolve_a_default_value = "Could not resolve the default value of property {0} of type {1} from {2}.";
        public const string BinderType_ImplementInterface_Could_not_resolve_a_default_property_null = "Property {0} of type {1} cannot default to null ({2}).";
        public const string BinderType_ImplementInterface_Invalid_default_value_return_type = "The default value {2} of property {0} is not of type {1}.";
        public const string DataContractGenerator_CanNotModifySealedType = "The data contract is sealed and cannot be modified.";
        public const string Ambient_ScopeAlreadyOpen = "An ambient scope of this kind is already open on this thread ({0}).";
        public const string Ambient_AlienThread = "The ambient scope is closed on another thread than the one that opened it ({0}).";
        public const string Ambient_AmbientContextMismatch = "The ambient scope closed is not the innermost one open ({0}).";
        public const string AwaitableExecutionQueueError = "Operation {0} of the execution queue failed.";
        public const string DataContractGenerator_Invalid_property_value_type_in_assignment = "Property {0}: the {1} and the {2} disagree on the value type.";

        /// <summary>
        /// A hidden string of the original: a placeholder made from its number.
        /// </summary>
        public static string REMOVE(int id) => "#" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
