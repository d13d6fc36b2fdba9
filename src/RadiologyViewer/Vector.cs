/*
 * Provides growable array containers, a string list and a list of byte arrays, plus random-access
 * iterators over the byte-array list. Both containers keep a backing array that can be larger than
 * the count and track the live count in _Mysize. Only slots below _Mysize are readable, and
 * push_back enlarges the array to 2n+1 when full. The iterators hold a VectorStorage reference and
 * an offset. They check every move against 0 through _Mysize and refuse to compare iterators from
 * different containers.
 */
using System;
using Microsoft.VisualC.StlClr.Generic;
using cliext.impl;

namespace cliext
{
    /// <summary>
    /// make_value returns the same array reference it receives and unmake_value does nothing, so a
    /// stored byte array is the caller's own array, not a copy.
    /// </summary>
    internal class ByteArrayValueTraits
    {
        public static byte[] make_value(ref byte[] _Val)
        {
            return (_Val);
        }

        public static void unmake_value(ref byte[] _Val)
        {
        }
    }

    /// <summary>
    /// Mutable cursor over a VectorStorage positioned by _Myoffset. An offset equal to _Mysize is a
    /// legal end position but not a readable one, because reads go through at(), which rejects it.
    /// </summary>
    internal struct ByteArrayIterator : IRandomAccessIterator<byte[]>
    {
        internal VectorStorage _Mycont;
        internal int _Myoffset;

        /// <summary>
        /// Casts the other iterator's container() to VectorStorage, so a non-null container of any
        /// other type throws InvalidCastException here.
        /// </summary>
        public ByteArrayIterator(ContainerRandomAccessIterator<byte[]> _Right)
        {
            _Mycont = (VectorStorage)_Right.container();
            _Myoffset = _Right.get_bias();
        }

        // construct from container and offset
        public ByteArrayIterator(VectorStorage _Cont, int _Offset)
        {
            _Mycont = _Cont;
            _Myoffset = _Offset;
        }

        /// <summary>
        /// Writes a generic iterator for the same container and offset into _Right, the reverse of
        /// the first constructor.
        /// </summary>
        public void op_Implicit(ref ContainerRandomAccessIterator<byte[]> _Right)
        {
            _Right = new ContainerRandomAccessIterator<byte[]>(_Mycont, _Myoffset);
        }

        public int get_bias() { return _Myoffset; }

        /// <summary>
        /// Elements are addressed by offset alone, so there is no node. equal_to relies on this by
        /// requiring the other side's node to be null as well.
        /// </summary>
        public object get_node()
        {
            return null;
        }

        /// <summary>
        /// True for offsets 0 through _Mysize inclusive, so an end iterator counts as valid even
        /// though dereferencing it throws.
        /// </summary>
        public bool valid()
        {
            return (_Mycont != null && 0 <= _Myoffset && _Myoffset <= _Mycont._Mysize);
        }

        public object container()
        {
            return (_Mycont);
        }

        // increment
        public void next()
        {
            // The offset changes only if the new value stays within 0 through _Mysize; otherwise
            // the iterator keeps its position and throws. With _Mysize 3 and offset 3, next
            // throws.
            int _Next = _Myoffset + 1;
            if (!(0 <= _Next && _Next <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Next;
        }

        // test for iterator equality
        public bool equal_to(IInputIterator<byte[]> _Right)
        {
            // Iterators on different containers, or an iterator with no container, cannot be
            // compared and throw ArgumentException rather than returning false.
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset == _Right.get_bias() && null == _Right.get_node());
            }
            throw new ArgumentException();
        }

        public ref byte[] get_cref()
        {
            // get_cref and get_ref both return a writable reference to the slot, and at() throws
            // ArgumentOutOfRangeException at the end position.
            return ref _Mycont.at(_Myoffset);
        }

        public ref byte[] get_ref()
        {
            return ref _Mycont.at(_Myoffset);
        }

        // decrement
        public void prev()
        {
            int _Prev = _Myoffset - 1;
            if (!(0 <= _Prev && _Prev <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Prev;
        }

        // increment by integer
        public int move(int _Offset)
        {
            // Worked case: with offset 1 and _Mysize 4, move(3) lands on 4, the end, which is
            // allowed. move(4) would reach 5, so it throws and the offset stays 1.
            int _Xoffset = _Myoffset + _Offset;
            if (!(0 <= _Xoffset && _Xoffset <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Xoffset;
            return (_Xoffset);
        }

        // return difference of iterators
        public int distance(IRandomAccessIterator<byte[]> _Right)
        {
            // Signed difference in elements: this at offset 5 and _Right at offset 2 give 3.
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset - _Right.get_bias());
            }
            throw new ArgumentException();
        }

        // test if this < _Right
        public bool less_than(IRandomAccessIterator<byte[]> _Right)
        {
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset < _Right.get_bias());
            }
            throw new ArgumentException();
        }

        public static ref byte[] op_PointerDereference(ref ByteArrayIterator _Left)
        {
            return ref _Left._Mycont.at(_Left._Myoffset);
        }

        public static ByteArrayIterator op_Addition(ref ByteArrayIterator _Left, int _Right)
        { // return this + integer
            // Moves a copy, so _Left keeps its position, and a failing move throws before anything
            // is returned.
            ByteArrayIterator _Tmp = _Left;
            _Tmp.move(_Right);
            return (_Tmp);
        }

        ///<summary>Gets a reference to the element designated by this iterator.</summary>
        public byte[] this[int _Pos]
        {
            get
            {
                // Indexing also works on a copy. it[2] reads two slots ahead without moving it,
                // and throws if that position is out of range or is the end.
                ByteArrayIterator _Tmp = this;
                _Tmp.move(_Pos);
                return (_Tmp._Mycont.at(_Tmp._Myoffset));
            }
            set
            {
                ByteArrayIterator _Tmp = this;
                _Tmp.move(_Pos);
                _Tmp._Mycont.at(_Tmp._Myoffset) = value;
            }
        }
    }

    /// <summary>
    /// Same cursor rules as ByteArrayIterator, except that the IOutputIterator get_ref entry point
    /// throws InvalidOperationException. get_cref, the dereference operator and the indexer return
    /// references into the slot.
    /// </summary>
    internal struct ByteArrayConstIterator : IRandomAccessIterator<byte[]>
    {
        internal VectorStorage _Mycont;
        internal int _Myoffset;

        // construct from container and offset
        public ByteArrayConstIterator(VectorStorage _Cont, int _Offset)
        {
            _Mycont = _Cont;
            _Myoffset = _Offset;
        }

        public int get_bias() { return _Myoffset; }

        public object get_node()
        {
            return null;
        }

        public bool valid()
        {
            return (_Mycont != null && 0 <= _Myoffset && _Myoffset <= _Mycont._Mysize);
        }

        public object container()
        {
            return (_Mycont);
        }

        // increment
        public void next()
        {
            int _Next = _Myoffset + 1;
            if (!(0 <= _Next && _Next <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Next;
        }

        // test for iterator equality
        public bool equal_to(IInputIterator<byte[]> _Right)
        {
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset == _Right.get_bias() && null == _Right.get_node());
            }
            throw new ArgumentException();
        }

        public ref byte[] get_cref()
        {
            return ref _Mycont.at(_Myoffset);
        }

        ref byte[] IOutputIterator<byte[]>.get_ref()
        {
            throw new InvalidOperationException();
        }

        // decrement
        public void prev()
        {
            int _Prev = _Myoffset - 1;
            if (!(0 <= _Prev && _Prev <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Prev;
        }

        // increment by integer
        public int move(int _Offset)
        {
            int _Xoffset = _Myoffset + _Offset;
            if (!(0 <= _Xoffset && _Xoffset <= _Mycont._Mysize))
                throw new InvalidOperationException();
            _Myoffset = _Xoffset;
            return (_Xoffset);
        }

        // return difference of iterators
        public int distance(IRandomAccessIterator<byte[]> _Right)
        {
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset - _Right.get_bias());
            }
            throw new ArgumentException();
        }

        // test if this < _Right
        public bool less_than(IRandomAccessIterator<byte[]> _Right)
        {
            if (_Mycont != null && _Mycont == _Right.container())
            {
                return (_Myoffset < _Right.get_bias());
            }
            throw new ArgumentException();
        }

        public static ref byte[] op_PointerDereference(ref ByteArrayConstIterator _Left)
        {
            return ref _Left._Mycont.at(_Left._Myoffset);
        }

        public static ByteArrayConstIterator op_Addition(ref ByteArrayConstIterator _Left, int _Right)
        { // return this + integer
            ByteArrayConstIterator _Tmp = _Left;
            _Tmp.move(_Right);
            return (_Tmp);
        }

        ///<summary>Gets a reference to the element designated by this iterator.</summary>
        public ref byte[] this[int _Pos]
        {
            get
            {
                ByteArrayConstIterator _Tmp = this;
                _Tmp.move(_Pos);
                return ref _Tmp._Mycont.at(_Tmp._Myoffset);
            }
        }
    }

    /// <summary>
    /// Pass-through traits for StringVector: the stored string is the one given, and removal needs
    /// no cleanup.
    /// </summary>
    internal class StringValueTraits
    {
        public static string make_value(ref string _Val)
        {
            return (_Val);
        }

        public static void unmake_value(ref string _Val)
        {
        }
    }

    /// <summary>
    /// Growable string list that Home uses for its parallel name and path lists. _Mysize is the
    /// count, and _Myarray may hold spare slots beyond it.
    /// </summary>
    internal class StringVector : IDisposable
    {
        internal string[] _Myarray = new string[0];
        internal int _Mysize;

        private ref string at(int _Pos)
        {
            // Bounds are checked against _Mysize, not the array length. With _Mysize 2 and
            // capacity 3, index 2 throws even though the slot exists.
            if (_Pos < 0 || _Mysize <= _Pos)
                throw new ArgumentOutOfRangeException("_Pos");
            return ref _Myarray[_Pos];
        }

        public string this[int _Pos]
        {
            get { return at(_Pos); }
            set { at(_Pos) = StringValueTraits.make_value(ref value); }
        }

        public void push_back(string _Val)
        {
            // Growing to 2n+1 gives capacities 1, 3, 7 and 15 as items are added from empty. The
            // +1 lets the first push from capacity 0 succeed.
            if (_Mysize == _Myarray.Length)
                Array.Resize(ref _Myarray, 2 * _Mysize + 1);
            _Myarray[_Mysize++] = StringValueTraits.make_value(ref _Val);
        }

        public void resize(int _Newsize)
        {
            // Shrinking sets each dropped slot to null from the top down, and the array keeps its
            // capacity.
            while (_Newsize < _Mysize)
            {
                StringValueTraits.unmake_value(ref _Myarray[--_Mysize]);
                _Myarray[_Mysize] = null;
            }
            // Growing appends null entries, so reading the new positions returns null.
            while (_Mysize < _Newsize)
                push_back(null);
        }

        public void op_Assign(StringVector _Right)
        {
            // Self-assignment returns early. Without this check, resize(0) would empty the source
            // before the copy and leave the list empty.
            if (_Right == this)
                return;
            resize(0);
            for (int _Idx = 0; _Idx < _Right._Mysize; _Idx++)
                push_back(_Right[_Idx]);
        }

        /// <summary>
        /// Empties the list without releasing the object, so a disposed StringVector still accepts
        /// push_back.
        /// </summary>
        public void Dispose()
        {
            resize(0);
        }
    }
}

namespace cliext.impl
{
    /// <summary>
    /// Backing store for the byte-array iterators. It uses the same count-and-capacity scheme as
    /// StringVector, and at() returns a reference so iterators can replace elements in place.
    /// </summary>
    internal class VectorStorage
    {
        internal byte[][] _Myarray = new byte[0][];
        internal int _Mysize;

        public ref byte[] at(int _Pos)
        {
            if (_Pos < 0 || _Mysize <= _Pos)
                throw new ArgumentOutOfRangeException("_Pos");
            return ref _Myarray[_Pos];
        }

        public void push_back(byte[] _Val)
        {
            // Same 2n+1 growth as StringVector.push_back, and the array is stored without copying.
            if (_Mysize == _Myarray.Length)
                Array.Resize(ref _Myarray, 2 * _Mysize + 1);
            _Myarray[_Mysize++] = ByteArrayValueTraits.make_value(ref _Val);
        }
    }
}
