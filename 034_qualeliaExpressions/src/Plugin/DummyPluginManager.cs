/*
 * Resolves plugin functions from the static FunctionTable.PluginFunctions list by exact,
 * case-sensitive plugin and function names, and wraps the match with no implementation object
 * attached.
 */
using System.Collections;
using qualelia.Expressions.Functions;

namespace qualelia.Expressions.Plugin
{
    public class DummyPluginManager : IPluginManager
    {
        public DummyPluginManager()
        {
        }

        public IExpressionFunction CreateFunction(string pluginName, string functionName)
        {
            SortedList enums = FunctionTable.PluginFunctions;
            for (int i = 0; i < enums.Count; ++i)
                if ((string)enums.GetKey(i) == pluginName)
                {
                    PluginInfo info = (PluginInfo)enums.GetByIndex(i);
                    for (int j = 0; j < info.Functions.Length; ++j)
                        if (info.Functions[j].Name == functionName)
                        {
                            // With a null function, Create returns the plain wrapper and
                            // CanOptimize reports false. The method returns null when no plugin
                            // and function pair matches.
                            return PluginExpressionFunction.Create(info.Functions[j], null);
                        }
                }
            // not found
            return null;
        }
    }
}
