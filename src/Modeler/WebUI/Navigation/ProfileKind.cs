using Zenranix.Common;

namespace Zenranix.Modeler.WebUI.Navigation
{
	/// <summary>
	/// The kinds of devices and apps a navigation profile serves.
	/// </summary>
	public enum ProfileKind
	{
		[Caption("responsive web")] Responsive,
		[Caption("responsive web offline")] ResponsiveOffline,
		[Caption("tablet web")] Tablet,
		[Caption("tablet web offline")] TabletOffline,
		[Caption("phone web")] Phone,
		[Caption("phone web offline")] PhoneOffline,
		[Caption("hybrid tablet app online")] HybridTablet,
		[Caption("hybrid tablet app offline")] HybridTabletOffline,
		[Caption("hybrid phone app online")] HybridPhone,
		[Caption("hybrid phone app offline")] HybridPhoneOffline
	}

	public static class ProfileKindExtensions
	{
		public static bool IsHybrid(this ProfileKind kind) => kind >= ProfileKind.HybridTablet;
	}
}
