using System;

/// <summary>
/// Represents an exception being thrown because some inputs provided to a webservice where invalid
/// </summary>
public class CRequestValidationEx : Exception
{
    /// <summary>
    /// Return the flag indicating whether the error messages are html based or should be escapted
    /// </summary>
    public bool IsMessageHTML { get; set; }

    public CRequestValidationEx() : base() { Init(); }//end method

    public CRequestValidationEx(string message) : base(message) { Init(); }//end method

    public CRequestValidationEx(string message, Exception innerException) : base(message,innerException) { Init(); }//end method

    /// <summary>
    /// Every constructor calls this, so a new exception defaults to plain-text messages that
    /// callers should escape.
    /// </summary>
    protected void Init()
    {
        IsMessageHTML = false;
    }//end method

    /// <summary>
    /// Populate a service result object based on this request validation exception. This function
    /// copies the html flag of the error message into the service result
    /// </summary>
    /// <param name="serviceResult"></param>
    public void PopulateServiceResult(CServiceResult serviceResult)
    {
        // A null result is ignored, and only the HTML flag is copied here, never the message
        // itself.
        if (serviceResult != null)
        {
            serviceResult.IsMessageHTML = IsMessageHTML;
        }//end if
    }//end method
}//end class
