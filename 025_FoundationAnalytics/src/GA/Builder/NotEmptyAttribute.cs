using System;

namespace Foundation.Analytics.GA.Builder
{
	/// <summary>
	/// Marks a string parameter that the method rejects when empty (HitBuilderExtensions).
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	internal sealed class NotEmptyAttribute : Attribute
	{
	}
}
