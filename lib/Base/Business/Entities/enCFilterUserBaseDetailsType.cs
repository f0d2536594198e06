namespace Base.Business.Entities
{
    /// <summary>
    /// Which users a user base summary lists.
    /// </summary>
    public enum enCFilterUserBaseDetailsType
    {
        /// <summary>All users.</summary>
        Undefined = 0,

        /// <summary>The users who have viewed and dismissed the announcement (EntityID).</summary>
        ANNCM_VIEW_DISMISSED_LIST = 2
    }
}
