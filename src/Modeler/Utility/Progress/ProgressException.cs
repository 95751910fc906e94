using System;

namespace Zenranix.Modeler.Utility.Progress
{
	/// <summary>What the work run under a progress window threw, as <see cref="Exception.InnerException"/>.</summary>
	public class ProgressException : Exception
	{
		public ProgressException(Exception innerException) : base(innerException.Message, innerException)
		{
		}
	}
}
