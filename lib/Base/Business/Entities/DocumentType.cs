/*
 * Declares the column enum of CEDocumentType: None first, then the key, the name and six further
 * named values.
 */
using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Columns of CEDocumentType.
    /// </summary>
    public enum enColDocumentType
    {
        None,
        DocumentTypeID,
        Name,
        CaseReportForms,
        InformedConsent,
        InvestigatorsReport,
        PatientRecordModifications,
        Publications,
        SupportingDocuments
    }
}
