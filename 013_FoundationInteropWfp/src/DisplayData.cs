namespace Foundation.Interop.Wfp
{
	/// <summary>
	/// The name and description an engine object is shown with.
	/// </summary>
	public sealed class DisplayData
	{
		public DisplayData(string name)
		{
			Name = name;
		}

		public DisplayData(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; set; }

		public string Description { get; set; }
	}
}
