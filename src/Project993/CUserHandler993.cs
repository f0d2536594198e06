using System;

namespace Project993
{
  [Serializable]
  public class CUserHandler993 : CUserHandler
  {
    //=====END GENERATED CODE - DO NOT MAKE MANUAL CHANGES OUTSIDE THIS LINE=====
    // introducing my own constant
    // because the user access manager calls get user list directly, instead of calling through the overriden method
    // this is to avoid rewriting a significant portion of that class
    private const int FIELD_USERNAME_MAX_LENGTH = 100;

    /// <summary>
    /// Email addresses share the username cap, so both limits report 100 characters.
    /// </summary>
    public override int MaxEmailLength
    {
      get { return FIELD_USERNAME_MAX_LENGTH; }
    }

    public override int MaxUsernameLength
    {
      get { return FIELD_USERNAME_MAX_LENGTH; }
    }
  }
}
