using System;

namespace Zenranix.Common
{
	/// <summary>
	/// Marks a parameter, field or result that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
