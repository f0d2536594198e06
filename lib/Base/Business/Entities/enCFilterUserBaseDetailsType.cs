namespace Base.Business.Entities
{
    /// <summary>
    /// Which users a user base summary lists.
    /// </summary>
    public enum enCFilterUserBaseDetailsType
    {
        /// <summary>All users.</summary>
        Undefined = 0,

        /// <summary>The users to tell of the announcement (EntityID): those who have not viewed and dismissed it.</summary>
        ANNCM_VIEW_DISMISSED_LIST = 2
    }
}
