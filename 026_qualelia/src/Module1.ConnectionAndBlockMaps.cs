/*
 * Manages connection records whose three C strings (name, address, comment) sit at offsets 0, 4
 * and 8 and whose type number sits at offset 12: InitConnection fills a record, the Set methods
 * replace one string by releasing the old buffer first, and DestroyConnection releases all three.
 * String helpers share one layout, in which offset 16 holds the length used for searching and
 * comparing and offset 20 picks whether the characters are stored inline or behind the pointer at
 * offset 0. Comparison, prefix and substring routines are built on that layout. Tree helpers
 * allocate 20-byte nodes, build a head node that links to itself and is marked at bytes 12 and 13,
 * and free trees by following offsets 8 and 0 until they reach that mark; a second set repeats
 * this for the connection map. The rest are pass-through wrappers for Win32 message calls, COM
 * variant copying and HRESULT checks, plus identity casts and empty hooks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Passes every argument unchanged to the ANSI FormatMessageA and returns its result.
    /// </summary>
    internal static unsafe uint FormatSystemMessage(uint dwFlags, void* pSrc, uint dwMsgId, uint dwLangId, sbyte* pBuf, uint nSize, sbyte** vlArgs)
    {
        return FormatMessageA(dwFlags, pSrc, dwMsgId, dwLangId, pBuf, nSize, vlArgs);
    }

    /// <summary>
    /// Shows an ANSI message box through MessageBoxA and returns the button code it reports.
    /// </summary>
    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        return MessageBoxA(hWnd, lpText, lpCaption, uType);
    }

    /// <summary>
    /// Builds self from the characters and length of _Right through bce. The characters are inline
    /// when the value at offset 20 is below 16, and behind the pointer at offset 0 otherwise.
    /// </summary>
    internal static unsafe StringData* CopyStringObject(StringData* self, StringData* _Right)
    {
        sbyte* baseAddr;
        if ((uint)(*(int*)((byte*)_Right + 20)) >= 16u)
        {
            baseAddr = (sbyte*)(*(int*)_Right);
        }
        else
        {
            baseAddr = (sbyte*)_Right;
        }
        // The length handed on is the value at offset 16, so embedded zero bytes are copied as
        // well.
        return bce(self, baseAddr, (uint)(*(int*)((byte*)_Right + 16)));
    }

    /// <summary>
    /// The record is 16 bytes, matching the size DestroyConnection deletes. Each string is copied
    /// into its own buffer of length + 1 bytes, so the caller keeps ownership of the strings it
    /// passed in.
    /// </summary>
    internal static unsafe S_CONN* InitConnection(S_CONN* self, sbyte* name, sbyte* addr, sbyte* comm, int type)
    {
        var target = self;
        *(int*)((byte*)target + 12) = type;
        var s = name;
        while (*s != 0)
        {
            s++;
        }
        // The length is found by scanning to the terminating zero. For example, "srv1" gives 4, so
        // 5 bytes are requested from cib.
        var num = (int)(s - name);
        var ptr = cib((uint)(num + 1));
        *(int*)target = (int)ptr;
        strcpy_s((sbyte*)ptr, (uint)(num + 1), name);
        *(int*)((byte*)target + 4) = 0;
        // The address slot is zeroed on the line above because SetConnectionAddress hands any
        // nonzero old value to cia; without the zeroing, leftover memory would be treated as a
        // buffer to release.
        SetConnectionAddress(target, addr);
        var e = comm;
        while (*e != 0)
        {
            e++;
        }
        var num2 = (int)(e - comm);
        var ptr2 = cib((uint)(num2 + 1));
        *(int*)((byte*)target + 8) = (int)ptr2;
        strcpy_s((sbyte*)ptr2, (uint)(num2 + 1), comm);
        return target;
    }

    /// <summary>
    /// Releases the three string buffers but leaves their pointers in place, so the record must not
    /// be read or released again afterwards.
    /// </summary>
    internal static unsafe void FreeConnectionStrings(S_CONN* self)
    {
        cia(*(int*)self);
        cia(*(int*)((byte*)self + 4));
        cia(*(int*)((byte*)self + 8));
    }

    /// <summary>
    /// Releases the current name buffer only when its pointer is nonzero. Then the new name is
    /// copied into a fresh buffer of length + 1 bytes.
    /// </summary>
    internal static unsafe void SetConnectionName(S_CONN* self, sbyte* name)
    {
        var num = (uint)(*(int*)self);
        if (num != 0)
        {
            cia(num);
        }
        var s = name;
        while (*s != 0)
        {
            s++;
        }
        var num2 = (int)(s - name);
        var ptr = cib((uint)(num2 + 1));
        *(int*)self = (int)ptr;
        strcpy_s((sbyte*)ptr, (uint)(num2 + 1), name);
    }

    internal static unsafe void SetConnectionAddress(S_CONN* self, sbyte* addr)
    {
        var num = (uint)(*(int*)((byte*)self + 4));
        if (num != 0U)
        {
            cia(num);
        }
        var s = addr;
        while (*s != 0)
        {
            s++;
        }
        var num2 = (int)(s - addr);
        // The buffer is sized for the full input plus a terminator, so the shorter stripped result
        // always fits.
        var ptr = cib((uint)(num2 + 1));
        *(int*)((byte*)self + 4) = (int)ptr;
        var s2 = (sbyte*)ptr;
        var i = 0;
        // Only non-space bytes advance the write pointer s2. The terminator written after the loop
        // closes the copy at the number of bytes actually kept.
        while (i < num2)
        {
            var num3 = *(addr + i);
            if (num3 != 32)
            {
                *s2 = num3;
                s2++;
            }
            i++;
        }
        *s2 = 0;
    }

    /// <summary>
    /// Works like SetConnectionName, but for the comment slot at offset 8.
    /// </summary>
    internal static unsafe void SetConnectionComment(S_CONN* self, sbyte* comment)
    {
        var num = (uint)(*(int*)((byte*)self + 8));
        if (num != 0)
        {
            cia(num);
        }
        var e = comment;
        while (*e != 0)
        {
            e++;
        }
        var num2 = (int)(e - comment);
        var ptr = cib((uint)(num2 + 1));
        *(int*)((byte*)self + 8) = (int)ptr;
        strcpy_s((sbyte*)ptr, (uint)(num2 + 1), comment);
    }

    /// <summary>
    /// Copies the type number directly. Each string goes through its Set method, so self's old
    /// buffers are released and self gets its own copies instead of sharing src's pointers. The
    /// address passes through SetConnectionAddress again, which removes any spaces.
    /// </summary>
    internal static unsafe void CopyConnection(S_CONN* self, S_CONN* src)
    {
        *(int*)((byte*)self + 12) = *(int*)((byte*)src + 12);
        SetConnectionName(self, (sbyte*)(*(int*)src));
        SetConnectionAddress(self, (sbyte*)(*(int*)((byte*)src + 4)));
        SetConnectionComment(self, (sbyte*)(*(int*)((byte*)src + 8)));
    }

    internal static unsafe sbyte* GetConnectionTypeName(S_CONN* self)
    {
        // The type number at offset 12 is turned into a display name by GetTypeName.
        return GetTypeName(*(int*)((byte*)self + 12));
    }

    /// <summary>
    /// Always releases the strings. Bit 0 of flags decides whether the 16-byte record itself is
    /// also deleted. The pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DestroyConnection(S_CONN* self, uint flags)
    {
        FreeConnectionStrings(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self, 16u);
        }
        return (void*)self;
    }

    /// <summary>
    /// Orders records by the string stored at the start of each record, using CompareStrings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessDb(DbRecord.dbLessThan* self, DbRecord* d1, DbRecord* d2)
    {
        return CompareStrings((StringData*)d1, (StringData*)d2) < 0;
    }

    /// <summary>
    /// Orders records by the integer at byte offset 48 rather than by their leading string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessDbByNumber(DbRecord.dbNrLessThan* self, DbRecord* d1, DbRecord* d2)
    {
        return *(int*)((byte*)d1 + 48) < *(int*)((byte*)d2 + 48);
    }

    /// <summary>
    /// Orders by the string at the start of each record, like IsLessDb.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessFb(S_FB.fbLessThan* self, S_FB* f1, S_FB* f2)
    {
        return CompareStrings((StringData*)f1, (StringData*)f2) < 0;
    }

    internal static unsafe void ClearMapNodes(std.kn* self)
    {
        bur((std.el*)self, (std.ko*)self);
    }

    /// <summary>
    /// Orders by the string at the start of each record.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessPlan(S_PLAN.planLessThan* self, S_PLAN* p1, S_PLAN* p2)
    {
        return CompareStrings((StringData*)p1, (StringData*)p2) < 0;
    }

    /// <summary>
    /// Zeroes the head pointer and the count at offset 4 first, so the object is in a known state
    /// before AllocateTreeHead installs a new self-linked head node.
    /// </summary>
    internal static unsafe std.kn* InitTreeHead(std.kn* self)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)target = (int)AllocateTreeHead((std.ko*)target);
        return target;
    }

    /// <summary>
    /// Frees every node reachable from the pointer at the head's offset 4. Then all three head
    /// links are pointed back at the head and the count at offset 4 is set to 0, leaving an empty
    /// tree that is still usable.
    /// </summary>
    internal static unsafe void ResetTreeNodes(std.dz* self)
    {
        var ptr = (std.ek*)(*(int*)self);
        DestroyTreeNodes((std.el*)self, (std.ko*)self, (std.ek*)(*(int*)((byte*)ptr + 4)));
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(int*)((byte*)self + 4) = 0;
    }

    internal static unsafe void ClearTreeStorage(std.dz* self)
    {
        bur((std.el*)self, (std.ko*)self);
    }

    /// <summary>
    /// Copies the first field into the second, so both start at the same value.
    /// </summary>
    internal static unsafe void SetIteratorHead(std.ih* self)
    {
        *(int*)((byte*)self + 4) = *(int*)self;
    }

    internal static unsafe void ResetIteratorList(std.ih* self)
    {
        buk(self);
    }

    /// <summary>
    /// Sets all three pointer-sized fields to zero.
    /// </summary>
    internal static unsafe std.ih* InitIteratorList(std.ih* self)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)((byte*)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// Looks up ch in the active characters, searching the whole length at offset 16. The
    /// uint.MaxValue "not found" result from bme becomes -1.
    /// </summary>
    internal static unsafe int FindChar(CStringBuffer* self, sbyte ch)
    {
        var ptr = (sbyte*)self;
        if ((uint)(*(int*)((byte*)self + 20)) >= 16u)
        {
            ptr = (sbyte*)(*(int*)self);
        }
        var num = bme(ptr, (uint)(*(int*)((byte*)self + 16)), uint.MaxValue, ch);
        var result = (num != uint.MaxValue) ? (int)num : -1;
        return result;
    }

    /// <summary>
    /// Compares szSub with the start of the buffer one byte at a time and returns 0 at the first
    /// mismatch. It returns 1 when either string ends without a mismatch, and also when szSub is
    /// empty.
    /// </summary>
    internal static unsafe int StartsWithString(CStringBuffer* self, sbyte* szSub)
    {
        var ptr = (sbyte*)self;
        if ((uint)(*(int*)((byte*)self + 20)) >= 16u)
        {
            ptr = (sbyte*)(*(int*)self);
        }
        var ptr2 = ptr;
        var num = *szSub;
        if (num != 0)
        {
            // num2 is the distance from the buffer to szSub. Adding it to ptr2 reads the szSub
            // byte at the same index without a second cursor.
            var num2 = (int)(szSub - ptr);
            while (true)
            {
                var num3 = *ptr2;
                if (num3 == 0)
                {
                    break;
                }
                if (num3 != num)
                {
                    return 0;
                }
                ptr2++;
                num = *(ptr2 + num2);
                if (num == 0)
                {
                    break;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Does nothing; nodes are freed elsewhere through delete.
    /// </summary>
    internal static unsafe void ReleaseNode(std.el* self, std.ek* _Ptr)
    {
    }

    /// <summary>
    /// Returns the same address under another pointer type; no offset is added.
    /// </summary>
    internal static unsafe std.ko* AsMapBase(std.dz* self)
    {
        return (std.ko*)self;
    }

    /// <summary>
    /// Sets up the same empty state as InitTreeHead: a zero count and a fresh self-linked head.
    /// </summary>
    internal static unsafe std.dz* InitMapWithComparer(std.dz* self, S_FB.fbLessThan* _Parg)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)target = (int)AllocateTreeHead((std.ko*)target);
        return target;
    }

    internal static unsafe std.ko* AsMapHeader(std.kp* self)
    {
        return (std.ko*)self;
    }

    /// <summary>
    /// Installs a new head node without releasing any existing one, so it must only be called when
    /// the head slot holds nothing to free.
    /// </summary>
    internal static unsafe void ResetMapHead(std.dz* self)
    {
        *(int*)self = (int)AllocateTreeHead((std.ko*)self);
    }

    /// <summary>
    /// Strict less-than on two strings: it is true only when CompareStrings is negative, so equal
    /// strings give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStringLess(StringData* _Left, StringData* _Right)
    {
        return CompareStrings(_Left, _Right) < 0;
    }

    /// <summary>
    /// Stops at any node whose byte at offset 13 is nonzero, which is the mark AllocateTreeHead
    /// sets on the head. The branch at offset 8 is freed by recursion and the loop then continues
    /// along offset 0, so the recursion follows only one link per node. Each node is deleted as a
    /// 20-byte block.
    /// </summary>
    internal static unsafe void DestroyTreeNodes(std.el* self, std.ko* _Al, std.ek* _Rootnode)
    {
        if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            do
            {
                DestroyTreeNodes(self, _Al, (std.ek*)(*(int*)((byte*)_Rootnode + 8)));
                var ptr = _Rootnode;
                // The next pointer is read before delete, because the node's memory cannot be read
                // once it is released.
                _Rootnode = (std.ek*)(*(int*)_Rootnode);
                delete((void*)ptr, 20u);
            } while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
        }
    }

    /// <summary>
    /// Zeroes three pointer-sized fields; the tag only selects this overload.
    /// </summary>
    internal static unsafe std.iq* InitEmptyContainer(std.iq* self, std._Zero_then_variadic_args_t tag)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)((byte*)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// Returns the pointer to the larger value and returns arg1 on ties. For example, when both
    /// point at 5, arg1 comes back.
    /// </summary>
    internal static unsafe int* MaxIntPointer(int* arg1, int* arg2)
    {
        int* result;
        if (*arg2 > *arg1)
        {
            result = arg2;
        }
        else
        {
            result = arg1;
        }
        return result;
    }

    /// <summary>
    /// Zeroes two fields; the comparer and argument pointers are not stored.
    /// </summary>
    internal static unsafe std.kr* InitPairWithValue(std.kr* self, std._One_then_variadic_args_t tag, S_FB.fbLessThan* _Val1, std._Zero_then_variadic_args_t* args)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        return target;
    }

    /// <summary>
    /// Builds one 20-byte node whose three links at offsets 0, 4 and 8 all point to itself, with
    /// bytes 12 and 13 set to 1. DestroyTreeNodes and IsKeyLessThanNode check byte 13 to recognize
    /// this head.
    /// </summary>
    internal static unsafe std.ek* AllocateTreeHead(std.ko* _Al)
    {
        var ptr = AllocateNodes(_Al, 1U);
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(sbyte*)((byte*)ptr + 12) = 1;
        *(sbyte*)((byte*)ptr + 13) = 1;
        return ptr;
    }

    /// <summary>
    /// Returns room for _Count 20-byte nodes. A count above 214748364 goes to bbq first, because
    /// 214748364 × 20 = 4,294,967,280 is the largest multiple of 20 that fits in a uint.
    /// </summary>
    internal static unsafe std.ek* AllocateNodes(std.ko* self, uint _Count)
    {
        if (_Count > 214748364u)
        {
            bbq();
        }
        var num = _Count * 20;
        void* ptr;
        // Requests of 4096 bytes or more go through bbr and smaller nonzero ones through new. A
        // zero count returns null. For example, one node needs 20 bytes and uses new.
        if (num >= 4096u)
        {
            ptr = bbr(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }
        return (std.ek*)ptr;
    }

    /// <summary>
    /// Sets all three pointer-sized fields to zero.
    /// </summary>
    internal static unsafe std.iu* InitVectorPointers(std.iu* self)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)((byte*)target + 8) = 0;
        return target;
    }

    internal static unsafe Allocator* AsSelf(Allocator* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes two fields; the tag only selects this overload.
    /// </summary>
    internal static unsafe std.kp* InitEmptyPair(std.kp* self, std._Zero_then_variadic_args_t tag)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        return target;
    }

    /// <summary>
    /// True only for a node that is not the head (byte 13 is zero) whose string at offset 16 is
    /// less than or equal to the key. The head node always gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsKeyLessThanNode(std.dz* self, std.ek* _Bound, S_FB** _Keyval)
    {
        int result;
        if (*(sbyte*)((byte*)_Bound + 13) == 0 && CompareStrings((StringData*)(*(int*)_Keyval), (StringData*)(*(int*)((byte*)_Bound + 16))) >= 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    /// <summary>
    /// Stores the new pointer and returns the previous one, so the caller takes over the old value.
    /// </summary>
    internal static unsafe std.ek* ExchangeNodePointer(std.ek** _Val, std.ek** _New_val)
    {
        var result = *(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return (std.ek*)result;
    }

    /// <summary>
    /// Deletes one 20-byte node; the allocator argument is not used.
    /// </summary>
    internal static unsafe void DeallocateNode(std.ko* _Al, std.ek* _Ptr)
    {
        var ptr = _Ptr;
        delete((void*)ptr, 20u);
    }

    /// <summary>
    /// Does the same as DeallocateNode.
    /// </summary>
    internal static unsafe void FreeNodeStorage(std.ko* _Al, std.ek* _Ptr)
    {
        var ptr = _Ptr;
        delete((void*)ptr, 20u);
    }

    internal static unsafe S_FB.fbLessThan* AsFbComparer(S_FB.fbLessThan* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AssignNodePointer(std.ek** _Obj, std.ek** source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// Releases the node held at offset 4, if there is one.
    /// </summary>
    internal static unsafe void ReleaseVector(std.ku* self)
    {
        FreeVectorBuffer((std.kv*)self);
    }

    /// <summary>
    /// Returns the held node and clears the slot. After that, FreeVectorBuffer finds null and no
    /// longer deletes it, so the caller now owns the node.
    /// </summary>
    internal static unsafe std.ek* ReleaseBuffer(std.kv* self)
    {
        var result = *(int*)((byte*)self + 4);
        *(int*)((byte*)self + 4) = 0;
        return (std.ek*)result;
    }

    internal static unsafe S_FB** IdentityFbPointer(S_FB** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zeroes both pointer-sized fields.
    /// </summary>
    internal static unsafe std.el* InitNodeList(std.el* self)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        return target;
    }

    internal static unsafe S_FB.fbLessThan* AsFbTree(std.dz* self)
    {
        return (S_FB.fbLessThan*)self;
    }

    /// <summary>
    /// Calls aqr when the count at offset 4 has reached 214748364, the same limit GetMaxNodeCount
    /// reports. This keeps the count from going past the node limit.
    /// </summary>
    internal static unsafe void CheckSizeLimit(std.dz* self)
    {
        if (*(int*)((byte*)self + 4) == 214748364)
        {
            aqr();
        }
    }

    internal static unsafe std.ko* AsAllocator(std.ko* self)
    {
        return self;
    }

    internal static unsafe S_FB** IdentityFbPointerSlot(S_FB** _Val)
    {
        return _Val;
    }

    internal static unsafe void ReleaseVectorStorage(std.kz* self)
    {
        FreeVectorBuffer((std.kv*)self);
    }

    /// <summary>
    /// Deletes the 20-byte node at offset 4 only when that slot is non-null. The slot is not
    /// cleared afterwards.
    /// </summary>
    internal static unsafe void FreeVectorBuffer(std.kv* self)
    {
        var pointer1 = (void*)(uint)(*(int*)((byte*)self + 4));
        if (pointer1 != null)
        {
            delete(pointer1, 20u);
        }
    }

    internal static unsafe S_FB.fbLessThan* AsFbComparerFromPair(std.kr* self)
    {
        return (S_FB.fbLessThan*)self;
    }

    /// <summary>
    /// Matches the count limit in AllocateNodes, whatever tree is passed.
    /// </summary>
    internal static unsafe uint GetMaxNodeCount(std.dz* tree)
    {
        return 214748364u;
    }

    internal static unsafe std.ko* AsAllocatorFromTree(std.dz* self)
    {
        return (std.ko*)self;
    }

    /// <summary>
    /// Matches the count limit in AllocateNodes.
    /// </summary>
    internal static unsafe uint GetMaxAllocCount(std.ko* allocator)
    {
        return 214748364u;
    }

    internal static unsafe std.ko* AsAllocatorFromPair(std.kp* self)
    {
        return (std.ko*)self;
    }

    /// <summary>
    /// Writes a node pointer at offset 0 and a one-byte flag at offset 4.
    /// </summary>
    internal static unsafe std.ks* MakeNodeBoolPair(std.ks* self, std.ek** _Val1, bool* _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(byte*)((byte*)self + 4) = *(byte*)_Val2;
        return self;
    }

    internal static unsafe S_FB** IdentityFbPointerArg(S_FB** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout and effect as MakeNodeBoolPair.
    /// </summary>
    internal static unsafe std.ks* MakeNodeBoolPairCopy(std.ks* self, std.ek** _Val1, bool* _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(byte*)((byte*)self + 4) = *(byte*)_Val2;
        return self;
    }

    internal static unsafe std.ds* IdentityDs(std.ds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe S_FB** IdentityFbPointerVal(S_FB** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    internal static unsafe void NoOpDestroyPointer(std.ko* allocator, S_FB** _Ptr)
    {
    }

    internal static unsafe void NoOpDestroyNodePointer(std.ek** _Obj)
    {
    }

    internal static unsafe std.ek** IdentityNodePointer(std.ek** _Val)
    {
        return _Val;
    }

    internal static unsafe void* AsVoidPointer(std.ek** _It)
    {
        return (void*)_It;
    }

    internal static unsafe std.ek** IdentityNodePointerArg(std.ek** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Like ExchangeNodePointer, but the new value comes through a void pointer slot.
    /// </summary>
    internal static unsafe std.ek* ExchangeNodeVoidPointer(std.ek** _Val, void** _New_val)
    {
        var result = *(int*)_Val;
        *(int*)_Val = *(int*)_New_val;
        return (std.ek*)result;
    }

    /// <summary>
    /// Clears the slot before allocating one node through the allocator pointer stored at offset 0.
    /// Any node already held there is not released first.
    /// </summary>
    internal static unsafe void ReallocateBuffer(std.kv* self)
    {
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 4) = (int)AllocateNodes((std.ko*)(*(int*)self), 1u);
    }

    /// <summary>
    /// Remembers the allocator at offset 0 and starts with an empty node slot.
    /// </summary>
    internal static unsafe std.kv* InitVectorWithAllocator(std.kv* self, std.ko* _Al_)
    {
        var target = self;
        *(int*)target = (int)_Al_;
        *(int*)((byte*)target + 4) = 0;
        return target;
    }

    internal static unsafe std.ek** IdentityNodePointerRef(std.ek** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AssignFbPointer(std.ko* allocator, S_FB** _Ptr, S_FB** source)
    {
        *_Ptr = *source;
    }

    internal static unsafe void AssignNodeSlot(std.ek** _Obj, std.ek** source)
    {
        *_Obj = *source;
    }

    internal static unsafe std.ek** IdentityNodePointerSlot(std.ek** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* AsVoidFbPointer(S_FB** _It)
    {
        return (void*)_It;
    }

    /// <summary>
    /// Three-way comparison: self's active characters and length go first and _Right's go second,
    /// so a negative result means self orders first. Each side chooses inline or pointed-to storage
    /// by its own value at offset 20.
    /// </summary>
    internal static unsafe int CompareStrings(StringData* self, StringData* _Right)
    {
        sbyte* baseAddr;
        if ((uint)(*(int*)((byte*)_Right + 20)) >= 16u)
        {
            baseAddr = (sbyte*)(*(int*)_Right);
        }
        else
        {
            baseAddr = (sbyte*)_Right;
        }
        sbyte* baseAddr2;
        if ((uint)(*(int*)((byte*)self + 20)) >= 16u)
        {
            baseAddr2 = (sbyte*)(*(int*)self);
        }
        else
        {
            baseAddr2 = (sbyte*)self;
        }
        return bwv(baseAddr2, (uint)(*(int*)((byte*)self + 16)), baseAddr, (uint)(*(int*)((byte*)_Right + 16)));
    }

    /// <summary>
    /// Searches from nStart; an index past the valid range makes SearchBytes report not found,
    /// which becomes -1.
    /// </summary>
    internal static unsafe int IndexOfFromStart(CStringBuffer* self, sbyte* szSub, int nStart)
    {
        var num = FindStringAt((StringData*)self, szSub, (uint)nStart);
        return (num != uint.MaxValue) ? (int)num : -1;
    }

    /// <summary>
    /// Searches from the start; for example, "ll" in "hello" gives 2 and "xyz" gives -1.
    /// </summary>
    internal static unsafe int IndexOf(CStringBuffer* self, sbyte* szSub)
    {
        var num = FindStringAt((StringData*)self, szSub, 0U);
        return (num != uint.MaxValue) ? (int)num : -1;
    }

    /// <summary>
    /// Appends through ssadd and returns self so calls can be chained.
    /// </summary>
    internal static unsafe CStringBuffer* AppendString(CStringBuffer* self, sbyte* pA)
    {
        ssadd((StringData*)self, pA);
        return self;
    }

    /// <summary>
    /// Measures _Ptr up to its terminator, then searches the active characters of self from _Off.
    /// uint.MaxValue means not found.
    /// </summary>
    internal static unsafe uint FindStringAt(StringData* self, sbyte* _Ptr, uint _Off)
    {
        var s = _Ptr;
        while (*s != 0)
        {
            s++;
        }
        var num = (int)(s - _Ptr);
        var baseAddr = (sbyte*)self;
        if ((uint)(*(int*)((byte*)self + 20)) >= 16u)
        {
            baseAddr = (sbyte*)(*(int*)self);
        }
        return SearchBytes(baseAddr, (uint)(*(int*)((byte*)self + 16)), _Off, _Ptr, (uint)num);
    }

    /// <summary>
    /// Returns the first index at or after _Start_at where the needle occurs, or uint.MaxValue. A
    /// needle longer than the rest of the haystack fails at once; an empty needle matches at
    /// _Start_at.
    /// </summary>
    internal static unsafe uint SearchBytes(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size)
    {
        if (_Needle_size > _Hay_size || _Start_at > _Hay_size - _Needle_size)
        {
            return uint.MaxValue;
        }
        if (_Needle_size == 0U)
        {
            return _Start_at;
        }
        // hr ends the window at the last position where the needle still fits, so a candidate
        // never lets the compare read past the haystack.
        var hr = _Haystack + (_Hay_size - _Needle_size + 1);
        var ptr = _Haystack + _Start_at;
        var b = *_Needle;
        while (true)
        {
            var num = (uint)(hr - ptr);
            var ptr2 = ptr;
            sbyte* s = null;
            if (num != 0)
            {
                // Moves to the next byte that equals the needle's first byte inside the window.
                // num counts the positions left, so the scan stops at the window's end.
                while (*ptr2 != b && num != 1)
                {
                    num--;
                    ptr2++;
                }
                if (*ptr2 == b)
                {
                    s = ptr2;
                }
            }
            ptr = s;
            if (ptr == null)
            {
                return uint.MaxValue;
            }
            // Checks the rest of the needle at the candidate and leaves the loop on the first
            // unequal byte. For example, haystack "abcabd" and needle "abd" fail at index 0 on 'c'
            // against 'd', then match at index 3, which is returned.
            var num2 = _Needle_size;
            var baseAddr = _Needle;
            var num3 = *(byte*)ptr;
            var b3 = (byte)b;
            if (num3 >= b3)
            {
                var num4 = (int)(ptr - _Needle);
                while (num3 <= b3)
                {
                    if (num2 == 1)
                    {
                        return (uint)(ptr - _Haystack);
                    }
                    num2--;
                    baseAddr++;
                    num3 = *(byte*)(baseAddr + num4);
                    b3 = *(byte*)baseAddr;
                    if (num3 < b3)
                    {
                        break;
                    }
                }
            }
            // On a mismatch, the first-byte scan continues one past the rejected candidate.
            ptr++;
        }
    }

    /// <summary>
    /// Returns _Where unchanged; size and tag are ignored.
    /// </summary>
    internal static unsafe void* PlaceNew(uint size, void* _Where, ad.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Returns the value at offset 20, the field the other helpers compare with 16 to choose
    /// between inline and pointed-to characters, rather than the length at offset 16.
    /// </summary>
    internal static unsafe uint GetStringLength(StringData* self)
    {
        return (uint)(*(int*)((byte*)self + 20));
    }

    internal static unsafe void* PlaceNew(uint size, void* _Where, aa.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Hands the exception_ptr storage to the runtime helper that destroys it.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
    {
        __ExceptionPtrDestroy((void*)self);
    }

    /// <summary>
    /// Copies _Rhs into self through the runtime helper and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe std.exception_ptr* CopyExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy((void*)self, (void*)_Rhs);
        return self;
    }

    /// <summary>
    /// Copies the first field and clears the second one.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* self, std._Iterator_base12* _Right)
    {
        var target = self;
        *(int*)((byte*)target + 4) = 0;
        *(int*)target = *(int*)_Right;
        return target;
    }

    /// <summary>
    /// Copies only the first field and leaves the second one as it was.
    /// </summary>
    internal static unsafe std._Iterator_base12* AssignIteratorBaseFast(std._Iterator_base12* self, std._Iterator_base12* _Right)
    {
        var target = self;
        *(int*)target = *(int*)_Right;
        return target;
    }

    /// <summary>
    /// Returns self without copying anything.
    /// </summary>
    [SpecialName]
    internal static unsafe std.mm* AssignMm(std.mm* self, std.mm* other)
    {
        return self;
    }

    /// <summary>
    /// Negative HRESULTs, the failure codes, go to _com_issue_error. Zero and positive values, such
    /// as S_FALSE, pass without error.
    /// </summary>
    internal static void ThrowIfFailed(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    [SpecialName]
    internal static unsafe _variant_t* CopyVariant(_variant_t* self, _variant_t* varSrc)
    {
        var target = self;
        // VariantInit runs first because VariantCopy clears its destination before copying, and
        // without it the uninitialized memory would be cleared as if it were a variant.
        VariantInit((tagVARIANT*)target);
        var num = VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc);
        if (num < 0)
        {
            _com_issue_error(num);
        }
        return target;
    }

    internal static unsafe void CopyChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    internal static unsafe void ReleaseStringProxy(std.of* self)
    {
    }

    internal static unsafe void ReleaseStringBuffer(std.oi* self)
    {
    }

    internal static unsafe std.om* AsStringBase(std.ml* self)
    {
        return (std.om*)self;
    }

    /// <summary>
    /// Sets up an empty wide string: length 0, inline capacity 7, and a zero first character. Seven
    /// 2-byte characters plus the terminator fill the 16 bytes before offset 16.
    /// </summary>
    internal static unsafe void InitStringBuffer(std.ml* self)
    {
        var target = self;
        *(int*)((byte*)target + 16) = 0;
        *(int*)((byte*)target + 20) = 7;
        *(short*)target = 0;
    }

    internal static unsafe void ReleaseBxty(std.oi._Bxty* self)
    {
    }

    /// <summary>
    /// Returns true when the value at offset 20 is above 7, which means the characters are behind
    /// the pointer at offset 0, and false for inline storage.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSmallString(std.oi* self)
    {
        int result;
        if ((uint)(*(int*)((byte*)self + 20)) <= 7U)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    /// <summary>
    /// Uses the same threshold as IsSmallString: above 7 means the pointer at offset 0, otherwise
    /// the inline buffer.
    /// </summary>
    internal static unsafe char* GetStringData(std.oi* self)
    {
        char* result = (char*)self;
        if ((uint)(*(int*)((byte*)self + 20)) > 7U)
        {
            result = (char*)(*(int*)self);
        }
        return result;
    }

    internal static unsafe std.om* AsStringProxy(std.of* self)
    {
        return (std.om*)self;
    }

    internal static unsafe std.om* AsStringBaseAlt(std.ml* self)
    {
        return (std.om*)self;
    }

    /// <summary>
    /// Copies nothing.
    /// </summary>
    internal static unsafe void AssignStringBase(std.ml* self, std.ml* _Right)
    {
    }

    internal static unsafe std.om* IdentityStringAllocator(std.om* self, std.om* _Al)
    {
        return self;
    }

    internal static unsafe std.om* AsStringAllocator(std.of* self)
    {
        return (std.om*)self;
    }

    /// <summary>
    /// Reports one less than GetMaxAllocatorSize.
    /// </summary>
    internal static unsafe uint GetMaxStringSize(std.ml* self)
    {
        return 2147483646u;
    }

    /// <summary>
    /// Returns room for _Count 2-byte characters. Counts above 2147483647 go to bbq first, so the
    /// doubled size fits in a uint. Sizes of 4096 bytes or more go through bbr, smaller ones
    /// through new, and zero returns null. For example, 10 characters need 20 bytes and use new.
    /// </summary>
    internal static unsafe char* AllocateCharBuffer(std.om* self, uint _Count)
    {
        if (_Count > 2147483647u)
        {
            bbq();
        }
        var num = _Count * 2;
        void* ptr;
        if (num >= 4096u)
        {
            ptr = bbr(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }
        return (char*)ptr;
    }

    internal static unsafe uint GetMaxAllocatorSize(std.om* allocator)
    {
        return 2147483647u;
    }

    internal static unsafe std.om* IdentityAllocator(std.om* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpReleaseCharPtr(char** _Obj)
    {
    }

    internal static unsafe char* IdentityCharPtr(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void AssignCharPtr(char** _Obj, char** source)
    {
        *_Obj = *source;
    }

    internal static unsafe std.oi* IdentityStringRef(std.oi* _Val)
    {
        return _Val;
    }

    internal static unsafe void AssignCharPtrSlot(char** _Obj, char** source)
    {
        *_Obj = *source;
    }

    internal static unsafe std.oi* IdentityStringVal(std.oi* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Uses the same limit as AllocateCharBuffer before doubling, so the shift cannot overflow. For
    /// example, 100 becomes 200.
    /// </summary>
    internal static uint DoubleCount(uint _Count)
    {
        if (_Count > 2147483647u)
        {
            bbq();
        }
        return _Count << 1;
    }

    /// <summary>
    /// Zeroes the first pointer-sized field only.
    /// </summary>
    internal static unsafe std.oi._Bxty* InitBxty(std.oi._Bxty* self)
    {
        var target = self;
        *(int*)target = 0;
        return target;
    }

    internal static unsafe std.om* IdentityAllocatorArg(std.om* _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** IdentityCharPtrVal(char** _Val)
    {
        return _Val;
    }

    internal static unsafe void* AsVoidCharPtr(char** _It)
    {
        return (void*)_It;
    }

    internal static unsafe char** IdentityCharPtrArg(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** IdentityCharPtrRef(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Hands the tree to cbn, using the same object in both roles.
    /// </summary>
    internal static unsafe void ClearConnMap(std.qz* self)
    {
        cbn((std.rd*)self, (std.rf*)self);
    }

    /// <summary>
    /// Returns 1 when the integer at offset 8 is zero, and 0 otherwise.
    /// </summary>
    internal static unsafe int IsSymTableEmpty(CSymTable* self)
    {
        int result;
        if (*(int*)((byte*)self + 8) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Iterators are equal when they hold the same node pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualIterator(std.ra* self, std.ra* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    /// <summary>
    /// Returns the address 16 bytes past the node the iterator holds; no null check is made.
    /// </summary>
    internal static unsafe S_CONN** GetIteratorValueRef(std.ra* self)
    {
        return (S_CONN**)(*(int*)self + 16);
    }

    /// <summary>
    /// Zeroes the head and the count at offset 4, then installs a head node from cbr. The comparer
    /// is not stored.
    /// </summary>
    internal static unsafe std.qz* InitConnMap(std.qz* self, S_CONN.connLessThan* _Pred)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)target = (int)cbr((std.rf*)target);
        return target;
    }

    /// <summary>
    /// Stores the node that cbl returns for the key into result and returns result.
    /// </summary>
    internal static unsafe std.ra* FindConnIterator(std.rb* self, std.ra* result, S_CONN** _Keyval)
    {
        *(int*)result = (int)cbl(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Same steps as ResetTreeNodes: free every node below the head, relink the head to itself and
    /// set the count at offset 4 to 0.
    /// </summary>
    internal static unsafe void ClearConnTree(std.rb* self)
    {
        var ptr = (std.rc*)(*(int*)self);
        DestroyConnNodes((std.rd*)self, (std.rf*)self, (std.rc*)(*(int*)((byte*)ptr + 4)));
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(int*)((byte*)self + 4) = 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsConnTreeEmpty(std.rb* self)
    {
        return *(int*)((byte*)self + 4) == 0;
    }

    /// <summary>
    /// Returns the node count kept at offset 4.
    /// </summary>
    internal static unsafe uint GetConnTreeSize(std.rb* self)
    {
        return (uint)(*(int*)((byte*)self + 4));
    }

    /// <summary>
    /// Reads the head pointer at self and then the link at the head's offset 0, which is used as
    /// the first node.
    /// </summary>
    internal static unsafe std.ra* GetConnTreeBegin(std.rb* self, std.ra* result)
    {
        *(int*)result = *(int*)(*(int*)self);
        return result;
    }

    internal static unsafe void ClearConnTreeHead(std.rb* self)
    {
        cbn((std.rd*)self, (std.rf*)self);
    }

    /// <summary>
    /// Keeps only the node; the list argument is not stored.
    /// </summary>
    internal static unsafe std.ra* MakeConnIterator(std.ra* self, std.rc* node, std.rd* list)
    {
        *(int*)self = (int)node;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualIterator(std.ra* self, std.ra* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    /// <summary>
    /// Moves the iterator through cbg and returns it for chaining.
    /// </summary>
    internal static unsafe std.ra* IncrementIterator(std.ra* self)
    {
        cbg((std.re*)self);
        return self;
    }

    internal static unsafe std.re* MakeConnIteratorPair(std.re* self, std.rc* _Pnode, std.rd* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe void NoOpFreeConnNode(std.rd* self, std.rc* _Ptr)
    {
    }

    internal static unsafe std.rd* AsConnListBase(std.rb* self)
    {
        return (std.rd*)self;
    }

    internal static unsafe std.rd* AsConnListBaseAlt(std.rb* self)
    {
        return (std.rd*)self;
    }

    internal static unsafe std.rf* AsConnAllocator(std.rb* self)
    {
        return (std.rf*)self;
    }

    internal static unsafe std.rb* InitConnTree(std.rb* self, S_CONN.connLessThan* _Parg)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)target = (int)cbr((std.rf*)target);
        return target;
    }

    internal static unsafe std.rf* AsConnAllocatorAlt(std.rg* self)
    {
        return (std.rf*)self;
    }

    /// <summary>
    /// Replaces the head pointer without releasing the old head.
    /// </summary>
    internal static unsafe void ResetConnTreeHead(std.rb* self)
    {
        *(int*)self = (int)cbr((std.rf*)self);
    }

    /// <summary>
    /// Same walk as DestroyTreeNodes: recurse along offset 8, loop along offset 0, stop at a node
    /// with byte 13 set, and delete each node as a 20-byte block.
    /// </summary>
    internal static unsafe void DestroyConnNodes(std.rd* self, std.rf* _Al, std.rc* _Rootnode)
    {
        if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            do
            {
                DestroyConnNodes(self, _Al, (std.rc*)(*(int*)((byte*)_Rootnode + 8)));
                var ptr = _Rootnode;
                _Rootnode = (std.rc*)(*(int*)_Rootnode);
                delete((void*)ptr, 20u);
            } while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
        }
    }

    internal static unsafe std.rd* IdentityConnList(std.rd* _Val)
    {
        return _Val;
    }

    internal static unsafe std.rd* IdentityConnListAlt(std.rd* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zeroes both fields; the comparer and argument pointers are not stored.
    /// </summary>
    internal static unsafe std.ri* InitConnPair(std.ri* self, std._One_then_variadic_args_t tag, S_CONN.connLessThan* _Val1, std._Zero_then_variadic_args_t* args)
    {
        var target = self;
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        return target;
    }
}
