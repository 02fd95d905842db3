using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>The X-Pact project of the address books and the look-up of a symbol's objects in it.</summary>
public partial class iocbly
{
    protected CXPAdvProject m_project = new CXPAdvProject();

    /// <summary>Makes the next use read the address books again.</summary>
    public void ioca()
    {
        m_allLoaded = false;
    }

    /// <summary>
    /// Looks up a full symbol name (configuration.resource.block….variable; array elements as
    /// name[i][j]): the objects found along it, null from where it stops matching.
    /// </summary>
    public void ioca(string symbol, ref CXPAdvConfig config, ref CXPAdvResource resource, ref CXPAdvBlock block, ref CXPAdvVar variable)
    {
        resource = null;
        block = null;
        variable = null;
        config = Along(m_project.Configurations, symbol);
        if (config == null)
            return;
        resource = Along(config.Resources, symbol);
        if (resource == null)
            return;
        resource.Load();
        for (CXPAdvBlock b = BlockAlong(resource.Blocks, symbol); b != null; b = BlockAlong(b.Blocks, symbol))
            block = b;
        if (block == null)
            return;
        foreach (CXPAdvVar v in block.Variables)
        {
            CXPAdvArrayVar array = v as CXPAdvArrayVar;
            int[] index = array != null ? Index(symbol, v.GetFullSymbolName(), array.FirstIndex, array.LastIndex) : null;
            CXPAdvVar found = index != null ? array.CreateVar(index) : v;
            if (found.GetFullSymbolName() == symbol)
            {
                variable = found;
                return;
            }
        }
    }

    /// <summary>Looks up the full symbol name of a reflective memory variable: its configuration, block and variable.</summary>
    public void ioca(string symbol, ref CXPAdvConfig config, ref CXPAdvRfmBlock block, ref CXPAdvRfmVar variable)
    {
        block = null;
        variable = null;
        config = Along(m_project.Configurations, symbol);
        if (config == null || config.RfmVars == null)
            return;
        config.RfmVars.Load();
        block = Along(config.RfmVars.Blocks, symbol);
        if (block != null)
            variable = block.Variables.Find(v => v.GetFullSymbolName() == symbol);
    }

    /// <summary>The object whose full name is the symbol or begins it.</summary>
    static T Along<T>(List<T> items, string symbol) where T : CXPAdvSymbolObject
    {
        return items.Find(o => IsAlong(symbol, o.GetFullSymbolName()));
    }

    static bool IsAlong(string symbol, string name)
    {
        return symbol == name || symbol.StartsWith(name + ".", StringComparison.Ordinal);
    }

    /// <summary>The block along the symbol; for an array of structures the element the symbol names.</summary>
    static CXPAdvBlock BlockAlong(List<CXPAdvBlock> blocks, string symbol)
    {
        foreach (CXPAdvBlock b in blocks)
        {
            string name = b.GetFullSymbolName();
            CXPAdvArrayBlock array = b as CXPAdvArrayBlock;
            int[] index = array != null ? Index(symbol, name, array.FirstIndex, array.LastIndex) : null;
            if (index != null)
            {
                CXPAdvBlock element = array.CreateBlock(index);
                if (IsAlong(symbol, element.GetFullSymbolName()))
                    return element;
            }
            else if (IsAlong(symbol, name))
                return b;
        }
        return null;
    }

    /// <summary>The indexes "[i][j]…" following name in the symbol, null when they don't or are out of the bounds.</summary>
    static int[] Index(string symbol, string name, int[] first, int[] last)
    {
        if (!symbol.StartsWith(name + "[", StringComparison.Ordinal))
            return null;
        int[] index = new int[first.Length];
        int pos = name.Length;
        for (int i = 0; i < index.Length; i++)
        {
            int end = pos < symbol.Length && symbol[pos] == '[' ? symbol.IndexOf(']', pos) : -1;
            if (end < 0 || !int.TryParse(symbol.Substring(pos + 1, end - pos - 1), out index[i]) || index[i] < first[i] || index[i] > last[i])
                return null;
            pos = end + 1;
        }
        return index;
    }
}
