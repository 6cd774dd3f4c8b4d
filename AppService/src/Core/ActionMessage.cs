using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Markup;

namespace AppService.Core
{
    /// <summary>
    /// Trigger action that calls the public method MethodName on the DataContext of the element it
    /// is attached to, with Parameters as its arguments.
    /// </summary>
    [ContentProperty("Parameters")]
    public class ActionMessage : TriggerAction<DependencyObject>
    {
        public string MethodName { get; set; }

        public Collection<Parameter> Parameters { get; } = new Collection<Parameter>();

        protected override void Invoke(object eventArgs)
        {
            object target = (AssociatedObject as FrameworkElement)?.DataContext;
            MethodInfo method = target?.GetType().GetMethod(MethodName);
            if (method == null)
            {
                return;
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = CoerceValue(ps[i].ParameterType, Parameters[i].Value);
            }
            method.Invoke(target, args);
        }

        /// <summary>
        /// Converts a parameter value to the type the method takes: as it is when it already fits,
        /// else by the type's converter, else by Convert.ChangeType.
        /// </summary>
        protected static object CoerceValue(Type destinationType, object value)
        {
            if (value == null || destinationType.IsInstanceOfType(value))
            {
                return value;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(destinationType);
            if (converter.CanConvertFrom(value.GetType()))
            {
                return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            }
            return Convert.ChangeType(value, destinationType, CultureInfo.InvariantCulture);
        }
    }
}
