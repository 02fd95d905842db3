/*
 * Text-argument plugin wrapper that also forwards RetentiveValue to the wrapped function.
 * Evaluation follows the text-argument wrapper, while the retained value stays in the plugin
 * object. Construction throws NotSupportedException if the function is not retentive.
 */
using System;

namespace qualelia.Expressions.Plugin
{
    /// <summary>
    /// retentive text functions
    /// </summary>
    public class PluginRetentiveExpressionTextFunction : PluginExpressionTextFunction, IRetentiveFunction
    {
        public PluginRetentiveExpressionTextFunction(PluginFunctionInfo info, IPluginFunction function)
            : base(info, function)
        {
            if (!(function is IRetentiveFunction))
                throw new NotSupportedException("Function does not implement IRetentiveFunction");
        }

        #region IRetentiveFunction Members

        /// <summary>
        /// Holds no state of its own; every get and set goes to the plugin object.
        /// </summary>
        public double RetentiveValue
        {
            get
            {
                return (function as IRetentiveFunction).RetentiveValue;
            }
            set
            {
                (function as IRetentiveFunction).RetentiveValue = value;
            }
        }

        #endregion
    }
}
