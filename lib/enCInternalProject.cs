/// <summary>
/// The client project a site serves (appSetting InternalProjectNo, by name such as P947 or by number); the value is the project number.
/// </summary>
public enum enCInternalProject
{
    UNKNOWN = 0,
    MODEL = 1,
    P10 = 10,
    P865 = 865,
    P887 = 887,
    P891 = 891,
    P893 = 893,
    P895 = 895,
    P922 = 922,
    P932 = 932,
    P947 = 947,
    Project947 = P947,
    P948 = 948,
    P968 = 968,
    P969 = 969,
    P974 = 974,
    P977 = 977,
    P979 = 979,
    P984 = 984,
    P993 = 993,
    Project993 = P993,
    P1010 = 1010,
    P1024 = 1024,
    P1047 = 1047,
    P1088 = 1088,
    /// <summary>The site is closed for maintenance: every request is refused.</summary>
    Maintenance = -1
}
