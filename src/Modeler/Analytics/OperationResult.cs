/*
 * Whether an operation succeeded or failed.
 */
namespace Zenranix.Modeler.Analytics
{
	public enum OperationResult
	{
		Successful,
		Failed
	}
}
