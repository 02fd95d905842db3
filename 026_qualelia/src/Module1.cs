/*
 * Helpers that read and write native objects through fixed byte offsets, with 4-byte pointer slots
 * throughout. The objects are a string that keeps its characters inline until the field at offset
 * 20 reaches 16, a node tree with a head node and a count, and a vector of CS7SclFile pointers
 * held as first, last and end-of-storage slots. Most methods are forwards, casts or single-field
 * copies. The ones with logic compute byte sizes and growth, move pointer ranges with memmove,
 * compare strings and load string resources. Error text goes to the log inside the generator held
 * in activeGenerator, and progress is scaled by two values stored in a CS7AdbGen before it is
 * reported.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static TreeNode** ForwardTreeNodeRef(TreeNode** arg)
    {
        return arg;
    }

    internal static S_CONN** ForwardConnectionRef(S_CONN** arg)
    {
        return arg;
    }

    internal static void CopyConnectionPointer(Allocator* allocator, S_CONN** ptr, S_CONN** value)
    {
        *ptr = *value;
    }

    /// <summary>
    /// Looks up an object from the locale with bjv and lets cig convert ch with it; no conversion
    /// rule is kept in this file.
    /// </summary>
    internal static sbyte ConvertCharByLocale(sbyte ch, std.locale* locale)
    {
        return cig(bjv(locale), ch);
    }

    /// <summary>
    /// Puts the new pointer into the slot and returns the one it held before, so the caller can
    /// still reach that node. newValue is read through a void pointer and cast, so it must point at
    /// a TreeNode pointer.
    /// </summary>
    internal static TreeNode* ExchangeTreeNodePtr(TreeNode** value, void** newValue)
    {
        TreeNode* old = *value;
        *value = (TreeNode*)*newValue;
        return old;
    }

    internal static sbyte* ForwardCharPtr(sbyte* ptr)
    {
        return ptr;
    }

    /// <summary>
    /// The pair holds a NodeAllocator pointer at offset 0 and a pointer at offset 4. The second
    /// field is nulled first and only then filled from bhe with a count of 1, so if bhe does not
    /// return, the field is left null rather than holding the old value.
    /// </summary>
    internal static void ResetAllocatedPair(AllocatedPair* pair)
    {
        *(void**)((byte*)pair + 4) = null;
        *(void**)((byte*)pair + 4) = bhe(*(NodeAllocator**)pair, 1u);
    }

    /// <summary>
    /// Stores the allocator at offset 0 and leaves the second slot null; ResetAllocatedPair later
    /// reads the allocator back from offset 0 to fill that slot.
    /// </summary>
    internal static AllocatedPair* InitAllocatedPair(AllocatedPair* pair, NodeAllocator* allocator)
    {
        *(NodeAllocator**)pair = allocator;
        *(void**)((byte*)pair + 4) = null;
        return pair;
    }

    internal static TreeNode** ForwardTreeNodeHandle(TreeNode** arg)
    {
        return arg;
    }

    internal static void CopyDbPointer(NodeAllocator* allocator, DbRecord** ptr, DbRecord** value)
    {
        *ptr = *value;
    }

    internal static void CopyTreeNodePtr(TreeNode** target, TreeNode** value)
    {
        *target = *value;
    }

    internal static TreeNode** ForwardTreeNodeSlot(TreeNode** arg)
    {
        return arg;
    }

    internal static void* CastDbToVoid(DbRecord** it)
    {
        return (void*)it;
    }

    /// <summary>
    /// The handle is only the buffer pointer in its first slot; GetStringChars reads that slot back
    /// as StringData.
    /// </summary>
    internal static StringHandle* InitStringHandle(StringHandle* handle, CStringBuffer* str)
    {
        *(CStringBuffer**)handle = str;
        return handle;
    }

    /// <summary>
    /// Characters sit inline at the start of the string object while the value at offset 20 is
    /// below 16; otherwise the first slot holds a pointer to them. Example: with 10 at offset 20
    /// the result is the object's own address, and with 31 it is the stored pointer. Every method
    /// here that reads characters repeats this test.
    /// </summary>
    internal static sbyte* GetStringChars(StringHandle* handle)
    {
        StringData* data = *(StringData**)handle;
        sbyte* chars = (sbyte*)data;
        if (*(uint*)((byte*)data + 20) >= 16u)
        {
            chars = *(sbyte**)data;
        }
        return chars;
    }

    /// <summary>
    /// Returns the byte count for count 4-byte elements. 1073741823 is the largest count whose
    /// product fits in 32 bits (4294967292). For larger counts bbq is called first, since
    /// 1073741824 shifted left by 2 would wrap to 0.
    /// </summary>
    internal static uint ComputeByteSize(uint count)
    {
        if (count > 1073741823u)
        {
            bbq();
        }
        return count << 2;
    }

    /// <summary>
    /// The end position is the character start plus the length at offset 16. For a 5-character
    /// string it points 5 bytes past the first character, one past the last.
    /// </summary>
    internal static ConstIterator* ComputeEndIterator(StringData* str, ConstIterator* result)
    {
        sbyte* chars = (sbyte*)str;
        if (*(uint*)((byte*)str + 20) >= 16u)
        {
            chars = *(sbyte**)str;
        }
        *(sbyte**)result = chars + *(int*)((byte*)str + 16);
        return result;
    }

    /// <summary>
    /// Only ptr is stored; the iterator is nothing more than the raw character pointer.
    /// </summary>
    internal static PointerIterator* InitIteratorFromPtr(PointerIterator* it, sbyte* ptr, std._Container_base0* container)
    {
        *(sbyte**)it = ptr;
        return it;
    }

    internal static ConstIterator* InitConstIterator(ConstIterator* it, sbyte* ptr, std._Container_base0* container)
    {
        *(sbyte**)it = ptr;
        return it;
    }

    internal static sbyte* ForwardCharPointer(sbyte* ptr)
    {
        return ptr;
    }

    /// <summary>
    /// Uses the same inline-or-pointer test as GetStringChars and stores the first character's
    /// address.
    /// </summary>
    internal static ConstIterator* ComputeBeginIterator(StringData* str, ConstIterator* result)
    {
        sbyte* chars = (sbyte*)str;
        if (*(uint*)((byte*)str + 20) >= 16u)
        {
            chars = *(sbyte**)str;
        }
        *(sbyte**)result = chars;
        return result;
    }

    /// <summary>
    /// The length field at offset 16 is the one that ComputeEndIterator adds and EqualsCharSequence
    /// compares.
    /// </summary>
    internal static uint GetStringSize(StringData* str)
    {
        return *(uint*)((byte*)str + 16);
    }

    /// <summary>
    /// The offset is added without comparing it to the length. An offset equal to the length gives
    /// the end position, so callers must keep offset within 0 to the length.
    /// </summary>
    internal static sbyte* GetCharAtOffset(StringData* str, uint offset)
    {
        sbyte* chars = (sbyte*)str;
        if (*(uint*)((byte*)str + 20) >= 16u)
        {
            chars = *(sbyte**)str;
        }
        return chars + (int)offset;
    }

    /// <summary>
    /// Measures text up to its zero terminator and passes that length to bce, so text must be
    /// zero-terminated. For "abc", bce receives 3, and the terminator is not counted.
    /// </summary>
    internal static StringData* AssignCString(StringData* str, sbyte* text)
    {
        sbyte* end = text;
        while (*end != 0)
        {
            end++;
        }
        int length = (int)(end - text);
        return bce(str, text, (uint)length);
    }

    /// <summary>
    /// Only the slot at offset 4 is written, with the result of cih(true); the locale's other
    /// fields are left as they are.
    /// </summary>
    internal static std.locale* InitGlobalLocale(std.locale* locale)
    {
        *(void**)((byte*)locale + 4) = cih(true);
        return locale;
    }

    /// <summary>
    /// The same address is passed both as the tree base and as its allocator view;
    /// DestroyTreeAllocator does the same for a TreeHolder.
    /// </summary>
    internal static void DestroyNodeAllocator(TreeAllocator* tree)
    {
        bgf((TreeBase*)tree, (NodeAllocator*)tree);
    }

    /// <summary>
    /// Works on the member at offset 1256 of the file object. bkq runs on it first and cgm then
    /// runs on it as a container head. ResetSclFileBuffer and ResetResourceHolder use the same
    /// two-step order.
    /// </summary>
    internal static void ResetInputFileBuffer(CInputFile* file)
    {
        CInputFile* buffer = (CInputFile*)((byte*)file + 1256);
        bkq(buffer);
        cgm((ContainerHead*)buffer);
    }

    /// <summary>
    /// The head slot is nulled and the count at offset 4 is zeroed before bgu runs, so the object
    /// is already empty and defined if bgu does not return. bgu's result then becomes the head
    /// node; the comparer is not stored.
    /// </summary>
    internal static TreeAllocator* InitTreeWithComparer(TreeAllocator* tree, DbRecord.dbLessThan* comparer)
    {
        *(TreeNode**)tree = null;
        *(int*)((byte*)tree + 4) = 0;
        *(TreeNode**)tree = bgu((NodeAllocator*)tree);
        return tree;
    }

    /// <summary>
    /// The iterator is only the node pointer that blv returns for the key.
    /// </summary>
    internal static TreeIterator* FindTreeKey(TreeHolder* tree, TreeIterator* result, DbRecord** key)
    {
        *(TreeNode**)result = blv(tree, key);
        return result;
    }

    /// <summary>
    /// Reads the root from the head node's slot at offset 4 and lets bge release the nodes from
    /// there. This must happen before the head's links are rewritten, or the root would be lost.
    /// Afterwards the head's three link slots (offsets 0, 4 and 8) all point at the head itself and
    /// the count is 0. The head node stays allocated.
    /// </summary>
    internal static void ClearTreeNodes(TreeHolder* tree)
    {
        TreeNode* head = *(TreeNode**)tree;
        bge((TreeBase*)tree, (NodeAllocator*)tree, *(TreeNode**)((byte*)head + 4));
        *(TreeNode**)((byte*)head + 4) = head;
        *(TreeNode**)head = head;
        *(TreeNode**)((byte*)head + 8) = head;
        *(int*)((byte*)tree + 4) = 0;
    }

    /// <summary>
    /// Returns an iterator on the head node itself, not on a stored element.
    /// </summary>
    internal static TreeIterator* GetTreeHead(TreeHolder* tree, TreeIterator* result)
    {
        *(TreeNode**)result = *(TreeNode**)tree;
        return result;
    }

    internal static void DestroyTreeAllocator(TreeHolder* tree)
    {
        bgf((TreeBase*)tree, (NodeAllocator*)tree);
    }

    /// <summary>
    /// Trims trailing whitespace first, then trims leading whitespace from that result, and returns
    /// what TrimLeadingWhiteSpace returns.
    /// </summary>
    internal static CStringBuffer* SkipToStringEnd(CStringBuffer* str)
    {
        return TrimLeadingWhiteSpace(TrimTrailingWhiteSpace(str));
    }

    /// <summary>
    /// bfm's unsigned position is cast to int, so a result of 4294967295 comes back as -1.
    /// </summary>
    internal static int FindCharIndex(CStringBuffer* str, sbyte ch, int start)
    {
        return (int)bfm((StringData*)str, ch, (uint)start);
    }

    /// <summary>
    /// Assigns through ssasn, which does nothing when both strings already use the same characters.
    /// </summary>
    internal static CStringBuffer* AssignString(CStringBuffer* target, CStringBuffer* source)
    {
        ssasn((StringData*)target, (StringData*)source);
        return target;
    }

    /// <summary>
    /// Same two-step reset as ResetInputFileBuffer, on the member at offset 112: bky first, then
    /// cgm.
    /// </summary>
    internal static void ResetResourceHolder(ResourceHolder* holder)
    {
        ResourceHolder* inner = (ResourceHolder*)((byte*)holder + 112);
        bky(inner);
        cgm((ContainerHead*)inner);
    }

    internal static TreeBase* CastToNodeBase(TreeHolder* tree)
    {
        return (TreeBase*)tree;
    }

    internal static NodeAllocator* CastToAllocatorBase(TreeHolder* tree)
    {
        return (NodeAllocator*)tree;
    }

    /// <summary>
    /// Same steps as InitTreeWithComparer, for a TreeHolder: clear the head and count, then take
    /// the head from bgu.
    /// </summary>
    internal static TreeHolder* InitTreeRoot(TreeHolder* tree, DbRecord.dbLessThan* comparer)
    {
        *(TreeNode**)tree = null;
        *(int*)((byte*)tree + 4) = 0;
        *(TreeNode**)tree = bgu((NodeAllocator*)tree);
        return tree;
    }

    internal static void DestroyLocaleHolder(LocaleHandle* holder)
    {
        bkj((std.locale*)holder);
    }

    /// <summary>
    /// Only the head slot is replaced with a new node from bgu; the count at offset 4 and any
    /// earlier head are not touched.
    /// </summary>
    internal static void ResetTreeRoot(TreeHolder* tree)
    {
        *(TreeNode**)tree = bgu((NodeAllocator*)tree);
    }

    /// <summary>
    /// Hands bme the character start, the length at offset 16, the start offset and ch, and returns
    /// bme's position unchanged.
    /// </summary>
    internal static uint FindCharInString(StringData* str, sbyte ch, uint offset)
    {
        sbyte* chars = (sbyte*)str;
        if (*(uint*)((byte*)str + 20) >= 16u)
        {
            chars = *(sbyte**)str;
        }
        return bme(chars, *(uint*)((byte*)str + 16), offset, ch);
    }

    /// <summary>
    /// Moves the stored pointer back one byte in place and returns the same iterator.
    /// </summary>
    internal static ConstIterator* DecrementIterator(ConstIterator* it)
    {
        (*(sbyte**)it)--;
        return it;
    }

    internal static PointerIterator* DecrementPointerIterator(PointerIterator* it)
    {
        (*(sbyte**)it)--;
        return it;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualsStringLiteral(StringData* left, sbyte* right)
    {
        return EqualsCharSequence(left, right);
    }

    /// <summary>
    /// Both values are read through their pointers before chc formats them into str.
    /// </summary>
    internal static void FormatIntPair(CStringBuffer* str, sbyte* format, int* value1, int* value2)
    {
        chc(str, format, *value1, *value2);
    }

    internal static void FormatInt(CStringBuffer* str, sbyte* format, int value)
    {
        chc(str, format, value);
    }

    /// <summary>
    /// Zeroes both slots of the pair; none of the arguments is stored.
    /// </summary>
    internal static ComparerPair* InitPairFromArgs(ComparerPair* pair, std._One_then_variadic_args_t tag, DbRecord.dbLessThan* comparer, std._Zero_then_variadic_args_t* args)
    {
        *(void**)pair = null;
        *(int*)((byte*)pair + 4) = 0;
        return pair;
    }

    internal static IteratorValue* CopyIterator(IteratorValue* target, IteratorConst* source)
    {
        *(sbyte**)target = *(sbyte**)source;
        return target;
    }

    internal static IteratorValue* CopyIteratorValue(IteratorValue* target, IteratorConst* source)
    {
        *(sbyte**)target = *(sbyte**)source;
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsEqual(IteratorConst* left, IteratorConst* right)
    {
        return *(sbyte**)left == *(sbyte**)right;
    }

    /// <summary>
    /// Returns right minus left in bytes, so a right iterator 3 characters after left gives 3.
    /// SubtractPointers uses the opposite order, left minus right.
    /// </summary>
    internal static int IteratorDistance(IteratorConst* left, IteratorConst* right)
    {
        return (int)(*(sbyte**)right - *(sbyte**)left);
    }

    internal static sbyte* GetIteratorPointer(ConstIterator* it)
    {
        return *(sbyte**)it;
    }

    internal static void NoOpPointerRange(PointerIterator* first, PointerIterator* last)
    {
    }

    internal static ConstIterator* ForwardIterator(ConstIterator* arg)
    {
        return arg;
    }

    internal static IteratorValue* DecrementReverseIter(IteratorValue* it)
    {
        (*(sbyte**)it)--;
        return it;
    }

    /// <summary>
    /// Gives the address just before the stored position without moving the iterator. A base at
    /// offset 5 yields the character at offset 4.
    /// </summary>
    internal static sbyte* ReversePrevPointer(IteratorValue* it)
    {
        return *(sbyte**)it - 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNotAlphaChar(LocaleHandle* locale, sbyte ch)
    {
        // Same bjv lookup and cij test with mask 72 as IsAlphaLocale, with the result negated.
        return !cij(bjv((std.locale*)locale), 72, ch);
    }

    internal static ConstIterator* CastToConstIter(IteratorConst* it)
    {
        return (ConstIterator*)it;
    }

    internal static TreeBase* CastToNodeBaseAlt(TreeHolder* tree)
    {
        return (TreeBase*)tree;
    }

    internal static int SubtractPointers(PointerIterator* left, PointerIterator* right)
    {
        return (int)(*(sbyte**)left - *(sbyte**)right);
    }

    /// <summary>
    /// Measures text to its zero terminator first, then compares lengths before any characters, so
    /// strings of different length return false without the byte loop. Bytes are compared as
    /// unsigned values. Example: a stored "ab" against "abc" fails on the length check, 2 against
    /// 3.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualsCharSequence(StringData* str, sbyte* text)
    {
        sbyte* end = text;
        while (*end != 0)
        {
            end++;
        }
        int length = (int)(end - text);

        sbyte* chars = (sbyte*)str;
        if (*(uint*)((byte*)str + 20) >= 16u)
        {
            chars = *(sbyte**)str;
        }
        uint size = *(uint*)((byte*)str + 16);
        if ((int)size != length)
        {
            return false;
        }
        for (uint i = 0; i < size; i++)
        {
            if ((byte)chars[i] != (byte)text[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares only the first character at each pointer, not whole strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CharPtrEquals(sbyte* left, sbyte* right)
    {
        return *left == *right;
    }

    /// <summary>
    /// Returns false at once when the byte at offset 13 of bound is nonzero, without calling the
    /// comparer. Otherwise it returns true when the key does not compare less than the record held
    /// at offset 16 of bound under IsLessDb.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsKeyBelowBound(TreeHolder* tree, TreeNode* bound, DbRecord** key)
    {
        return *((sbyte*)bound + 13) == 0
            && !IsLessDb((DbRecord.dbLessThan*)tree, *key, *(DbRecord**)((byte*)bound + 16));
    }

    internal static DbRecord.dbLessThan* ForwardComparer(DbRecord.dbLessThan* arg)
    {
        return arg;
    }

    internal static void NoOpIteratorRange(IteratorConst* first, IteratorConst* last)
    {
    }

    internal static IteratorValue* CopyIteratorToOther(IteratorConst* source, IteratorValue* target)
    {
        *(sbyte**)target = *(sbyte**)source;
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsNotEqual(IteratorValue* left, IteratorValue* right)
    {
        return *(sbyte**)left != *(sbyte**)right;
    }

    internal static void AssignIteratorUnchecked(IteratorConst* it, IteratorValue* source)
    {
        *(sbyte**)it = *(sbyte**)source;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAlphaLocale(sbyte ch, std.locale* locale)
    {
        return cij(bjv(locale), 72, ch);
    }

    internal static sbyte** CastToCharPtrPtr(IteratorValue* it)
    {
        return (sbyte**)it;
    }

    internal static IteratorValue* SetIteratorPointer(IteratorValue* it, sbyte* ptr)
    {
        *(sbyte**)it = ptr;
        return it;
    }

    internal static DbRecord.dbLessThan* CastToComparer(TreeHolder* tree)
    {
        return (DbRecord.dbLessThan*)tree;
    }

    /// <summary>
    /// 214748364 is the same limit GetMaxTreeSize reports. aqr is called only when the count at
    /// offset 4 equals it exactly; larger counts do not trigger it.
    /// </summary>
    internal static void CheckTreeSizeLimit(TreeHolder* tree)
    {
        if (*(int*)((byte*)tree + 4) == 214748364)
        {
            aqr();
        }
    }

    internal static DbRecord** ForwardDbPointer(DbRecord** value)
    {
        return value;
    }

    internal static DbRecord.dbLessThan* CastToComparerFromPair(ComparerPair* pair)
    {
        return (DbRecord.dbLessThan*)pair;
    }

    /// <summary>
    /// The limit is a constant and does not depend on the tree passed in.
    /// </summary>
    internal static uint GetMaxTreeSize(TreeHolder* tree)
    {
        return 214748364u;
    }

    internal static NodeAllocator* CastToAllocator(TreeHolder* tree)
    {
        return (NodeAllocator*)tree;
    }

    internal static void AssignIteratorPointer(IteratorConst* it, IteratorValue* source)
    {
        *(sbyte**)it = *(sbyte**)source;
    }

    internal static IteratorValue* ForwardIteratorRef(IteratorValue* arg)
    {
        return arg;
    }

    internal static sbyte** ForwardCharPtrPtr(sbyte** arg)
    {
        return arg;
    }

    internal static void NoOpPointerAssign(PointerIterator* left, PointerIterator* right)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool PointersEqual(PointerIterator* left, PointerIterator* right)
    {
        return *(sbyte**)left == *(sbyte**)right;
    }

    internal static PointerIterator* AdvancePointer(PointerIterator* it, int offset)
    {
        *(sbyte**)it += offset;
        return it;
    }

    internal static ConstIterator* AdvanceIterator(ConstIterator* it, int offset)
    {
        *(sbyte**)it += offset;
        return it;
    }

    internal static sbyte* GetPointerValue(PointerIterator* it)
    {
        return *(sbyte**)it;
    }

    internal static sbyte* GetIteratorValue(ConstIterator* it)
    {
        return *(sbyte**)it;
    }

    internal static StringData* ForwardStringRef(StringData* value)
    {
        return value;
    }

    internal static void NoOpHandleAssign(HandleBase* left, HandleBase* right)
    {
    }

    /// <summary>
    /// Copies the source's characters and length into target through azp. Unlike
    /// AssignStringFromSource, it does not first compare the two objects.
    /// </summary>
    internal static void CopyStringWithTag(StringData* target, StringData* source, CopyTag tag)
    {
        sbyte* chars = (sbyte*)source;
        if (*(uint*)((byte*)source + 20) >= 16u)
        {
            chars = *(sbyte**)source;
        }
        azp(target, chars, *(uint*)((byte*)source + 16));
    }

    /// <summary>
    /// Comparing object addresses keeps azp from reading the string it is rewriting when target and
    /// source are the same object.
    /// </summary>
    internal static StringData* AssignStringFromSource(StringData* target, StringData* source)
    {
        if (target != source)
        {
            sbyte* chars = (sbyte*)source;
            if (*(uint*)((byte*)source + 20) >= 16u)
            {
                chars = *(sbyte**)source;
            }
            azp(target, chars, *(uint*)((byte*)source + 16));
        }
        return target;
    }

    internal static StringData* AssignStringAndReturn(StringData* target, StringData* source)
    {
        AssignStringFromSource(target, source);
        return target;
    }

    /// <summary>
    /// Compares character addresses rather than objects, so nothing happens when both sides already
    /// use one buffer. Otherwise aug is called with 0 on the target before the copy.
    /// AssignStringFromSource's own object check cannot skip here, because different character
    /// addresses mean different objects.
    /// </summary>
    internal static void ssasn(StringData* target, StringData* source)
    {
        sbyte* targetChars = (sbyte*)target;
        if (*(uint*)((byte*)target + 20) >= 16u)
        {
            targetChars = *(sbyte**)target;
        }
        sbyte* sourceChars = (sbyte*)source;
        if (*(uint*)((byte*)source + 20) >= 16u)
        {
            sourceChars = *(sbyte**)source;
        }
        if (targetChars != sourceChars)
        {
            aug(target, 0u);
            AssignStringFromSource(target, source);
        }
    }

    internal static void* DeleteAdbGenerator(CS7AdbGen* generator, uint flags)
    {
        TearDownAdbGenerator(generator);
        // Bit 0 of the flags decides whether the 88-byte block is also freed after TearDownAdbGenerator. Without
        // that bit, only the contents are torn down and the memory stays with the caller.
        if ((flags & 1u) != 0u)
        {
            delete((void*)generator, 88u);
        }
        return (void*)generator;
    }

    /// <summary>
    /// The vector keeps first at offset 0, last at 4 and end of storage at 8. This returns the slot
    /// at offset 4, one past the last element, as GetVectorSize shows.
    /// </summary>
    internal static VectorIterator* GetVectorLastPtr(VectorBase* vector, VectorIterator* result)
    {
        *(CS7SclFile***)result = *(CS7SclFile***)((byte*)vector + 4);
        return result;
    }

    internal static VectorIterator* GetVectorFirstPtr(VectorBase* vector, VectorIterator* result)
    {
        *(CS7SclFile***)result = *(CS7SclFile***)vector;
        return result;
    }

    /// <summary>
    /// Appending, including any growth, is left entirely to bnw.
    /// </summary>
    internal static void AddSclFileToVector(VectorBase* vector, CS7SclFile** value)
    {
        bnw(vector, value);
    }

    internal static VectorIterator* InitVectorIterator(VectorIterator* it, CS7SclFile** ptr, std._Container_base0* container)
    {
        *(CS7SclFile***)it = ptr;
        return it;
    }

    internal static VectorIteratorPtr* InitVectorIteratorPtr(VectorIteratorPtr* it, CS7SclFile** ptr, std._Container_base0* container)
    {
        *(CS7SclFile***)it = ptr;
        return it;
    }

    internal static VectorAllocator* CastToVectorAllocator(VectorBase* vector)
    {
        return (VectorAllocator*)vector;
    }

    internal static void NoOpVectorRange(VectorBase* vector, CS7SclFile** first, CS7SclFile** last)
    {
    }

    internal static VectorAllocator* CastToVectorBase(VectorAllocHolder* holder)
    {
        return (VectorAllocator*)holder;
    }

    internal static CS7SclFile** GetSclFilePointer(VectorIterator* it)
    {
        return *(CS7SclFile***)it;
    }

    internal static VectorHolder* ForwardVectorRef(VectorHolder* value)
    {
        return value;
    }

    internal static CS7SclFile** ForwardSclFileRef(CS7SclFile** arg)
    {
        return arg;
    }

    internal static CS7SclFile** ForwardSclFilePtr(CS7SclFile** ptr)
    {
        return ptr;
    }

    internal static void CopySclFilePointer(VectorAllocator* allocator, CS7SclFile** ptr, CS7SclFile** value)
    {
        *ptr = *value;
    }

    internal static CS7SclFile** GetSclFileValue(VectorIterator* it)
    {
        return *(CS7SclFile***)it;
    }

    /// <summary>
    /// Capacity is the number of slots between offsets 0 and 8. Growth adds half the capacity
    /// unless that would pass 1073741823 slots, in which case the maximum is returned. Example:
    /// capacity 10 gives 15, so a newSize of 12 yields 15 and a newSize of 20 yields 20. Capacity 0
    /// yields newSize.
    /// </summary>
    internal static uint ComputeVectorGrowth(VectorBase* vector, uint newSize)
    {
        uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
        uint half = capacity >> 1;
        if (capacity > 1073741823u - half)
        {
            return 1073741823u;
        }
        uint geometric = half + capacity;
        return geometric >= newSize ? geometric : newSize;
    }

    internal static void NoOpVectorErase(VectorBase* vector, CS7SclFile** first, CS7SclFile** last)
    {
    }

    internal static void MoveSclFileRange(VectorBase* vector, CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest)
    {
        MoveSclFileElements(first, last, dest, (VectorAllocator*)vector);
    }

    internal static CS7SclFile** MoveSclFileRangeReturn(VectorBase* vector, CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest)
    {
        return MoveSclFileElements(first, last, dest, (VectorAllocator*)vector);
    }

    internal static uint GetVectorMaxSize(VectorBase* vector)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Counts above 1073741823 call bbq first, as in ComputeByteSize. Requests of 4096 bytes or
    /// more (1024 pointers and up) go through bbr, and smaller nonzero ones go through new, so 3
    /// pointers take 12 bytes from new. A count of 0 returns null without allocating.
    /// </summary>
    internal static CS7SclFile** AllocateSclFileArray(VectorAllocator* allocator, uint count)
    {
        if (count > 1073741823u)
        {
            bbq();
        }
        uint size = count * 4u;
        void* memory;
        if (size >= 4096u)
        {
            memory = bbr(size);
        }
        else if (size != 0u)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (CS7SclFile**)memory;
    }

    internal static VectorAllocator* CastToVectorAlloc(VectorBase* vector)
    {
        return (VectorAllocator*)vector;
    }

    internal static void MoveSclFileRangeWithTag(VectorBase* vector, CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest, MoveTag tag)
    {
        MoveSclFileElements(first, last, dest, (VectorAllocator*)vector);
    }

    /// <summary>
    /// Size is the bytes between first and last shifted right by 2, one per 4-byte slot, so 12
    /// bytes in use means 3 pointers.
    /// </summary>
    internal static uint GetVectorSize(VectorBase* vector)
    {
        return (uint)(*(int*)((byte*)vector + 4) - *(int*)vector >> 2);
    }

    internal static uint GetAllocMaxSize(VectorAllocator* allocator)
    {
        return 1073741823u;
    }

    internal static VectorAllocator* CastToVectorAllocHolder(VectorAllocHolder* holder)
    {
        return (VectorAllocator*)holder;
    }

    internal static void NoOpIteratorRange(VectorIterator* first, VectorIterator* last)
    {
    }

    internal static void* CastToVoidPtr(CS7SclFile** it)
    {
        return (void*)it;
    }

    internal static void NoOpRangeDeallocate(CS7SclFile** first, CS7SclFile** last, VectorAllocator* allocator)
    {
    }

    /// <summary>
    /// memmove lets the source and target ranges overlap. The returned end is dest plus the byte
    /// count rounded down to whole 4-byte slots. That equals dest plus byteCount whenever first and
    /// last are slot-aligned.
    /// </summary>
    internal static CS7SclFile** MoveSclFileElements(CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest, VectorAllocator* allocator)
    {
        int byteCount = (int)((byte*)last - (byte*)first);
        memmove((void*)dest, (void*)first, (uint)byteCount);
        return (CS7SclFile**)((byte*)dest + (byteCount >> 2) * 4);
    }

    internal static CS7SclFile** GetSclFilePtrValue(CS7SclFile*** it)
    {
        return *it;
    }

    /// <summary>
    /// Copies the position at offset 4 into offset 0 and returns it, so both slots agree
    /// afterwards.
    /// </summary>
    internal static CS7SclFile** GetReverseBase(ReverseIteratorBase* it)
    {
        CS7SclFile** current = *(CS7SclFile***)((byte*)it + 4);
        *(CS7SclFile***)it = current;
        return current;
    }

    internal static void NoOpReverseDestroy(ReverseIteratorBase* it)
    {
    }

    /// <summary>
    /// Both position slots start at dest, and the allocator goes in the slot at offset 8.
    /// </summary>
    internal static ReverseIteratorBase* InitReverseIterator(ReverseIteratorBase* it, CS7SclFile** dest, VectorAllocator* allocator)
    {
        *(CS7SclFile***)it = dest;
        *(CS7SclFile***)((byte*)it + 4) = dest;
        *(VectorAllocator**)((byte*)it + 8) = allocator;
        return it;
    }

    internal static CS7SclFile** ForwardSclFileRefAlt(CS7SclFile** arg)
    {
        return arg;
    }

    /// <summary>
    /// Returns the address just past the copied block in dest.
    /// </summary>
    internal static CS7SclFile** MoveSclFileForward(CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest)
    {
        uint byteCount = (uint)(int)((byte*)last - (byte*)first);
        memmove((void*)dest, (void*)first, byteCount);
        return (CS7SclFile**)((byte*)dest + (int)byteCount);
    }

    internal static CS7SclFile** GetSclFileValueAlt(CS7SclFile*** value)
    {
        return *value;
    }

    /// <summary>
    /// dest marks the end of the target block. The block is written starting byteCount bytes before
    /// it, and memmove's return value, that start, is the result. Example: moving 3 pointers (12
    /// bytes) writes from dest - 12 and returns dest - 12.
    /// </summary>
    internal static CS7SclFile** MoveSclFileBackward(CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest)
    {
        uint byteCount = (uint)(int)((byte*)last - (byte*)first);
        return (CS7SclFile**)memmove((void*)((byte*)dest - (int)byteCount), (void*)first, byteCount);
    }

    internal static CS7SclFile** PreviousSclFilePtr(CS7SclFile** first)
    {
        return (CS7SclFile**)((byte*)first - 4);
    }

    internal static CS7SclFile** NextSclFilePtr(CS7SclFile** first)
    {
        return (CS7SclFile**)((byte*)first + 4);
    }

    internal static void SwapSclFilePointers(CS7SclFile** left, CS7SclFile** right)
    {
        CS7SclFile* temp = *left;
        *left = *right;
        *right = temp;
    }

    /// <summary>
    /// Stores the values the two arguments point to, not the arguments themselves.
    /// </summary>
    internal static RangePair* InitSclFileRangePair(RangePair* pair, CS7SclFile*** first, CS7SclFile*** second)
    {
        *(CS7SclFile***)pair = *first;
        *(CS7SclFile***)((byte*)pair + 4) = *second;
        return pair;
    }

    internal static CS7SclFile** ForwardSclFileRefB(CS7SclFile** arg)
    {
        return arg;
    }

    internal static void CopySclFileElement(VectorAllocator* allocator, CS7SclFile** ptr, CS7SclFile** value)
    {
        *ptr = *value;
    }

    internal static CS7SclFile** MoveSclFileBackwardRange(CS7SclFile** first, CS7SclFile** last, CS7SclFile** dest)
    {
        uint byteCount = (uint)(int)((byte*)last - (byte*)first);
        return (CS7SclFile**)memmove((void*)((byte*)dest - (int)byteCount), (void*)first, byteCount);
    }

    internal static void SwapSclFile(CS7SclFile** left, CS7SclFile** right)
    {
        CS7SclFile* temp = *left;
        *left = *right;
        *right = temp;
    }

    internal static CS7SclFile*** ForwardSclFileRefRef(CS7SclFile*** arg)
    {
        return arg;
    }

    /// <summary>
    /// bqg receives 0 first and the error code second.
    /// </summary>
    internal static void ThrowErrorCode(int errorCode)
    {
        bqg(0, errorCode);
    }

    internal static void WriteErrorMessage(sbyte* message)
    {
        // When activeGenerator is null, messages are dropped silently rather than causing a failure.
        if (activeGenerator != null)
        {
            // The log state lives at offset 16 of the generator, and each message is written and
            // then flushed immediately.
            WriteLogLine((ErrorState*)((byte*)activeGenerator + 16), message);
            FlushLog((ErrorState*)((byte*)activeGenerator + 16));
        }
    }

    internal static void WriteErrorMessage(string text)
    {
        if (activeGenerator != null)
        {
            // The managed text is converted to an ANSI copy for WriteLogLine. That copy is freed right
            // after WriteLogLine returns and before FlushLog runs, so FlushLog must not depend on it.
            IntPtr buffer = Marshal.StringToHGlobalAnsi(text);
            WriteLogLine((ErrorState*)((byte*)activeGenerator + 16), (sbyte*)buffer.ToPointer());
            Marshal.FreeHGlobal(buffer);
            FlushLog((ErrorState*)((byte*)activeGenerator + 16));
        }
    }

    /// <summary>
    /// Only sets the shared AbortRequested flag; the generator argument is not read.
    /// </summary>
    internal static void SetAdbGenFlag(CS7AdbGen* generator)
    {
        AbortRequested = true;
    }

    internal static void ResetSclFileBuffer(CSclFile* file)
    {
        CSclFile* buffer = (CSclFile*)((byte*)file + 1480);
        bwz(buffer);
        cgm((ContainerHead*)buffer);
    }

    /// <summary>
    /// Maps a local progress value into the reported range using the scale at offset 76 and the
    /// base at offset 72: scale * progress + base, truncated to int. Example: scale 0.5, base 20
    /// and progress 40 report 40.
    /// </summary>
    internal static void ReportGenerationProgress(CS7AdbGen* generator, int progress)
    {
        float scale = *(float*)((byte*)generator + 76);
        int offset = *(int*)((byte*)generator + 72);
        qualelia.S7Adb.S7AddressbookGenerator.ReportProgress((int)(float)((double)scale * (float)progress + (float)offset));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SclFileNewerThan(CS7SclFile* f1, CS7SclFile* f2)
    {
        // Compares the 64-bit values at offset 56. Equal values give false, so the test works as a
        // strict ordering.
        return *(long*)((byte*)f1 + 56) > *(long*)((byte*)f2 + 56);
    }

    internal static CS7SclFile** GetSclFileHandle(VectorIterator* it)
    {
        return *(CS7SclFile***)it;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsNotEqualSclFile(VectorIteratorPtr* left, VectorIteratorPtr* right)
    {
        return *(CS7SclFile***)left != *(CS7SclFile***)right;
    }

    /// <summary>
    /// Setting last to first makes the size zero, while the storage and its end slot at offset 8
    /// stay as they were.
    /// </summary>
    internal static void SetVectorEndFromFirst(VectorBase* vector)
    {
        *(CS7SclFile***)((byte*)vector + 4) = *(CS7SclFile***)vector;
    }

    internal static void ClearVectorStorage(VectorBase* vector)
    {
        bse(vector);
    }

    /// <summary>
    /// Nulling all three slots gives size and capacity 0, which ComputeVectorGrowth turns into
    /// exactly the requested size.
    /// </summary>
    internal static VectorBase* InitEmptyVector(VectorBase* vector)
    {
        *(CS7SclFile***)vector = null;
        *(CS7SclFile***)((byte*)vector + 4) = null;
        *(CS7SclFile***)((byte*)vector + 8) = null;
        return vector;
    }

    /// <summary>
    /// Only the first 64-bit field moves; the field at offset 8 stays as it was.
    /// </summary>
    internal static LongOffset* AdvanceLongOffset(LongOffset* position, long offset)
    {
        *(long*)position += offset;
        return position;
    }

    internal static long ComputeLongDistance(LongOffset* left, LongOffset* right)
    {
        // Each position is the sum of its fields at offsets 0 and 8, and the result is left's sum
        // minus right's. Example: left {10, 100} and right {4, 50} give 110 - 54 = 56.
        return *(long*)((byte*)left + 8) - *(long*)((byte*)right + 8) - *(long*)right + *(long*)left;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStringEmpty(CStringBuffer* str)
    {
        // Tests only the length at offset 16; the character storage is not read.
        return *(int*)((byte*)str + 16) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsEqualSclFile(VectorIteratorPtr* left, VectorIteratorPtr* right)
    {
        return *(CS7SclFile***)left == *(CS7SclFile***)right;
    }

    internal static VectorIteratorPtr* IncrementSclFileIter(VectorIteratorPtr* it)
    {
        *(CS7SclFile***)it = (CS7SclFile**)((byte*)*(CS7SclFile***)it + 4);
        return it;
    }

    internal static CS7SclFile** GetSclFileIterValue(VectorIteratorPtr* it)
    {
        return *(CS7SclFile***)it;
    }

    internal static void NoOpSclFileIter(VectorIteratorPtr* left, VectorIteratorPtr* right)
    {
    }

    internal static void FormatStringPair(CStringBuffer* str, sbyte* format, sbyte** value1, sbyte** value2)
    {
        // Both string pointers are read through their slots before chc gets them.
        chc(str, format, *value1, *value2);
    }

    internal static void FormatString(CStringBuffer* str, sbyte* format, sbyte* value)
    {
        chc(str, format, value);
    }

    internal static VectorAllocHolder* InitEmptyVectorAlloc(VectorAllocHolder* holder, std._Zero_then_variadic_args_t tag)
    {
        *(CS7SclFile***)holder = null;
        *(CS7SclFile***)((byte*)holder + 4) = null;
        *(CS7SclFile***)((byte*)holder + 8) = null;
        return holder;
    }

    internal static DwHolder* ForwardDwRef(DwHolder* value)
    {
        return value;
    }

    internal static VectorHolder* InitEmptyVectorHolder(VectorHolder* holder)
    {
        *(CS7SclFile***)holder = null;
        *(CS7SclFile***)((byte*)holder + 4) = null;
        *(CS7SclFile***)((byte*)holder + 8) = null;
        return holder;
    }

    internal static VectorAllocator* ForwardAllocRef(VectorAllocator* allocator)
    {
        return allocator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasStringResourceId(CStringBuffer* str, uint id)
    {
        // Returns LoadModuleString's result directly.
        return LoadModuleString(str, id, 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasStringResource(CStringBuffer* str, void* resource)
    {
        bool loaded = false;
        // A non-null pointer with every bit above the low 16 clear is taken as a numeric id. A
        // value of 123 loads id 123 and returns true, while null or any value of 0x10000 or above
        // returns false without loading. A true result shows only that an id was used;
        // LoadModuleString's own result is not returned.
        if (resource != null && ((nint)resource & -65536) == 0)
        {
            LoadModuleString(str, (ushort)(nint)resource, 0);
            loaded = true;
        }
        return loaded;
    }
}
