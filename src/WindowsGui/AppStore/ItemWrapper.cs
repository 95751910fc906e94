/*
 * Pairs any object with a caller-supplied converter, so that its string form comes from the
 * converter instead of the object.
 */
using System;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public class ItemWrapper
    {
        public ItemWrapper(object value, Func<object, string> convert)
        {
            Value = value;
            Convert = convert;
        }

        public object Value { get; private set; }

        private Func<object, string> Convert { get; set; }

        public override string ToString()
        {
            // The converter runs on every ToString call, so the text is produced fresh each time.
            return Convert(Value);
        }
    }
}
