// The C and C++ runtime functions the module's own functions call (memory, strings, trees, vectors, locale,
// exceptions), done with .NET. The layouts are those the module's functions use: strings keep 16 characters
// inline with the size at offset 16 and the capacity at 20; tree nodes are 20 bytes (left 0, parent 4,
// right 8, colour 12, head flag 13, value 16); vectors hold first, last and end of storage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

internal unsafe partial class Module1
{
    static readonly Encoding Ansi = Encoding.GetEncoding(1252);

    // ---- memory
    internal static void* @new(uint size)
    {
        return Marshal.AllocHGlobal((int)Math.Max(size, 1u)).ToPointer();
    }

    internal static void delete(void* ptr, uint size)
    {
        if (ptr != null)
            Marshal.FreeHGlobal((IntPtr)ptr);
    }

    /// <summary>Allocation of large blocks (4096 bytes and more).</summary>
    internal static void* bbr(uint size)
    {
        return @new(size);
    }

    /// <summary>An array size that cannot be allocated.</summary>
    internal static void bbq()
    {
        throw new OutOfMemoryException("bad array new length");
    }

    /// <summary>A tree that would grow past its maximum size.</summary>
    internal static void aqr()
    {
        throw new InvalidOperationException("map/set too long");
    }

    internal static void* memmove(void* dest, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dest, count, count);
        return dest;
    }

    internal static int strcpy_s(sbyte* dest, uint size, sbyte* src)
    {
        uint i = 0;
        for (; i < size; i++)
        {
            dest[i] = src[i];
            if (src[i] == 0)
                return 0;
        }
        // too small: the C library empties the destination and reports ERANGE
        if (size > 0)
            dest[0] = 0;
        return 34;
    }

    internal static void Mshl_Context_Free(void* ptr)
    {
        if (ptr != null)
            Marshal.FreeHGlobal((IntPtr)ptr);
    }

    // String blocks of connection entries live at 32-bit addresses (the entries keep them in int fields);
    // a 64-bit process takes them from a pool mapped below 4 GB.
    static readonly Dictionary<uint, Stack<int>> lowFree = new Dictionary<uint, Stack<int>>();
    static readonly Dictionary<int, uint> lowSizes = new Dictionary<int, uint>();
    static long lowNext, lowEnd;

    internal static sbyte* cib(uint size)
    {
        if (IntPtr.Size == 4)
            return (sbyte*)@new(size);
        size = (size + 7u) & ~7u;
        lock (lowFree)
        {
            Stack<int> free;
            if (lowFree.TryGetValue(size, out free) && free.Count > 0)
                return (sbyte*)(uint)free.Pop();
            if (lowNext + size > lowEnd)
            {
                const int chunk = 1 << 20;
                // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_32BIT
                IntPtr block = mmap(IntPtr.Zero, (UIntPtr)chunk, 3, 0x62, -1, IntPtr.Zero);
                if (block == new IntPtr(-1) || (ulong)block.ToInt64() + chunk > uint.MaxValue)
                    throw new OutOfMemoryException("no memory below 4 GB for connection strings");
                lowNext = block.ToInt64();
                lowEnd = lowNext + chunk;
            }
            int address = (int)(uint)lowNext;
            lowNext += size;
            lowSizes[address] = size;
            return (sbyte*)(uint)address;
        }
    }

    internal static void cia(long address)
    {
        if (address == 0)
            return;
        if (IntPtr.Size == 4)
        {
            delete((void*)(int)address, 0);
            return;
        }
        lock (lowFree)
        {
            uint size;
            if (!lowSizes.TryGetValue((int)address, out size))
                return;
            Stack<int> free;
            if (!lowFree.TryGetValue(size, out free))
                lowFree[size] = free = new Stack<int>();
            free.Push((int)address);
        }
    }

    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    // ---- strings
    static sbyte* Chars(StringData* s)
    {
        return *(uint*)((byte*)s + 20) >= 16u ? *(sbyte**)s : (sbyte*)s;
    }

    /// <summary>Empty string: size 0, inline capacity 15.</summary>
    static void InitString(StringData* s)
    {
        *(uint*)((byte*)s + 16) = 0;
        *(uint*)((byte*)s + 20) = 15;
        *(sbyte*)s = 0;
    }

    /// <summary>Assigns count characters (the source may lie inside the string itself).</summary>
    internal static StringData* bce(StringData* s, sbyte* text, uint count)
    {
        uint capacity = *(uint*)((byte*)s + 20);
        if (count > capacity)
        {
            sbyte* block = (sbyte*)@new(count + 1);
            memmove(block, text, count);
            if (capacity >= 16u)
                delete(*(sbyte**)s, capacity + 1);
            *(sbyte**)s = block;
            *(uint*)((byte*)s + 20) = count;
        }
        else
            memmove(Chars(s), text, count);
        *(uint*)((byte*)s + 16) = count;
        Chars(s)[count] = 0;
        return s;
    }

    internal static void azp(StringData* s, sbyte* text, uint count)
    {
        bce(s, text, count);
    }

    /// <summary>Shortens the string to newSize characters.</summary>
    internal static void aug(StringData* s, uint newSize)
    {
        if (newSize < *(uint*)((byte*)s + 16))
        {
            *(uint*)((byte*)s + 16) = newSize;
            Chars(s)[newSize] = 0;
        }
    }

    /// <summary>Appends a zero-terminated text.</summary>
    internal static void ssadd(StringData* s, sbyte* text)
    {
        uint size = *(uint*)((byte*)s + 16);
        uint add = 0;
        while (text[add] != 0)
            add++;
        byte[] joined = new byte[size + add];
        Marshal.Copy((IntPtr)Chars(s), joined, 0, (int)size);
        Marshal.Copy((IntPtr)text, joined, (int)size, (int)add);
        fixed (byte* p = joined)
            bce(s, (sbyte*)p, size + add);
    }

    /// <summary>Index of ch at or after offset, or uint.MaxValue.</summary>
    internal static uint bfm(StringData* s, sbyte ch, uint offset)
    {
        sbyte* chars = Chars(s);
        uint size = *(uint*)((byte*)s + 16);
        for (uint i = offset; i < size; i++)
            if (chars[i] == ch)
                return i;
        return uint.MaxValue;
    }

    /// <summary>Index of the last ch at or before start (uint.MaxValue: from the end), or uint.MaxValue.</summary>
    internal static uint bme(sbyte* chars, uint size, uint start, sbyte ch)
    {
        if (size == 0)
            return uint.MaxValue;
        uint i = Math.Min(start, size - 1);
        while (true)
        {
            if (chars[i] == ch)
                return i;
            if (i-- == 0)
                return uint.MaxValue;
        }
    }

    /// <summary>Three-way comparison of two character ranges, bytes unsigned, the shorter first on a tie.</summary>
    internal static int bwv(sbyte* left, uint leftSize, sbyte* right, uint rightSize)
    {
        uint n = Math.Min(leftSize, rightSize);
        for (uint i = 0; i < n; i++)
            if ((byte)left[i] != (byte)right[i])
                return (byte)left[i] < (byte)right[i] ? -1 : 1;
        return leftSize < rightSize ? -1 : leftSize > rightSize ? 1 : 0;
    }

    static string ToManaged(StringData* s)
    {
        return new string(Chars(s), 0, (int)*(uint*)((byte*)s + 16), Ansi);
    }

    static void Assign(StringData* s, string text)
    {
        byte[] bytes = Ansi.GetBytes(text);
        fixed (byte* p = bytes)
            bce(s, (sbyte*)p, (uint)bytes.Length);
    }

    /// <summary>Removes trailing white space.</summary>
    internal static CStringBuffer* TrimTrailingWhiteSpace(CStringBuffer* str)
    {
        Assign((StringData*)str, ToManaged((StringData*)str).TrimEnd());
        return str;
    }

    /// <summary>Removes leading white space.</summary>
    internal static CStringBuffer* TrimLeadingWhiteSpace(CStringBuffer* str)
    {
        Assign((StringData*)str, ToManaged((StringData*)str).TrimStart());
        return str;
    }

    // printf-style formatting into a string (%d %i %u %x %X %s %c %%, with flags, width and precision)
    internal static void chc(CStringBuffer* str, sbyte* format, int value) { Format(str, format, value); }
    internal static void chc(CStringBuffer* str, sbyte* format, int value1, int value2) { Format(str, format, value1, value2); }
    internal static void chc(CStringBuffer* str, sbyte* format, sbyte* value) { Format(str, format, new string(value, 0, Strlen(value), Ansi)); }
    internal static void chc(CStringBuffer* str, sbyte* format, sbyte* value1, sbyte* value2)
    {
        Format(str, format, new string(value1, 0, Strlen(value1), Ansi), new string(value2, 0, Strlen(value2), Ansi));
    }

    static int Strlen(sbyte* s)
    {
        int n = 0;
        while (s[n] != 0)
            n++;
        return n;
    }

    static void Format(CStringBuffer* str, sbyte* format, params object[] args)
    {
        string fmt = new string(format, 0, Strlen(format), Ansi);
        StringBuilder sb = new StringBuilder();
        int arg = 0;
        for (int i = 0; i < fmt.Length; i++)
        {
            if (fmt[i] != '%' || i + 1 >= fmt.Length)
            {
                sb.Append(fmt[i]);
                continue;
            }
            int start = ++i;
            while (i < fmt.Length && "-+ #0123456789.lhI".IndexOf(fmt[i]) >= 0)
                i++;
            if (i >= fmt.Length)
                break;
            char conv = fmt[i];
            if (conv == '%')
            {
                sb.Append('%');
                continue;
            }
            string spec = fmt.Substring(start, i - start).TrimEnd('l', 'h', 'I');
            bool left = spec.StartsWith("-");
            bool zero = spec.TrimStart('-', '+', ' ', '#').StartsWith("0");
            string[] wp = spec.TrimStart('-', '+', ' ', '#').Split('.');
            int width = 0, precision = -1;
            int.TryParse(wp[0], out width);
            if (wp.Length > 1 && !int.TryParse(wp[1], out precision))
                precision = 0;
            object value = arg < args.Length ? args[arg++] : null;
            string text;
            switch (conv)
            {
                case 'd': case 'i': text = Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture); break;
                case 'u': text = unchecked((uint)Convert.ToInt32(value)).ToString(CultureInfo.InvariantCulture); break;
                case 'x': text = Convert.ToInt32(value).ToString("x"); break;
                case 'X': text = Convert.ToInt32(value).ToString("X"); break;
                case 'c': text = ((char)(byte)Convert.ToInt32(value)).ToString(); break;
                default: text = Convert.ToString(value, CultureInfo.InvariantCulture); if (precision >= 0 && text.Length > precision) text = text.Substring(0, precision); break;
            }
            if (text.Length < width)
                text = left ? text.PadRight(width) : text.PadLeft(width, zero && conv != 's' ? '0' : ' ');
            sb.Append(text);
        }
        Assign((StringData*)str, sb.ToString());
    }

    // ---- locale: a locale holds its implementation at offset 4, which stands for the ctype facet of the
    // current culture; the implementation block counts its references.
    static int* globalLocaleImpl;
    static readonly object localeLock = new object();

    internal static void* cih(bool addReference)
    {
        lock (localeLock)
        {
            if (globalLocaleImpl == null)
            {
                globalLocaleImpl = (int*)@new(4);
                *globalLocaleImpl = 1;
            }
            if (addReference)
                ++*globalLocaleImpl;
            return globalLocaleImpl;
        }
    }

    /// <summary>Destroys a locale: drops its reference to the implementation.</summary>
    internal static void bkj(std.locale* locale)
    {
        int* impl = (int*)locale->Impl;
        if (impl != null)
            lock (localeLock)
                --*impl;
        locale->Impl = IntPtr.Zero;
    }

    /// <summary>The ctype facet of a locale.</summary>
    internal static void* bjv(std.locale* locale)
    {
        return locale->Impl != IntPtr.Zero ? locale->Impl.ToPointer() : cih(false);
    }

    static char ToChar(sbyte ch)
    {
        return Ansi.GetChars(new[] { (byte)ch })[0];
    }

    /// <summary>Lower case of ch in the current culture.</summary>
    internal static sbyte cig(void* ctype, sbyte ch)
    {
        byte[] lower = Ansi.GetBytes(new[] { char.ToLower(ToChar(ch), CultureInfo.CurrentCulture) });
        return lower.Length == 1 ? (sbyte)lower[0] : ch;
    }

    /// <summary>Whether ch has any of the classes in mask (1 upper, 2 lower, 4 digit, 8 space, 0x10 punct,
    /// 0x20 control, 0x40 blank, 0x80 hex digit, 0x100 alpha).</summary>
    internal static bool cij(void* ctype, int mask, sbyte ch)
    {
        char c = ToChar(ch);
        int classes = (char.IsUpper(c) ? 1 : 0) | (char.IsLower(c) ? 2 : 0) | (char.IsDigit(c) ? 4 : 0)
            | (char.IsWhiteSpace(c) ? 8 : 0) | (char.IsPunctuation(c) || char.IsSymbol(c) ? 0x10 : 0)
            | (char.IsControl(c) ? 0x20 : 0) | (c == ' ' || c == '\t' ? 0x40 : 0)
            | (Uri.IsHexDigit(c) ? 0x80 : 0) | (char.IsLetter(c) ? 0x100 : 0);
        return (classes & mask) != 0;
    }

    // ---- trees (the module's std::set/map of DbRecord*, S_FB* and S_CONN*)
    static byte* Node(void* n, int offset) { return *(byte**)((byte*)n + offset); }
    static bool IsHead(void* n) { return *((sbyte*)n + 13) != 0; }

    internal static void* bhe(NodeAllocator* allocator, uint count)
    {
        return AllocateNodes((std.ko*)allocator, count);
    }

    internal static TreeNode* bgu(NodeAllocator* allocator)
    {
        return (TreeNode*)AllocateTreeHead((std.ko*)allocator);
    }

    internal static void bge(TreeBase* tree, NodeAllocator* allocator, TreeNode* root)
    {
        DestroyTreeNodes((std.el*)tree, (std.ko*)allocator, (std.ek*)root);
    }

    /// <summary>Destroys a tree: its nodes and its head.</summary>
    internal static void bgf(TreeBase* tree, NodeAllocator* allocator)
    {
        TreeNode* head = *(TreeNode**)tree;
        if (head == null)
            return;
        ClearTreeNodes((TreeHolder*)tree);
        delete(head, 20u);
        *(TreeNode**)tree = null;
    }

    internal static void bur(std.el* tree, std.ko* allocator)
    {
        bgf((TreeBase*)tree, (NodeAllocator*)allocator);
    }

    internal static void cbn(std.rd* tree, std.rf* allocator)
    {
        bgf((TreeBase*)tree, (NodeAllocator*)allocator);
    }

    internal static std.rc* cbr(std.rf* allocator)
    {
        return (std.rc*)AllocateTreeHead((std.ko*)allocator);
    }

    /// <summary>Finds key in a tree of DbRecord pointers ordered by name; the head when absent.</summary>
    internal static TreeNode* blv(TreeHolder* tree, DbRecord** key)
    {
        byte* head = *(byte**)tree;
        byte* where = head;
        for (byte* node = Node(head, 4); !IsHead(node);)
        {
            if (IsLessDb(null, *(DbRecord**)(node + 16), *key))
                node = Node(node, 8);
            else
            {
                where = node;
                node = Node(node, 0);
            }
        }
        if (where == head || IsLessDb(null, *key, *(DbRecord**)(where + 16)))
            return (TreeNode*)head;
        return (TreeNode*)where;
    }

    /// <summary>Finds key in a tree of connection entries ordered by name; the head when absent.</summary>
    internal static std.rc* cbl(std.rb* tree, S_CONN** key)
    {
        byte* head = *(byte**)tree;
        byte* where = head;
        for (byte* node = Node(head, 4); !IsHead(node);)
        {
            if (ConnLess(*(S_CONN**)(node + 16), *key))
                node = Node(node, 8);
            else
            {
                where = node;
                node = Node(node, 0);
            }
        }
        if (where == head || ConnLess(*key, *(S_CONN**)(where + 16)))
            return (std.rc*)head;
        return (std.rc*)where;
    }

    static bool ConnLess(S_CONN* a, S_CONN* b)
    {
        sbyte* x = (sbyte*)a->Name, y = (sbyte*)b->Name;
        return bwv(x, (uint)Strlen(x), y, (uint)Strlen(y)) < 0;
    }

    /// <summary>Moves a tree iterator to the next node in order.</summary>
    internal static void cbg(std.re* it)
    {
        byte* node = *(byte**)it;
        if (IsHead(node))
            return;
        byte* next = Node(node, 8);
        if (!IsHead(next))
        {
            while (!IsHead(Node(next, 0)))
                next = Node(next, 0);
        }
        else
        {
            for (next = Node(node, 4); !IsHead(next) && node == Node(next, 8); next = Node(next, 4))
                node = next;
        }
        *(byte**)it = next;
    }

    // ---- vectors (first, last, end of storage)
    /// <summary>Appends a CS7SclFile pointer, growing the storage by half.</summary>
    internal static void bnw(VectorBase* vector, CS7SclFile** value)
    {
        CS7SclFile*** slots = (CS7SclFile***)vector;
        CS7SclFile* item = *value;
        if (slots[1] == slots[2])
        {
            uint size = (uint)(slots[1] - slots[0]);
            uint capacity = size == 0 ? 1u : ComputeVectorGrowth(vector, size + 1);
            CS7SclFile** array = (CS7SclFile**)@new(capacity * (uint)sizeof(void*));
            if (size > 0)
                memmove(array, slots[0], size * (uint)sizeof(void*));
            if (slots[0] != null)
                delete(slots[0], 0);
            slots[0] = array;
            slots[1] = array + size;
            slots[2] = array + capacity;
        }
        *slots[1] = item;
        slots[1]++;
    }

    /// <summary>Releases a vector's storage and empties it.</summary>
    internal static void bse(VectorBase* vector)
    {
        void** slots = (void**)vector;
        if (slots[0] != null)
            delete(slots[0], 0);
        slots[0] = slots[1] = slots[2] = null;
    }

    internal static void buk(std.ih* vector)
    {
        bse((VectorBase*)vector);
    }

    // ---- files held by the module: a GCHandle of a .NET stream
    static void CloseHeld(IntPtr* handle)
    {
        if (*handle == IntPtr.Zero)
            return;
        IDisposable stream = GCHandle.FromIntPtr(*handle).Target as IDisposable;
        if (stream != null)
            stream.Dispose();
    }

    internal static void bkq(CInputFile* file) { CloseHeld(&file->Stream); }
    internal static void bky(ResourceHolder* holder) { CloseHeld(&holder->Stream); }
    internal static void bwz(CSclFile* file) { CloseHeld(&file->Stream); }

    /// <summary>Releases the handle of a closed file.</summary>
    internal static void cgm(ContainerHead* head)
    {
        if (head->Handle != IntPtr.Zero)
            GCHandle.FromIntPtr(head->Handle).Free();
        head->Handle = IntPtr.Zero;
    }

    // ---- exceptions
    internal static void __ExceptionPtrDestroy(void* ptr)
    {
        std.exception_ptr* e = (std.exception_ptr*)ptr;
        if (e->Handle != IntPtr.Zero)
            GCHandle.FromIntPtr(e->Handle).Free();
        e->Handle = IntPtr.Zero;
    }

    internal static void __ExceptionPtrCopy(void* target, void* source)
    {
        std.exception_ptr* s = (std.exception_ptr*)source;
        ((std.exception_ptr*)target)->Handle = s->Handle == IntPtr.Zero ? IntPtr.Zero
            : GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(s->Handle).Target));
    }

    internal static void _com_issue_error(int hr)
    {
        Marshal.ThrowExceptionForHR(hr);
    }

    // ---- Windows
    [DllImport("oleaut32.dll")]
    static extern void VariantInit(tagVARIANT* variant);

    [DllImport("oleaut32.dll")]
    static extern int VariantCopy(tagVARIANT* target, tagVARIANT* source);

    [DllImport("kernel32.dll")]
    static extern uint FormatMessageA(uint flags, void* source, uint messageId, uint languageId, sbyte* buffer, uint size, sbyte** arguments);

    [DllImport("user32.dll")]
    static extern int MessageBoxA(HWND__* hWnd, sbyte* text, sbyte* caption, uint type);
}
