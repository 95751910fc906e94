/*
 * Marks success by a null error message; Failure turns a null message into an empty one, so it
 * still counts as a failure.
 */
namespace Zenranix.Modeler
{
	/// <summary>Whether something succeeded, and if not, why.</summary>
	public class Result
	{
		Result(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		public bool Successful => ErrorMessage == null;
		public string ErrorMessage { get; }

		public static Result Success() => new Result(null);
		public static Result Failure(string errorMessage) => new Result(errorMessage ?? "");
	}
}
