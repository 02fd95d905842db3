/*
 * Plugin wrapper that also exposes the plugin's retentive value. RetentiveValue reads and writes
 * straight through to the wrapped function, and construction fails with NotSupportedException when
 * that function is not retentive.
 */
using System;

namespace qualelia.Expressions.Plugin
{
    public class PluginRetentiveExpressionFunction : PluginExpressionFunction, IRetentiveFunction
    {
        public PluginRetentiveExpressionFunction(PluginFunctionInfo info, IPluginFunction function)
            : base(info, function)
        {
            // Create checks this before choosing the class, so the throw matters only for direct
            // construction.
            if (!(function is IRetentiveFunction))
                throw new NotSupportedException("Function does not implement IRetentiveFunction");
        }

        #region IRetentiveFunction Members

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
