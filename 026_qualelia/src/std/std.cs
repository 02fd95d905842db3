// The C++ standard library types the module's functions name. They are reached only through pointers and
// laid out by those functions; the work on them is done by .NET (see Module1.Runtime.cs).
using System;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>A locale: its implementation (see Module1.cih) at offset 4.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct locale { [FieldOffset(4)] public IntPtr Impl; }
    /// <summary>An exception_ptr: GCHandle of the .NET exception it holds.</summary>
    internal struct exception_ptr { public IntPtr Handle; public IntPtr Reserved; }
    internal struct _Container_base0 { }
    internal struct _Iterator_base12 { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct ds { }
    internal struct dz { }
    internal struct ek { }
    internal struct el { }
    internal struct ih { }
    internal struct iq { }
    internal struct iu { }
    internal struct kn { }
    internal struct ko { }
    internal struct kp { }
    internal struct kr { }
    internal struct ks { }
    internal struct ku { }
    internal struct kv { }
    internal struct kz { }
    internal struct ml { }
    internal struct mm { }
    internal struct of { }
    internal struct oi { internal struct _Bxty { } }
    internal struct om { }
    internal struct qz { }
    internal struct ra { }
    internal struct rb { }
    internal struct rc { }
    internal struct rd { }
    internal struct re { }
    internal struct rf { }
    internal struct rg { }
    internal struct ri { }
}
