/*
 * Provides session-enabled ASMX web methods that list, load and save search-term abbreviations,
 * search-term dictionary entries, presentations, user presentations and slide-user-presentation
 * links, and delete all of these except the links, by calling the matching CSC…10.Instance()
 * service clients. Each method first gets a CServiceResult from GetServiceResult and returns it
 * unchanged when IsServiceResultError flags it, so no client call is made. Otherwise the client
 * call runs inside a try block, and any exception is written into that same result by
 * ConfigureExceptionResult rather than being thrown to the caller. List methods wrap collections
 * in CServiceDataEnumerable, single loads replace null with an empty entity, and the two
 * dictionary saves check name uniqueness first. Deletes match requested IDs against a full GetAll
 * listing, and presentation deletion also removes folders and slide images from disk after the
 * database delete succeeds.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Net.Mail;
using System.Data.SqlClient;
using Welravia.Security;
using Welravia.Library;
using Aspose.Slides;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project1047.Service.Client;
using Project1047.Service.Client.Generated;
using Project1047.Business.Service;
using Project1047.Business.Service.Helpers;
using Project1024.Service.Client;
using Project1024.Service.Client.Generated;
using Project1024.Business.Service;
using Project1024.Business.Service.Helpers;
using Project1010.Service.Client;
using Project1010.Service.Client.Generated;
using Project1010.Business.Service;
using Project1010.Business.Service.Helpers;
using Project974.Service.Client;
using Project974.Service.Client.Generated;
using Project969.Service.Client;
using Project993.Service.Client;
using Project922.Service.Client;
using Project865.Service.Client;
using Project932.Service.Client;
using Project974.Business.Entities;
using Welravia.Web.Utils;

public partial class ws10 : CBaseWebService {
    /// <summary>
    /// Casts the application-wide handler to CProjectHandler10 on every access, so it throws
    /// InvalidCastException if another handler type is installed; PresentationDelete reads
    /// PRESENTATION_FILE_PATH_BASE from it.
    /// </summary>
    public CProjectHandler10 ProjectHandler { get { return (CProjectHandler10)CAppManager.ProjectHandler; } }

    // constructor
    public ws10() { }

  // SEARCH TERM DICTIONARY ABBR

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionaryAbbrGetByForeignKey(int TermID, enColSearchTermDictionaryAbbr10 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    // Every method in this class starts with these same two steps, and an error result is sent
    // back before any data access is attempted.
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      // The page of results is wrapped in CServiceDataEnumerable before being placed in sr.Data,
      // unlike the single-entity methods, which assign the entity directly.
      CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
      CESearchTermDictionaryAbbr10s oESearchTermDictionaryAbbr10s = new CESearchTermDictionaryAbbr10s();
      // Only the abbreviations belonging to TermID are fetched, sorted by SortColumn and paged by
      // PageSize and PageNum.
      oESearchTermDictionaryAbbr10s = CSCSearchTermDictionaryAbbr10.Instance().GetByForeignKey(TermID, SortColumn, SortAscending, PageSize, PageNum);

      // A null result becomes an empty collection, so a missing page or term still yields an empty
      // list instead of null data.
      if (oESearchTermDictionaryAbbr10s == null)
        oESearchTermDictionaryAbbr10s = new CESearchTermDictionaryAbbr10s();

      serviceData.SetValue(oESearchTermDictionaryAbbr10s);
      sr.Data = serviceData;
    }
    catch (Exception ex)
    {
      // An exception never leaves the web method; it is recorded into sr, which is then returned
      // like a normal result.
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionaryAbbrGetByPrimaryKey(int SearchTermDictionaryAbbrID, bool DeepLoad)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      // DeepLoad is passed straight through to the client, which decides how much related data to
      // load.
      CESearchTermDictionaryAbbr10 oESearchTermDictionaryAbbr10 = CSCSearchTermDictionaryAbbr10.Instance().GetByPrimaryKey(SearchTermDictionaryAbbrID, DeepLoad);

      // An unknown ID gives back a freshly constructed entity rather than null, so callers must
      // inspect its fields to tell "not found" from a real record.
      if (oESearchTermDictionaryAbbr10 == null)
        oESearchTermDictionaryAbbr10 = new CESearchTermDictionaryAbbr10();

      sr.Data = oESearchTermDictionaryAbbr10;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionaryAbbrSave(int TermID, CESearchTermDictionaryAbbr10_JSON SearchTermDictionaryAbbr, bool DeepSave)
  {
      // The route's TermID overrides whatever TermID the posted JSON carried, so the record is
      // always saved under the term named in the call.
      SearchTermDictionaryAbbr.TermID = TermID;

      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // Uniqueness is scoped to one term: only abbreviations under the same TermID are compared,
        // so the same Name may exist under different terms.
        CESearchTermDictionaryAbbr10s parentCheck = CSCSearchTermDictionaryAbbr10.Instance().GetByForeignKey(TermID);
        if (parentCheck == null) { parentCheck = new CESearchTermDictionaryAbbr10s(); }
        if (parentCheck.Count > 0) {
          foreach (CESearchTermDictionaryAbbr10 searchTermDictionaryAbbr in parentCheck) {
            // A clash needs a different TermAbbrID and an equal Name, so editing a record and
            // keeping its own name passes. Example: with an existing {TermAbbrID 5, Name "ab"},
            // saving {TermAbbrID 0, Name "ab"} is rejected, while saving {TermAbbrID 5, Name "ab"}
            // is allowed. string.Equals is ordinal and case-sensitive, so "AB" does not clash with
            // "ab".
            if (searchTermDictionaryAbbr.TermAbbrID != SearchTermDictionaryAbbr.TermAbbrID && searchTermDictionaryAbbr.Name.Equals ( SearchTermDictionaryAbbr.Name )) {
              // Throwing here skips the Save; the outer catch turns this validation error into the
              // returned result.
              throw new CRequestValidationEx("The specified Replacement Term already exists. The Replacement Term must be unique.");
            }
          }
        }

        // The saved entity returned by the client, not the posted JSON object, is what the caller
        // receives.
        CESearchTermDictionaryAbbr10 oESearchTermDictionaryAbbr10 = CSCSearchTermDictionaryAbbr10.Instance().Save(CAppManager.AppSettings, SearchTermDictionaryAbbr, "save", DeepSave);

        sr.Data = oESearchTermDictionaryAbbr10;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SearchTermDictionaryAbbrDelete(List<int> SearchTermDictionaryAbbrIDs)
    {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // The full listing is loaded once so that each requested ID can be resolved to a complete
        // entity, because the client's Delete takes entities rather than IDs.
        CESearchTermDictionaryAbbr10s oTempESearchTermDictionaryAbbr10s = CSCSearchTermDictionaryAbbr10.Instance().GetAll();
        CESearchTermDictionaryAbbr10s oESearchTermDictionaryAbbr10s = new CESearchTermDictionaryAbbr10s();

        if (SearchTermDictionaryAbbrIDs == null)
          SearchTermDictionaryAbbrIDs = new List<int>();

        // Duplicate IDs are removed so that the same record is not added twice to the delete
        // batch.
        SearchTermDictionaryAbbrIDs = SearchTermDictionaryAbbrIDs.Distinct().ToList();

        // Each ID is matched to the first record with that TermAbbrID. IDs with no match are
        // silently skipped, so an unknown ID neither fails nor is deleted, and an empty or null
        // list leads to a Delete call with an empty collection.
        foreach (int searchTermDictionaryAbbrID in SearchTermDictionaryAbbrIDs)
        {
          foreach (CESearchTermDictionaryAbbr10 oTempESearchTermDictionaryAbbr10 in oTempESearchTermDictionaryAbbr10s)
          {
            if (oTempESearchTermDictionaryAbbr10.TermAbbrID == searchTermDictionaryAbbrID)
            {
              oESearchTermDictionaryAbbr10s.Add(oTempESearchTermDictionaryAbbr10);
              break;
            }
          }
        }

        try
        {
          CSCSearchTermDictionaryAbbr10.Instance().Delete(CAppManager.AppSettings, oESearchTermDictionaryAbbr10s);
        }
        catch (InvalidOperationException ex)
        {
          throw new CRequestValidationEx(ex.Message, ex);
        }
        catch (Exception)
        {
          throw;
        }

        // true is set only when Delete completed without throwing.
        sr.Data = true;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

  // SEARCH TERM DICTIONARY

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionaryGetByForeignKey(enColSearchTermDictionary10 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
      CESearchTermDictionary10s oESearchTermDictionary10s = new CESearchTermDictionary10s();
      // No parent key is passed here, so the page is drawn from all dictionary terms.
      oESearchTermDictionary10s = CSCSearchTermDictionary10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

      if (oESearchTermDictionary10s == null)
        oESearchTermDictionary10s = new CESearchTermDictionary10s();

      serviceData.SetValue(oESearchTermDictionary10s);
      sr.Data = serviceData;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionaryGetByPrimaryKey(int SearchTermDictionaryID, bool DeepLoad)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CESearchTermDictionary10 oESearchTermDictionary10 = CSCSearchTermDictionary10.Instance().GetByPrimaryKey(SearchTermDictionaryID, DeepLoad);

      // As with the other single loads, an unknown ID yields an empty entity rather than null.
      if (oESearchTermDictionary10 == null)
        oESearchTermDictionary10 = new CESearchTermDictionary10();

      sr.Data = oESearchTermDictionary10;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SearchTermDictionarySave(CESearchTermDictionary10_JSON SearchTermDictionary, bool DeepSave)
  {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // The parameterless GetByForeignKey call loads every dictionary term to compare against,
        // so names must be unique across the whole dictionary.
        CESearchTermDictionary10s parentCheck = CSCSearchTermDictionary10.Instance().GetByForeignKey();
        if (parentCheck == null) { parentCheck = new CESearchTermDictionary10s(); }
        if (parentCheck.Count > 0) {
          foreach (CESearchTermDictionary10 searchTermDictionary in parentCheck) {
            // TermID identifies the record being saved, so a term may keep its own name. Example:
            // an existing {TermID 3, Name "cat"} blocks saving a new {TermID 0, Name "cat"}, but
            // not an update of TermID 3.
            if (searchTermDictionary.TermID != SearchTermDictionary.TermID && searchTermDictionary.Name.Equals ( SearchTermDictionary.Name )) {
              throw new CRequestValidationEx("The specified name already exists. The SearchTermDictionary name must be unique.");
            }
          }
        }

        CESearchTermDictionary10 oESearchTermDictionary10 = CSCSearchTermDictionary10.Instance().Save(CAppManager.AppSettings, SearchTermDictionary, "save", DeepSave);

        sr.Data = oESearchTermDictionary10;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SearchTermDictionaryDelete(List<int> SearchTermDictionaryIDs)
    {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        CESearchTermDictionary10s oTempESearchTermDictionary10s = CSCSearchTermDictionary10.Instance().GetAll();
        CESearchTermDictionary10s oESearchTermDictionary10s = new CESearchTermDictionary10s();

        if (SearchTermDictionaryIDs == null)
          SearchTermDictionaryIDs = new List<int>();

        // Duplicate IDs are removed; IDs that match no term by TermID are dropped silently in the
        // loop below.
        SearchTermDictionaryIDs = SearchTermDictionaryIDs.Distinct().ToList();

        foreach (int searchTermDictionaryID in SearchTermDictionaryIDs)
        {
          foreach (CESearchTermDictionary10 oTempESearchTermDictionary10 in oTempESearchTermDictionary10s)
          {
            if (oTempESearchTermDictionary10.TermID == searchTermDictionaryID)
            {
              oESearchTermDictionary10s.Add(oTempESearchTermDictionary10);
              break;
            }
          }
        }

        try
        {
          CSCSearchTermDictionary10.Instance().Delete(CAppManager.AppSettings, oESearchTermDictionary10s);
        }
        catch (InvalidOperationException ex)
        {
          throw new CRequestValidationEx(ex.Message, ex);
        }
        catch (Exception)
        {
          throw;
        }

        sr.Data = true;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

  // PRESENTATION

  [WebMethod(EnableSession = true)]
  public CServiceResult PresentationGetByForeignKey(enColPresentation10 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
      CEPresentation10s oEPresentation10s = new CEPresentation10s();
      // A fixed 0 is passed as the first key argument, followed by the caller's sort and paging
      // values.
      oEPresentation10s = CSCPresentation10.Instance().GetByForeignKey(0, SortColumn, SortAscending, PageSize, PageNum);

      if (oEPresentation10s == null)
        oEPresentation10s = new CEPresentation10s();

      serviceData.SetValue(oEPresentation10s);
      sr.Data = serviceData;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult PresentationGetByPrimaryKey(int PresentationID, bool DeepLoad)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CEPresentation10 oEPresentation10 = CSCPresentation10.Instance().GetByPrimaryKey(PresentationID, DeepLoad);

      if (oEPresentation10 == null)
        oEPresentation10 = new CEPresentation10();

      sr.Data = oEPresentation10;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult PresentationSave(CEPresentation10_JSON Presentation, bool DeepSave)
  {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // No uniqueness check runs before saving a presentation; the client's returned entity goes
        // straight into sr.Data.
        sr.Data = CSCPresentation10.Instance().Save(CAppManager.AppSettings, Presentation, "save");
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

  [WebMethod(EnableSession = true)]
  public CServiceResult PresentationDelete(List<int> PresentationIDs)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      // to get child keys for file deletion
      CEPresentation10s oTempEPresentation10s = CSCPresentation10.Instance().GetAll();
      // Slides are gathered before the presentations are deleted, because their SlideIDs are
      // needed afterwards to build the image file names to remove.
      CESlide10s deletedSlides = new CESlide10s();
      // to set the object that to be deleted

      CEPresentation10s oEPresentation10s = new CEPresentation10s();

      if (PresentationIDs == null)
        PresentationIDs = new List<int>();

      PresentationIDs = PresentationIDs.Distinct().ToList();

      //query for deletion

      foreach (int presentationID in PresentationIDs)
      {
        // Matching by PresentationID fills the delete batch; IDs with no matching presentation are
        // skipped here but still take part in the slide lookup and folder removal below.
        foreach (CEPresentation10 oTempEPresentation10 in oTempEPresentation10s)
        {
          if (oTempEPresentation10.PresentationID == presentationID)
          {
            oEPresentation10s.Add(oTempEPresentation10);
            break;
          }
        }
        // query for child keys
        if (presentationID != 0)
        {
          // Slide lookup runs for every nonzero ID, whether or not a presentation matched; ID 0 is
          // skipped. A null result adds nothing.
          CESlide10s tempSlides = CSCSlide10.Instance().GetByForeignKey(presentationID, 0);
          if (tempSlides != null)
          {
            deletedSlides.AddRange(tempSlides);
          }
        }
      }

      try
      {
        // Files are only touched after this Delete succeeds; if it throws, no folder or image is
        // removed.
        CSCPresentation10.Instance().Delete(CAppManager.AppSettings, oEPresentation10s);

        // delete file path
        foreach (int presentationID in PresentationIDs)
        {
          // The folder path is the base path with the ID appended directly, with no separator
          // added. Example: base "P/" and ID 12 give "P/12".
          CUtils.DeleteDirectory(ProjectHandler.PRESENTATION_FILE_PATH_BASE + presentationID);
        }

        foreach (CESlide10 slide in deletedSlides)
        {
          // Slide images sit at the base path as "{SlideID}.png". Example: base "P/" and SlideID
          // 40 give "P/40.png".
          string oPath = string.Format("{0}{1}.png", ProjectHandler.PRESENTATION_FILE_PATH_BASE, slide.SlideID);
          CUtils.DeleteFile(oPath);
        }
      }
      catch (InvalidOperationException ex)
      {
        throw new CRequestValidationEx(ex.Message, ex);
      }
      catch (Exception)
      {
        throw;
      }

      sr.Data = true;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  // USER PRESENTATION

  [WebMethod(EnableSession = true)]
  public CServiceResult UserPresentationGetByForeignKey(int UserID, enColUserPresentation10 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
      CEUserPresentation10s oEUserPresentation10s = new CEUserPresentation10s();
      // Only presentations linked to UserID are listed, sorted and paged as requested.
      oEUserPresentation10s = CSCUserPresentation10.Instance().GetByForeignKey(UserID, SortColumn, SortAscending, PageSize, PageNum);

      if (oEUserPresentation10s == null)
        oEUserPresentation10s = new CEUserPresentation10s();

      serviceData.SetValue(oEUserPresentation10s);
      sr.Data = serviceData;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult UserPresentationGetByPrimaryKey(int UserPresentationID, bool DeepLoad)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      // An unknown UserPresentationID produces an empty entity instead of null.
      CEUserPresentation10 oEUserPresentation10 = CSCUserPresentation10.Instance().GetByPrimaryKey(UserPresentationID, DeepLoad);

      if (oEUserPresentation10 == null)
        oEUserPresentation10 = new CEUserPresentation10();

      sr.Data = oEUserPresentation10;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult UserPresentationSave(CEUserPresentation10_JSON UserPresentation, bool DeepSave)
  {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // The client's Save is called with the posted JSON and no duplicate check; its result
        // becomes sr.Data.
        sr.Data = CSCUserPresentation10.Instance().Save(CAppManager.AppSettings, UserPresentation, "save");
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

  [WebMethod(EnableSession = true)]
  public CServiceResult UserPresentationDelete(List<int> UserPresentationIDs)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CEUserPresentation10s oTempEUserPresentation10s = CSCUserPresentation10.Instance().GetAll();
      CEUserPresentation10s oEUserPresentation10s = new CEUserPresentation10s();

      if (UserPresentationIDs == null)
        UserPresentationIDs = new List<int>();

      // The removal of duplicates and the silent skipping of unmatched IDs follow the same rules
      // as the other deletes.
      UserPresentationIDs = UserPresentationIDs.Distinct().ToList();

      foreach (int userPresentationID in UserPresentationIDs)
      {
        foreach (CEUserPresentation10 oTempEUserPresentation10 in oTempEUserPresentation10s)
        {
          // Records are matched on UserPresentationID, so UserID plays no part in choosing what is
          // deleted.
          if (oTempEUserPresentation10.UserPresentationID == userPresentationID)
          {
            oEUserPresentation10s.Add(oTempEUserPresentation10);
            break;
          }
        }
      }

      try
      {
        CSCUserPresentation10.Instance().Delete(CAppManager.AppSettings, oEUserPresentation10s);
      }
      catch (InvalidOperationException ex)
      {
        // An InvalidOperationException from Delete becomes CRequestValidationEx, and other
        // failures propagate unchanged to the outer catch.
        throw new CRequestValidationEx(ex.Message, ex);
      }
      catch (Exception)
      {
        throw;
      }

      sr.Data = true;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  // SLIDE USER PRESENTATION

  [WebMethod(EnableSession = true)]
  public CServiceResult SlideUserPresentationGetByForeignKey(int SlideID, int UserPresentationID, int UserID, enColSlideUserPresentation10 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
      CESlideUserPresentation10s oESlideUserPresentation10s = new CESlideUserPresentation10s();
      // All three keys, SlideID, UserPresentationID and UserID, are passed through unchanged
      // together with the sort and paging values; the client decides how they filter the list.
      oESlideUserPresentation10s = CSCSlideUserPresentation10.Instance().GetByForeignKey(SlideID, UserPresentationID, UserID, SortColumn, SortAscending, PageSize, PageNum);

      if (oESlideUserPresentation10s == null)
        oESlideUserPresentation10s = new CESlideUserPresentation10s();

      serviceData.SetValue(oESlideUserPresentation10s);
      sr.Data = serviceData;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SlideUserPresentationGetByPrimaryKey(int SlideUserPresentationID, bool DeepLoad)
  {
    CServiceResult sr = GetServiceResult();

    if (IsServiceResultError(sr))
      return sr;

    try
    {
      // As with the other primary-key loads, a missing record comes back as an empty entity.
      CESlideUserPresentation10 oESlideUserPresentation10 = CSCSlideUserPresentation10.Instance().GetByPrimaryKey(SlideUserPresentationID, DeepLoad);

      if (oESlideUserPresentation10 == null)
        oESlideUserPresentation10 = new CESlideUserPresentation10();

      sr.Data = oESlideUserPresentation10;
    }
    catch (Exception ex)
    {
      ConfigureExceptionResult(ex, sr, false, false);
    }

    return sr;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SlideUserPresentationSave(CESlideUserPresentation10_JSON SlideUserPresentation, bool DeepSave)
  {
      CServiceResult sr = GetServiceResult();

      if (IsServiceResultError(sr))
        return sr;

      try
      {
        // The link is saved without any uniqueness check, and the client's returned entity becomes
        // the result data.
        sr.Data = CSCSlideUserPresentation10.Instance().Save(CAppManager.AppSettings, SlideUserPresentation, "save");
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, sr, false, false);
      }

      return sr;
    }

}
