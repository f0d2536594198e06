/*
 * Defines serializable data carriers: the extended user and per-session extras, small result
 * objects returned to web callers, the lab test tube and reagent model with their list types, and
 * per-row import validation results. Each class sets member defaults in its constructor, which
 * DataContractSerializer does not run, so deserialized instances hold only what the data supplied.
 * Import validation works in two layers: each column check yields a CImportValidationBase1010, a
 * row keeps only the failed ones, and a row is valid when it kept none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Welravia.Web.Base;
using Welravia.Library;
using Project1010.Business.Entities;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project1010
{
  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CUserExtended1010
  {
    [System.Runtime.Serialization.DataMember]
    public CEUser User { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CERoles UserRoles { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEUserDetail1010 UserDetail { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CECountry1010s UserCountries { get; set; }

    /// <summary>
    /// Every member starts as an empty instance rather than null, so a new object can be filled or
    /// serialized without null checks.
    /// </summary>
    public CUserExtended1010()
    {
      User = new CEUser();
      UserRoles = new CERoles();
      UserDetail = new CEUserDetail1010();
      UserCountries = new CECountry1010s();
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CWebServiceResult1010
  {
    [System.Runtime.Serialization.DataMember]
    public Boolean Success { get; set; }
    [System.Runtime.Serialization.DataMember]
    public Boolean ScenarioSubmitted { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String Message { get; set; }

    public CWebServiceResult1010()
    {
      ScenarioSubmitted = false;
      Success = false;
      Message = "";
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CRegistrationProcessResult1010
  {
    [System.Runtime.Serialization.DataMember]
    public String Email { get; set; }
    [System.Runtime.Serialization.DataMember]
    public Boolean Success { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String Message { get; set; }
    [System.Runtime.Serialization.DataMember]
    public Boolean IsHTML { get; set; }

    public CRegistrationProcessResult1010()
    {
      Email = "";
      Success = false;
      Message = "";
      IsHTML = false;
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CTermsAcceptedResult1010
  {
    [System.Runtime.Serialization.DataMember]
    public Boolean Success { get; set; }
    [System.Runtime.Serialization.DataMember]
    public Boolean TermsAccepted { get; set; }

    public CTermsAcceptedResult1010()
    {
      Success = false;
      TermsAccepted = false;
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CUserSessionExtra1010
  {
    [System.Runtime.Serialization.DataMember]
    public Boolean HasViewedDisclaimer { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CEUserDetail1010 UserDetail { get; set; }

    public CUserSessionExtra1010()
    {
      HasViewedDisclaimer = false;
      // Unlike CUserExtended1010, the detail starts null and must be checked before use.
      UserDetail = null;
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CModelLabTestTube1010 {
    [System.Runtime.Serialization.DataMember]
    public String Name { get; set; }
    [System.Runtime.Serialization.DataMember]
    public List<enCEAlgorithm1010> Algorithms { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String ProcessStep { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CModelReagent1010s CompanyReagents { get; set; }
    [System.Runtime.Serialization.DataMember]
    public CModelReagent1010s NonCompanyReagents { get; set; }
    [System.Runtime.Serialization.DataMember]
    public Boolean IsNonCompanyIndividualReagents { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String TotalNonCompanyReagentCost { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String TotalActualCostPerTest { get; set; }
    
    public CModelLabTestTube1010() {
      Init();  
    }

    /// <summary>
    /// Protected so derived classes can reset to the same defaults. IsNonCompanyIndividualReagents
    /// defaults to true, and the cost totals are kept as strings that start empty.
    /// </summary>
    protected void Init() {
      Name = "";
      Algorithms = new List<enCEAlgorithm1010>();
      ProcessStep = "";
      CompanyReagents = new CModelReagent1010s();
      NonCompanyReagents = new CModelReagent1010s();
      IsNonCompanyIndividualReagents = true;
      TotalNonCompanyReagentCost = "";
      TotalActualCostPerTest = "";
    }

  }

  [Serializable]
  public class CModelLabTestTube1010s: List<CModelLabTestTube1010> {
    public CModelLabTestTube1010s() {
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CModelReagent1010
  {
    [System.Runtime.Serialization.DataMember]
    public String CatalogNo { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String Description { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String ListPrice { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String NumTests { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String PctDiscount { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String NetPriceVial { get; set; }
    [System.Runtime.Serialization.DataMember]
    public String NetPriceTest { get; set; }

    public CModelReagent1010()
    {
      Init();
    }

    /// <summary>
    /// Prices, test counts and discounts are held as strings, so any arithmetic needs the caller to
    /// parse them.
    /// </summary>
    protected void Init()
    {
      CatalogNo = "";
      Description = "";
      NumTests = "";
      PctDiscount = "";
      NetPriceVial = "";
      NetPriceTest = "";
    }
  }

  [Serializable]
  public class CModelReagent1010s : List<CModelReagent1010>
  {
    public CModelReagent1010s()
    {
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CImportValidationBase1010
  {
    /// <summary>
    /// Columns 1, 2 and 3 have names in ErrorMessageStr. The default 0, or any other value, is
    /// reported as Field.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public Int32 Column { get; set; }
    [System.Runtime.Serialization.DataMember]
    public enCImportValidationError1010 ErrorType { get; set; }

    public CImportValidationBase1010()
    {
      ErrorType = enCImportValidationError1010.None;
    }

    /// <summary>
    /// True only when ErrorType is None, whatever the Column.
    /// </summary>
    public Boolean IsValid()
    {
      return ErrorType == enCImportValidationError1010.None;
    }

    /// <summary>
    /// Builds the message as a column label followed by an error phrase, and returns an empty
    /// string for a valid result. For Column 2 with ErrorType Format it returns "Description is an
    /// incorrect format.".
    /// </summary>
    public String ErrorMessageStr()
    {
      String message = "";

      if (ErrorType != enCImportValidationError1010.None)
      {
        switch (Column)
        {
          case 1:
            message = message + "Catalog No";
            break;
          case 2:
            message = message + "Description";
            break;
          case 3:
            message = message + "Price";
            break;
          default:
            message = message + "Field";
            break;
        }

        switch (ErrorType)
        {
          case enCImportValidationError1010.Length:
            message = message + " exceeds the max allowed length.";
            break;
          case enCImportValidationError1010.Format:
            message = message + " is an incorrect format.";
            break;
          case enCImportValidationError1010.NotSpecified:
            message = message + " is required.";
            break;
          case enCImportValidationError1010.Duplicate:
            message = message + " is a duplicate entry.";
            break;
          case enCImportValidationError1010.Range:
            message = message + " does not fall within the allowable range.";
            break;
          default:
            // Error types without a phrase append their enum name in brackets straight after the
            // label, with no space. A column 7 result therefore reads "Field[" plus the name plus
            // "]".
            message = message + "[" + ErrorType.ToString() + "]";
            break;
        }
      }

      return message;
    }
  }

  [Serializable]
  [System.Runtime.Serialization.DataContract]
  public class CImportValidationRow1010
  {
    /// <summary>
    /// Backing field for Errors, created on first read.
    /// </summary>
    private List<CImportValidationBase1010> m_errors;
    [System.Runtime.Serialization.DataMember]
    public Int32 RowPosition { get; set; }
    [System.Runtime.Serialization.DataMember]
    public List<CImportValidationBase1010> Errors
    {
      get
      {
        // Setting Errors to null is allowed; the next read replaces it with a new empty list.
        if (m_errors == null)
        {
          m_errors = new List<CImportValidationBase1010>();
        }
        return m_errors;
      }
      set
      {
        m_errors = value;
      }
    }

    public CImportValidationRow1010()
    {
      // -1 marks a row with no position assigned.
      RowPosition = -1;
    }

    public CImportValidationRow1010(Int32 position)
    {
      RowPosition = position;
    }

    public void AddValidationResult(CImportValidationBase1010 item) {
      // Null and passing results are dropped, so Errors holds only failures and IsValid can rely
      // on an empty list meaning success.
      if (item != null && !item.IsValid()) {
        Errors.Add(item);
      }
    }

    public Boolean IsValid()
    {
      // Reading Errors creates the list if needed, so this never sees null and returns true for a
      // row with no errors.
      return !Errors.Any<CImportValidationBase1010>();
    }
  }
}
