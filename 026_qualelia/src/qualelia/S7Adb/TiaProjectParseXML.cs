using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.XPath;
using qualelia.S7Adb;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections;


namespace qualelia.S7Adb
{
    //Represents a TIA data block object
	///<summary>In TIA portal project each program can contain several data blocks.
    /// PLC tags are data blocks, too, but with special block numbers.
    /// These specially created tables do contain all items from all programs (i.e. tasks).</summary>
	internal class S7TiaDataBlock : IComparable<S7TiaDataBlock>
	{
		public string Name;
		public int DbNr;
		public int DbType;
		public List<S7TiaVar> Vars;
		public List<S7LocalizedComment> Comments;

		public S7TiaDataBlock(string name)
		{
			Name = name;
			DbNr = -1;
			Vars = new List<S7TiaVar>();
		}

		// true, if this block is an optimized data block with symbolic addressing
		public bool IsOptimized
		{
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // DbNr -1 (the default set in the constructor) and -2 both mean an optimized,
                // symbolic block.
                return (DbNr == -2) || (DbNr == -1);
            }
		}

		// true, if this block is a special table of PLC variables
		public bool IsTags
		{
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // -3 marks the table of PLC tags.
                return (DbNr == -3);
            }
		}

		public virtual int CompareTo(S7TiaDataBlock other)
		{
			// Quotes are removed so that quoted and unquoted names sort together, and numbers
			// inside names compare by value.
			return  StringNumericComparer.Compare(this.Name.Replace("\"", ""), other.Name.Replace("\"", ""));
		}
	}


	///<summary>Corresponding to PublicInterface/Interface XML nodes</summary>
	internal class S7TiaVar
	{
		public string Name;
		public string Operand;
		public string Type;
		public List<S7LocalizedComment> Comments;

		public S7TiaVar(string name)
		{
			Name = name;
		}
	}


	///<summary>Corresponding to name XML nodes</summary>
	internal class S7LocalizedComment
	{
		public int LangId;
		public string Comment;

		public S7LocalizedComment(int lcid, string comment)
		{
			LangId = lcid;
            Comment = comment;
		}
	}

    ///<summary>Corresponding to content of xml ProgramRef nodes</summary>
    ///<remarks>This only occurs in S7ProgramRef call nodes
    /// ProgRef = Program Reference</remarks>
	internal class S7ProgramRef
	{
		public string ProgramName;
		public int ProgramID;
		public string CpuName;
		public int CpuID;
		public int UnitID;
		public int ObjTyp;
		public string StationName;
		public int StationID;
		public ArrayList Programs;

		public S7ProgramRef(string name, int id)
		{
			ProgramName = name;
			ProgramID = id;
			CpuName = string.Empty;
			StationName = string.Empty;
			Programs = new ArrayList();
            // -1 means the id has not been resolved yet.
            CpuID = -1;
            UnitID = -1;
            StationID = -1;
		}
	}

    ///<summary>Corresponding to content of xml Device node</summary>
    /// Used to relation between CPU and hardware modules
    internal class HWRef
    {
        public string Name;
        public int Id;

        public HWRef(string name, int id) { Name = name; Id = id; }
    }
}
