// Stand-in for the .NET Framework's Microsoft.VisualC.STLCLR assembly, which Mono does not have:
// only the iterator members that src/RadiologyViewer/Vector.cs implements or calls.
namespace Microsoft.VisualC.StlClr.Generic
{
    public interface IInputIterator<TValue>
    {
        object container();
        int get_bias();
        object get_node();
        bool valid();
        void next();
        bool equal_to(IInputIterator<TValue> _Right);
        ref TValue get_cref();
    }

    public interface IOutputIterator<TValue>
    {
        ref TValue get_ref();
    }

    public interface IRandomAccessIterator<TValue> : IInputIterator<TValue>, IOutputIterator<TValue>
    {
        void prev();
        int move(int _Offset);
        int distance(IRandomAccessIterator<TValue> _Right);
        bool less_than(IRandomAccessIterator<TValue> _Right);
    }

    /// <summary>
    /// Unlike the library class, which implements IRandomAccessIterator, this stub implements no
    /// interface and offers only container and get_bias.
    /// </summary>
    public class ContainerRandomAccessIterator<TValue>
    {
        private readonly object _Mycont;
        private readonly int _Myoffset;

        public ContainerRandomAccessIterator(object _Cont, int _Offset)
        {
            _Mycont = _Cont;
            _Myoffset = _Offset;
        }

        public object container()
        {
            return (_Mycont);
        }

        public int get_bias() { return _Myoffset; }
    }
}
