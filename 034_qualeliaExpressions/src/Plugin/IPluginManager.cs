/*
 * Declares how an expression function is created from a plugin name and function name.
 */
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using qualelia.Expressions.Functions;

namespace qualelia.Expressions.Plugin
{
    public interface IPluginManager
    {
        IExpressionFunction CreateFunction(string pluginName, string functionName);
    }
}
