// Stand-in: the format of the NC-Var Selector files (*.var) the Sinumerik module page imports is not in the
// tree (no reader, writer or sample of one), so their variables can't be read here; ParseVarFile says so
// instead of making up a format.
using System;
using System.Collections.Generic;
using System.IO;
using qualelia.IoConfiguration.Sinumerik;

/// <summary>The NC variables of an NC-Var Selector file, as the Sinumerik module page imports them.</summary>
internal static class NckVariableFiles
{
    extension(NckVariable)
    {
        /// <summary>The variables of the file (null for an entry that names none).</summary>
        public static IEnumerable<NckVariable> ParseVarFile(TextReader reader)
        {
            throw new NotSupportedException("NC-Var Selector files (*.var) can't be read: their format is not known to this build.");
        }
    }
}
