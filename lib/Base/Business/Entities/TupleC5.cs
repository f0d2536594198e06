namespace Base.Business.Entities
{
    /// <summary>
    /// Positional render options of two to four values (Item1..Item4); nested tuples carry the options of a sub-part.
    /// </summary>
    public class TupleC5
    {
        public TupleC5(object item1, object item2, object item3 = null, object item4 = null)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
        }

        public object Item1 { get; private set; }

        public object Item2 { get; private set; }

        public object Item3 { get; private set; }

        public object Item4 { get; private set; }
    }
}
