// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.

namespace FarseerPhysics.Common
{
    public struct FixedArray2<T>
    {
        public T Value0;
        public T Value1;
    }

    public struct FixedArray3<T>
    {
        public T Value0;
        public T Value1;
        public T Value2;
    }
}
