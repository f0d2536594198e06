namespace Base.Business.Entities
{
    /// <summary>
    /// The extended detail of an offline sync token (CEOfflineSyncToken.ExtDetail) that holds staged rows: a deep save of the
    /// token stores them for it (CSCOfflineSyncToken.Save).
    /// </summary>
    public interface IOfflineSyncDetail
    {
        /// <summary>Stores the staged rows for the token.</summary>
        void Save(int TokenID);
    }
}
