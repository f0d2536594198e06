namespace Welravia.Library.Utils
{
    /// <summary>
    /// A yes/no value that may also be unset (-1: not set / any, 0: no, 1: yes). The other names are aliases that callers use.
    /// </summary>
    public enum enCETriState
    {
        UNKNOWN = -1,
        None = UNKNOWN,
        NONE = UNKNOWN,
        none = UNKNOWN,
        Null = UNKNOWN,
        null_value = UNKNOWN,
        NotSet = UNKNOWN,
        NoSelection = UNKNOWN,
        NO_VALUE_SELECTED = UNKNOWN,
        Undefined = UNKNOWN,
        Default = UNKNOWN,
        Any = UNKNOWN,
        Both = UNKNOWN,
        FALSE = 0,
        False = FALSE,
        No = FALSE,
        NO = FALSE,
        TRUE = 1,
        True = TRUE,
        TriTrue = TRUE,
        Yes = TRUE,
        YES = TRUE,
        yes = TRUE
    }
}
