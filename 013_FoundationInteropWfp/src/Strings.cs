namespace Foundation.Interop.Wfp
{
	/// <summary>
	/// Messages of this library's exceptions.
	/// </summary>
	internal static class Strings
	{
		internal const string Exception_PropertyCannotBeModifiedWhenSealed = "The property cannot be modified once the object is sealed.";
		internal const string Exception_NotSupportedR0 = "{0} is not supported.";
		internal const string Exception_ArgumentMustBeInRange = "{0} must be between {1} and {2}.";
		internal const string ArgumentName_Weight = "Weight";
	}
}
