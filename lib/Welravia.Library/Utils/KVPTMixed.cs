namespace Welravia.Library.Utils
{
    /// <summary>
    /// A key with the list of items grouped under it.
    /// </summary>
    public class KVPTMixed<TKey, TList>
    {
        public TKey Key { get; set; }
        public TList List { get; set; }

        public KVPTMixed(TKey key, TList list)
        {
            Key = key;
            List = list;
        }
    }
}
