/*
 * Pairs an enum value with a converter so that ToString returns display text instead of the member
 * name.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public class ItemWrapper<TEnum> where TEnum : Enum
    {
        public TEnum Value { get; }
        /// <summary>
        /// Typed on Enum rather than TEnum, so one converter can serve several enum types.
        /// </summary>
        private Func<Enum, string> Convert { get; }


        public ItemWrapper(TEnum value, Func<Enum, string> convert)
        {
            Value = value;
            Convert = convert;
        }

        public override string ToString()
        {
            return Convert(Value);
        }
    }
}
