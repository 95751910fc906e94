using System;

namespace Zenranix.Common
{
	/// <summary>
	/// Reads and writes a value that lives elsewhere, such as a setting.
	/// </summary>
	public class Pointer<T>
	{
		readonly Func<T> get;
		readonly Action<T> set;

		public Pointer(Func<T> get, Action<T> set)
		{
			this.get = get;
			this.set = set;
		}

		public T Value
		{
			get => get();
			set => set(value);
		}
	}

	public static class PointerUtil
	{
		public static Pointer<T> New<T>(Func<T> get, Action<T> set) => new Pointer<T>(get, set);
	}
}
