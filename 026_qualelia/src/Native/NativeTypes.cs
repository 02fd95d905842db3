// Native types of the S7 address book module that its functions reach only through pointers. The layouts
// that the module's managed parts read by member are given here; the rest are opaque blocks.
using System;
using System.Runtime.InteropServices;

/// <summary>The generator instance (88 bytes): its managed state, the error log, and the progress mapping.</summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
internal struct CS7AdbGen
{
    /// <summary>GCHandle of the generator's managed state.</summary>
    [FieldOffset(0)] public IntPtr State;
    /// <summary>The error log (see ErrorState), at offset 16 as WriteErrorMessage expects.</summary>
    [FieldOffset(16)] public ErrorState Log;
    [FieldOffset(72)] public int ProgressOffset;
    [FieldOffset(76)] public float ProgressScale;
}

/// <summary>A log writer: GCHandle of a .NET TextWriter, or zero when no log file is open.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ErrorState { public IntPtr Writer; }

/// <summary>A symbol table: GCHandle of the .NET dictionary of the S_CONN entries it owns (by name), and their count at offset 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct CSymTable { [FieldOffset(0)] public IntPtr Entries; [FieldOffset(8)] public int Count; }

/// <summary>A connection (symbol) entry: name, address, comment as 32-bit string block addresses, and the data type.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct S_CONN
{
    public int Name, Address, Comment, Type;
    internal struct connLessThan { }
}

[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct StringData { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CStringBuffer { }
internal struct StringHandle { public IntPtr String; }
internal struct DbRecord { internal struct dbLessThan { } internal struct dbNrLessThan { } }
internal struct S_FB { internal struct fbLessThan { } }
internal struct S_PLAN { internal struct planLessThan { } }
internal struct CS7SclFile { }
/// <summary>An open file of the module: GCHandle of its .NET stream.</summary>
internal struct CInputFile { public IntPtr Stream; }
internal struct CSclFile { public IntPtr Stream; }
internal struct ResourceHolder { public IntPtr Stream; }
internal struct ContainerHead { public IntPtr Handle; }
internal struct TreeNode { }
internal struct TreeBase { }
internal struct TreeHolder { }
internal struct TreeAllocator { }
internal struct TreeIterator { public IntPtr Node; }
internal struct NodeAllocator { }
internal struct Allocator { }
internal struct AllocatedPair { }
internal struct ComparerPair { }
internal struct ConstIterator { public IntPtr Ptr; }
internal struct PointerIterator { public IntPtr Ptr; }
internal struct IteratorValue { public IntPtr Ptr; }
internal struct IteratorConst { public IntPtr Ptr; }
internal struct HandleBase { }
internal struct LocaleHandle { }
internal struct VectorBase { }
internal struct VectorAllocator { }
internal struct VectorAllocHolder { }
internal struct VectorHolder { }
internal struct VectorIterator { public IntPtr Ptr; }
internal struct VectorIteratorPtr { public IntPtr Ptr; }
internal struct ReverseIteratorBase { }
internal struct RangePair { }
internal struct LongOffset { public long Base, Offset; }
internal struct DwHolder { }
internal struct CopyTag { }
internal struct MoveTag { }
internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _variant_t { }
internal static class aa { internal struct __clr_placement_new_t { } }
internal static class ad { internal struct __clr_placement_new_t { } }
