using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MxAssist.LogicBot.AssistSwitch
{
	/// <summary>
	/// The switch of the logic bot assist, which the main form is handed; it has no members that callers use.
	/// </summary>
	public interface IAssistSwitch
	{
	}

	[Service]
	class AssistSwitch : IAssistSwitch
	{
	}
}
