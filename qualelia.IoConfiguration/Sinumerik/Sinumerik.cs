using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>Area of an NC variable (undefined: no variable chosen; NetworkRemote: not offered for new variables).</summary>
    public enum NckArea
    {
        AREA_Undefined = 0,
        Unknown = 1,
        NetworkRemote = 2,
    }

    /// <summary>Data type of an NC variable; NGT_Undefined (the default) is a digital variable.</summary>
    public enum NckDataType
    {
        NGT_Undefined = 0,
        Error = 1,
    }

    /// <summary>Module (block) of an NC variable, parsed by name from the variable files.</summary>
    public enum NckModule
    {
    }

    /// <summary>An NC variable: its address (area, area index, module, row, column), type and the template it was made from.</summary>
    public class NckVariable
    {
        public string Name { get; set; } = "";
        public NckArea Area { get; set; }
        public int AreaIndex { get; set; } = 1;
        public NckModule Module { get; set; }
        public int Row { get; set; } = 1;
        public int Column { get; set; }
        public NckDataType VariableType { get; set; }
        public string TemplateName { get; set; } = "";
        public bool IsDdeDataTypeChecked { get; set; }
    }
}

/// <summary>A signal of a Sinumerik module addressed by an NC variable.</summary>
public interface iocbmp
{
    NckArea Area { get; set; }
    int AreaIndex { get; set; }
    NckModule Module { get; set; }
    int Row { get; set; }
    int Column { get; set; }
    NckDataType VariableType { get; set; }
    string TemplateName { get; set; }
    bool IsDdeDataTypeChecked { get; set; }
}

/// <summary>An analog Sinumerik signal; iogr takes over a variable's address and name.</summary>
public class iocnm : iocbap, iocbmp
{
    public NckArea Area { get; set; }
    public int AreaIndex { get; set; } = 1;
    public NckModule Module { get; set; }
    public int Row { get; set; } = 1;
    public int Column { get; set; }
    public NckDataType VariableType { get; set; }
    public string TemplateName { get; set; } = "";
    public bool IsDdeDataTypeChecked { get; set; }

    public void iogr(NckVariable variable)
    {
        iocnn.Take(this, variable);
        NameWithoutPrefix = variable.Name;
    }
}

/// <summary>A digital Sinumerik signal; iogr takes over a variable's address and name.</summary>
public class iocnn : iocbao, iocbmp
{
    public NckArea Area { get; set; }
    public int AreaIndex { get; set; } = 1;
    public NckModule Module { get; set; }
    public int Row { get; set; } = 1;
    public int Column { get; set; }
    public NckDataType VariableType { get; set; }
    public string TemplateName { get; set; } = "";
    public bool IsDdeDataTypeChecked { get; set; }

    public void iogr(NckVariable variable)
    {
        Take(this, variable);
        NameWithoutPrefix = variable.Name;
    }

    internal static void Take(iocbmp signal, NckVariable variable)
    {
        signal.Area = variable.Area;
        signal.AreaIndex = variable.AreaIndex;
        signal.Module = variable.Module;
        signal.Row = variable.Row;
        signal.Column = variable.Column;
        signal.VariableType = variable.VariableType;
        signal.TemplateName = variable.TemplateName;
        signal.IsDdeDataTypeChecked = variable.IsDdeDataTypeChecked;
    }
}
