/*
 * Wraps a value with a HasValue flag; only the constructor sets the flag, so default(Option<T>)
 * has none.
 */
namespace Zenranix.Common
{
	public static class Option
	{
		public static Option<T> Some<T>(T value) => new Option<T>(value);
	}

	public struct Option<T>
	{
		public Option(T value)
		{
			Value = value;
			HasValue = true;
		}

		public T Value { get; }
		public bool HasValue { get; }

		public T ValueOrDefault() => Value;
	}
}
