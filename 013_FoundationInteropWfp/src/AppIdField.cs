namespace Foundation.Interop.Wfp
{
	/// <summary>
	/// The application identifier field, matched against the identifier of an executable path.
	/// </summary>
	public sealed class AppIdField : Field
	{
		internal AppIdField(System.Guid key)
			: base(key)
		{
		}

		public static Condition operator ==(AppIdField field, string path) => new MatchCondition(field, MatchType.Equal, WfpValue.CreateByteBlob(WfpObject.GetAppId(path)));

		public static Condition operator !=(AppIdField field, string path) => new MatchCondition(field, MatchType.NotEqual, WfpValue.CreateByteBlob(WfpObject.GetAppId(path)));
	}

	/// <summary>
	/// The traffic direction field.
	/// </summary>
	public sealed class DirectionField : Field
	{
		internal DirectionField(System.Guid key)
			: base(key)
		{
		}
	}
}
