using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using qualelia.Plugin;
using piapi = qualelia.Plugin.PluginInterface;
using qualelia.Expressions.Functions;

namespace qualelia.Expressions.Plugin
{
    using Resources = Properties.Resources;

    /// <summary>
    /// Builds functions that plugins provide.
    /// </summary>
    public interface IPluginManager
    {
        /// <summary>
        /// Looks a function up by plugin name and function name.
        /// </summary>
        IExpressionFunction CreateFunction(string pluginName, string functionName);
    }
}
