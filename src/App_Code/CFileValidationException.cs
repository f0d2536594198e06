/*
 * Reports a rejected file upload by its error type and turns that type into a message shown to the
 * user.
 */
using System;
using System.Linq;

using Welravia.Library.Utils;

public class CFileValidationException: Exception
{
    public enCFileValidationErrorType ErrorType { get; set; }

    /// <summary>
    /// ErrorType starts as NotSpecified, so GetUserMessage returns the generic message until a
    /// caller sets it.
    /// </summary>
    public CFileValidationException()
    {
        this.ErrorType = enCFileValidationErrorType.NotSpecified;
    }

    #region Methods

    /// <summary>
    /// A null extension list is treated as empty, which leaves nothing after the colon in the
    /// unsupported-extension message. For example, pdf and docx give "...following: pdf, docx".
    /// NotSpecified and any other value fall through to the generic message.
    /// </summary>
    public string GetUserMessage(string[] listFileExtensions)
    {
        string userMessage = null;

        if (listFileExtensions.IsNull())
        {
            listFileExtensions = new string[0];
        }

        switch (this.ErrorType)
        {
            case enCFileValidationErrorType.UnsupportedExtension:
                userMessage = "File extension of the uploaded file is not supported. Supported file extensions are the following: " + string.Join(", ", listFileExtensions);
                break;
            case enCFileValidationErrorType.MissingFileName:
                userMessage = "The uploaded file does not contain a valid file name; file name is required.";
                break;
            case enCFileValidationErrorType.MultipleExtensions:
                userMessage = "Multiple file extensions were found for the uploaded file. Please ensure that only one file extension is specified for the upload file name.";
                break;
            default:
                userMessage = "An unexpected error has occurred while processing the file. Please try again.";
                break;
        }

        return userMessage;
    }

    #endregion
}
