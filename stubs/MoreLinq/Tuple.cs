// Stand-in for the pair type that the game's copy of MoreLinq held.
namespace MoreLinq
{
    public class Tuple<T1, T2>
    {
        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }

        public Tuple(T1 _item1, T2 _item2)
        {
            Item1 = _item1;
            Item2 = _item2;
        }
    }
}
