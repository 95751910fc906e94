namespace Zenranix.Modeler.Runners
{
	/// <summary>
	/// Names of the local runtime's status as the dev menus use them: Inactive and Stopped are one status, the runtime not running.
	/// </summary>
	public static class ServiceStatus
	{
		public const LocalRuntimeStatus Inactive = LocalRuntimeStatus.NotRunning;
		public const LocalRuntimeStatus Stopped = Inactive;
	}
}
