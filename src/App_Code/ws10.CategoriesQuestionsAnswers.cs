/*
 * Exposes session-enabled web methods for presentations, ratings, favourites, categories, answers,
 * FAQs and questions, each delegating to a singleton service client obtained through Instance().
 * Every web method follows one pattern: obtain a CServiceResult from GetServiceResult, do the data
 * work inside a try block, put the payload in Data, and hand any exception to
 * ConfigureExceptionResult so it is recorded in the result instead of escaping. The presentation
 * methods build per-presentation key/value maps for AuthUserID. setUserPresentationRating keeps a
 * per-presentation aggregate of count, total and average in step with one rating row per user. The
 * answer methods share GetAnswerFilePath and GetAnswerDirectoryPath, so lookups and AnswerSave
 * agree on where an answer's attachment file lives.
 */
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Newtonsoft.Json.Linq;
using Project10.Business.Entities;
using Project10.Business.Entities.Generated;
using Project10.Service.Client;
using Project10.Service.Client.Generated;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;

public partial class ws10 : CBaseWebService
{
    #region Custom Web Methods

    #region LANDING PAGE
    // ## Begin Landing Page Web Method
    [WebMethod(EnableSession = true)]
    public CServiceResult getPresentationsInCategory(int CategoryID, bool DeepLoad)     {
      
            CServiceResult serviceResult = GetServiceResult();
      
            try
            {
                  // Fetches the category-to-presentation link rows for CategoryID, passing 0 in
                  // the first position; each row supplies one PresentationID for the loop below.
                  CEPresentationCategory10s presCategory = CSCPresentationCategory10.Instance().GetByForeignKey(0, CategoryID);

                  // One dictionary per presentation is collected here, so the payload is a list of
                  // loosely typed key/value maps rather than entity instances.
                  List<object> pageData = new List<object>();
            Dictionary<string, object> presData;

            // Each link row costs four service calls (presentation, rating aggregate, favourite,
            // and the user rating when an aggregate exists), so the work grows linearly with the
            // number of presentations in the category.
            foreach ( CEPresentationCategory10 presCat in presCategory)
                  {
                        presData = new Dictionary<string, object>();
                  CEPresentation10 presentation;
            // Loads the full presentation for the link row; its fields are copied into the map
            // under fixed key names that the caller reads.
            presentation = CSCPresentation10.Instance().GetByPrimaryKey(presCat.PresentationID);

                  presData.Add("PresentationID", presentation.PresentationID);
                  presData.Add("Name", presentation.Name);
                  presData.Add("FirstSlide", presentation.FirstSlide);
                  presData.Add("Description", presentation.Description);
                  presData.Add("Tags", presentation.Tags);
                  presData.Add("DateAdded", presentation.DateAdded);
                  presData.Add("DateModified", presentation.DateModified);

                  // Only the first aggregate row is used; when none exists, neither Rating nor
                  // UserRating is added, so callers must treat both keys as optional.
                  CEPresentationRating10s presRating = CSCPresentationRating10.Instance().GetByForeignKey(presCat.PresentationID);

                  if (presRating.Count > 0)
                  {
                        presData.Add("Rating", presRating[0].AvgRating);

                        // The user's own rating is keyed by the aggregate's PresentationRatingID,
                        // not by the presentation, so it can only be looked up once an aggregate
                        // row has been found.
                        CEUserPresentationRating10s userPresRating = CSCUserPresentationRating10.Instance().GetByForeignKey(AuthUserID, presRating[0].PresentationRatingID);

                        if (userPresRating.Count > 0)
                        {
                              presData.Add("UserRating", userPresRating[0].Rating);
                        }
                  }

                  // Any favourite row for this user and presentation marks it as favourited;
                  // unlike the rating keys, Favourited is added for every presentation.
                  CEUserPresFavourites10s favourited = CSCUserPresFavourites10.Instance().GetByForeignKey(AuthUserID, presCat.PresentationID);

                  presData.Add("Favourited", favourited.Count > 0 ? true : false);

                        pageData.Add(presData);
                  }

            if (IsServiceResultError(serviceResult)) return serviceResult;

            if (pageData == null) pageData = new List<object>();
            // Data is assigned only after the whole loop finishes, so an exception part-way
            // through leaves no partial list in the result.
            serviceResult.Data = pageData;

          }
            catch (Exception ex)
          {

                  ConfigureExceptionResult(ex, serviceResult, false);
          }

      return serviceResult;
      }
      // ## End Web Method

      // ## Begin Custom Web Method
      [WebMethod(EnableSession = true)]
      public CServiceResult getFavouritePresentations(bool DeepLoad)
      {

            CServiceResult serviceResult = GetServiceResult();

            try
            {
                  // Reads the user's favourite rows with 0 in the second position, whereas the
                  // per-presentation check in getPresentationsInCategory passes a real
                  // PresentationID there; each returned row names one presentation to expand.
                  CEUserPresFavourites10s presCategory = CSCUserPresFavourites10.Instance().GetByForeignKey(AuthUserID, 0);

                  List<object> pageData = new List<object>();
                  Dictionary<string, object> presData;

                  foreach (CEUserPresFavourites10 presCat in presCategory)
                  {
                        // The map has the same keys as in getPresentationsInCategory except
                        // Favourited, which is not added here because every listed item comes from
                        // the favourites rows.
                        presData = new Dictionary<string, object>();
                        CEPresentation10 presentation;
                        presentation = CSCPresentation10.Instance().GetByPrimaryKey(presCat.PresentationID);

                        presData.Add("PresentationID", presentation.PresentationID);
                        presData.Add("Name", presentation.Name);
                        presData.Add("FirstSlide", presentation.FirstSlide);
                        presData.Add("Description", presentation.Description);
                        presData.Add("Tags", presentation.Tags);
                        presData.Add("DateAdded", presentation.DateAdded);
                        presData.Add("DateModified", presentation.DateModified);

                        // As above, Rating and UserRating appear only when an aggregate row exists
                        // for the presentation.
                        CEPresentationRating10s presRating = CSCPresentationRating10.Instance().GetByForeignKey(presCat.PresentationID);

                        if (presRating.Count > 0)
                        {
                              presData.Add("Rating", presRating[0].AvgRating);

                              CEUserPresentationRating10s userPresRating = CSCUserPresentationRating10.Instance().GetByForeignKey(AuthUserID, presRating[0].PresentationRatingID);

                              if (userPresRating.Count > 0)
                              {
                                    presData.Add("UserRating", userPresRating[0].Rating);
                              }
                        }                       
                        pageData.Add(presData);
                  }

                  if (IsServiceResultError(serviceResult)) return serviceResult;

                  if (pageData == null) pageData = new List<object>();
                  serviceResult.Data = pageData;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }
      // ## End Web Method

      [WebMethod(EnableSession = true)]
      public CServiceResult setUserPresentationRating(int PresentationID, double Rating, bool isReset)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  // Entities and collections are created up front, so the later branches can read
                  // Count, RatingCount and UserID without null checks when no aggregate or user
                  // row exists; a fresh aggregate is later recognised by its PresentationID being
                  // 0.
                  CEUserPresentationRating10s userPresentationRating = new CEUserPresentationRating10s();
                  CEPresentationRating10s presentationRatings = new CEPresentationRating10s();
                  CEPresentationRating10 presentationRating = new CEPresentationRating10();
                  CEUserPresentationRating10 userPresentationRatingItem = new CEUserPresentationRating10();

                  // Only the first aggregate row for the presentation is used, and the user's row
                  // is looked up only when that aggregate exists; with no aggregate, the user is
                  // treated as never having rated.
                  presentationRatings = CSCPresentationRating10.Instance().GetByForeignKey(PresentationID);

                  if (presentationRatings.Count > 0)
                  {
                        presentationRating = presentationRatings[0];

                        userPresentationRating = CSCUserPresentationRating10.Instance().GetByForeignKey(AuthUserID, presentationRating.PresentationRatingID);

                  }

                  if (userPresentationRating.Count > 0)
                  {
                        userPresentationRatingItem = userPresentationRating[0];

                  }

                  // The count rises only for a first-time rater; a returning rater keeps the count
                  // and has their old score removed from the total before the new one is added.
                  // Example: count 2, total 7 including this user's 3, new rating 5 gives total 4,
                  // then 9, and average 9 / 2 = 4.5.
                  if (userPresentationRating.Count == 0)
                  {
                        presentationRating.RatingCount = presentationRating.RatingCount + 1;
                  } else
                  {
                        if (userPresentationRatingItem.Rating.HasValue)
                        {
                              presentationRating.RatingTotal = presentationRating.RatingTotal - userPresentationRatingItem.Rating.Value;
                        }
                  }


                  // A reset removes the user's vote from the count instead of adding a score. In
                  // the example, a user with an earlier 3 takes the total from 7 to 4 and the
                  // count from 2 to 1, giving an average of 4. A reset by someone with no row adds
                  // one and removes one, leaving the count unchanged.
                  if (!isReset)
                  {
                        presentationRating.RatingTotal = presentationRating.RatingTotal + Rating;
                        userPresentationRatingItem.Rating = Rating;
                  } else
                  {
                        presentationRating.RatingCount = presentationRating.RatingCount - 1;
                  }

                  // The guard prevents division by a zero count; the average then keeps its old
                  // value until the branch below deletes the aggregate and reports 0.
                  if (presentationRating.RatingCount != 0)
                  {
                        presentationRating.AvgRating = presentationRating.RatingTotal / presentationRating.RatingCount;
                  }

                  // A new aggregate has no PresentationID yet, so it is tied to the requested
                  // presentation before it is saved.
                  if (presentationRating.PresentationID == 0)
                  {
                        presentationRating.PresentationID = PresentationID;
                  }

                  // The aggregate is saved while at least one vote remains, and the instance
                  // returned by Save replaces the local one so its PresentationRatingID can be
                  // copied to a new user row below; once the count is zero or less, the aggregate
                  // is deleted and 0 is reported.
                  if (presentationRating.RatingCount > 0)
                  {
                        presentationRating = CSCPresentationRating10.Instance().Save(CAppManager.AppSettings, presentationRating);
                  }
                  else {

                        CSCPresentationRating10.Instance().Delete(CAppManager.AppSettings, presentationRating);
                        presentationRating.AvgRating = 0;
                  }


                  // A UserID of 0 marks a user row that did not come from the store, so it is
                  // filled with AuthUserID and linked to the aggregate; this must run after the
                  // aggregate save above.
                  if (userPresentationRatingItem.UserID == 0)
                  {
                        userPresentationRatingItem.UserID = AuthUserID;
                        userPresentationRatingItem.PresentationRatingID = presentationRating.PresentationRatingID;

                  }

                  // Non-reset calls save the user's row as insert or update; a reset deletes it
                  // only when the aggregate was kept, that is, while RatingCount is still above
                  // zero.
                  if (!isReset)
                  {
                        CSCUserPresentationRating10.Instance().Save(CAppManager.AppSettings, userPresentationRatingItem);
                  }
                  else if (presentationRating.RatingCount > 0)
                  {
                        CSCUserPresentationRating10.Instance().Delete(CAppManager.AppSettings, userPresentationRatingItem);
                  }

                  // The caller receives only the resulting average, not the entities.
                  serviceResult.Data = presentationRating.AvgRating;

            } catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;
      }


      // ## End Custom Web Method
      #endregion LANDING PAGE

      #region Category
      [WebMethod(EnableSession = true)]
      public CServiceResult CategoryGetByForeignKey(string Name, enColCategory10 SortColumn, bool SortAscending, int PageSize, int PageNum)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  // A null collection from the client is replaced by an empty one, so the wrapped
                  // Data never holds null.
                  CServiceDataEnumerable dataEnumerable = new CServiceDataEnumerable();
                  CECategory10s categories = new CECategory10s();
                  categories = CSCCategory10.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);
                  if (categories == null) categories = new CECategory10s();
                  dataEnumerable.SetValue(categories);
                  serviceResult.Data = dataEnumerable;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      /// <summary>
      /// Loads one category; a missing one is replaced by a new empty entity, so the caller gets a
      /// blank object rather than null.
      /// </summary>
      [WebMethod(EnableSession = true)]
      public CServiceResult CategoryGetByPrimaryKey(int CategoryID, bool DeepLoad)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CECategory10 category = CSCCategory10.Instance().GetByPrimaryKey(CategoryID, DeepLoad);
                  if (category == null) category = new CECategory10();
                  serviceResult.Data = category;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult CategorySave(CECategory10_JSON Category, bool DeepSave)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {
                  // Enforces unique names: the lookup returns categories with this name, and the
                  // save is refused when the first match has a different ID. Renaming category 5
                  // to a name held by category 8 fails, resaving category 5 under its own name
                  // passes, and a category whose ID matches no existing row fails if the name is
                  // already taken.
                  CECategory10s categories = CSCCategory10.Instance().GetByForeignKey(Category.Name);
                  if (categories == null) categories = new CECategory10s();
                  if (categories.Count > 0 && categories.First().CategoryID != Category.CategoryID)
                        throw new CRequestValidationEx("The specified name already exists. The category name must be unique.");

                  // The JSON shape goes straight to the client with the action label "save", and
                  // the entity returned by Save becomes the payload.
                  CECategory10 category = CSCCategory10.Instance().Save(CAppManager.AppSettings, Category, "save", DeepSave);
                  serviceResult.Data = category;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult CategoryDelete(List<int> CategoryIDs)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  // Every category is loaded and the requested IDs are matched in memory, so IDs
                  // with no category are skipped silently; the cost is the number of IDs times the
                  // number of categories.
                  CECategory10s CategoryMasters = CSCCategory10.Instance().GetAll();
                  CECategory10s CategoryDeleteMasters = new CECategory10s();

                  if (CategoryIDs == null) CategoryIDs = new List<int>();
                  // Duplicates are removed so the same category is never queued twice, and a null
                  // list becomes an empty delete list.
                  CategoryIDs = CategoryIDs.Distinct().ToList();

                  foreach (int CategoryID in CategoryIDs)
                  {
                        foreach (CECategory10 CategoryMaster in CategoryMasters)
                        {
                              if (CategoryMaster.CategoryID == CategoryID)
                              {
                                    CategoryDeleteMasters.Add(CategoryMaster);
                                    break;
                              }
                        }
                  }

                  try
                  {
                        // The matched categories are deleted in one call. An
                        // InvalidOperationException is rethrown as CRequestValidationEx with the
                        // same message, and any other exception is rethrown unchanged to the outer
                        // handler.
                        CSCCategory10.Instance().Delete(CAppManager.AppSettings, CategoryDeleteMasters);
                  }
                  catch (InvalidOperationException ex)
                  {
                        throw new CRequestValidationEx(ex.Message, ex);
                  }
                  catch (Exception)
                  {
                        throw;
                  }

                  // True is set only when the delete call returned without throwing.
                  serviceResult.Data = true;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }




      #endregion Category


      #region Answer
      [WebMethod(EnableSession = true)]
      public CServiceResult AnswerGetByForeignKey(int QuestionID, int UserID, int? CategoryID, int CategorySectionID, int IsIncludeFAQ, int IsNoCategory, enColAnswer10 SortColumn, bool SortAscending, int PageSize, int PageNum)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CServiceDataEnumerable dataEnumerable = new CServiceDataEnumerable();
                  CEAnswer10s items = new CEAnswer10s();
                  // The filters go to the client in its own argument order; a null result becomes
                  // an empty collection before paths are filled in.
                  items = CSCAnswer10.Instance().GetByForeignKey(QuestionID, CategoryID, UserID, CategorySectionID, IsIncludeFAQ, IsNoCategory, SortColumn, SortAscending, PageSize, PageNum);
                  if (items == null) items = new CEAnswer10s();
                  for (int i = 0; i < items.Count; i++)
                  {
                        // Each answer's attachment path is derived from its ID and stored FileExt;
                        // answers with no extension get null.
                        items[i].AttachmentFilePath = GetAnswerFilePath(items[i], null);
                  }
                  dataEnumerable.SetValue(items);
                  serviceResult.Data = dataEnumerable;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult AnswerGetByPrimaryKey(int AnswerID, bool DeepLoad)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CEAnswer10 item = CSCAnswer10.Instance().GetByPrimaryKey(AnswerID, DeepLoad);
                  if (item == null) item = new CEAnswer10();
                  // A missing answer becomes an empty entity, and with an AnswerID of 0,
                  // GetAnswerFilePath returns null for it.
                  item.AttachmentFilePath = GetAnswerFilePath(item, null);
                  serviceResult.Data = item;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult AnswerSave(CEAnswer10_JSON Answer, bool DeepSave)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {
                  // For a new answer tied to a question, any existing answer for that question
                  // blocks the save, so that path allows at most one answer per question; the
                  // lookup passes 0 and -1 for the other filters.
                  if (Answer.AnswerID == 0 && Answer.QuestionID != 0)
                  {
                        CEAnswer10s answers = CSCAnswer10.Instance().GetByForeignKey(Answer.QuestionID, 0, 0, 0, -1, -1, enColAnswer10.Answer, false);
                        if (answers != null && answers.Any())
                              throw new Exception(SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG);
                  }

                  // The record is saved before the file is handled, because the destination name
                  // is built from the AnswerID of the saved item.
                  CEAnswer10 item = CSCAnswer10.Instance().Save(CAppManager.AppSettings, Answer, "save", DeepSave);

                  // The saved item's AttachmentFilePath is read as the client's request: blank
                  // means remove the attachment, equal to the stored destination means keep it,
                  // and anything else names a newly uploaded file.
                  string attachmentFilePath = CLibraryUtils.ForceString(item.AttachmentFilePath);
                  // Creates the Answer folder if it is missing, so the copy below has a target.
                  GetAnswerDirectoryPath(true);
                  string destAttachmentFilePath = GetAnswerFilePath(item, null);
                  if (attachmentFilePath == "")
                  {
                        //delete attachment
                        if (File.Exists(destAttachmentFilePath))
                        {
                              // FileExt and FileOriginalName are cleared and saved again so the
                              // record no longer points at the deleted file; this happens only if
                              // a file was actually present.
                              CUtils.DeleteFile(destAttachmentFilePath);
                              item.FileExt = null;
                              item.FileOriginalName = null;
                              item = CSCAnswer10.Instance().Save(CAppManager.AppSettings, item, "update - remove attachment");
                        }
                  }
                  else if (!attachmentFilePath.Equals(destAttachmentFilePath, StringComparison.InvariantCultureIgnoreCase))
                  {
                        // Only the file name from the client's path is kept, rebased into this
                        // user's upload folder. Example: AnswerID 42 storing pdf, with a request
                        // naming abc.docx, reads {uploads}{AuthUserID}/abc.docx and writes
                        // Answer/42.docx.
                        attachmentFilePath = $"{CAppManager.ProjectFileUploadsPathBase}{AuthUserID}/{Path.GetFileName(attachmentFilePath)}";

                        if (File.Exists(attachmentFilePath))
                        {
                              // The old attachment is removed before the new destination is
                              // computed, because a different extension gives a different file
                              // name and would otherwise leave the old file behind; if the upload
                              // is missing, nothing changes.
                              CUtils.DeleteFile(destAttachmentFilePath);
                              destAttachmentFilePath = GetAnswerFilePath(item, Path.GetExtension(attachmentFilePath));
                              // Copy followed by delete moves the upload, and the copy overwrites
                              // any file already at the destination.
                              File.Copy(attachmentFilePath, destAttachmentFilePath, true);
                              CUtils.DeleteFile(attachmentFilePath);
                              item.FileExt = Path.GetExtension(attachmentFilePath);
                              // The second save stores the new FileExt; FileOriginalName is not
                              // changed here.
                              item = CSCAnswer10.Instance().Save(CAppManager.AppSettings, item, "update - save attachment");
                        }
                  }

                  serviceResult.Data = item;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult AnswerDelete(List<int> AnswerIDs)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  // Uses the same in-memory matching as CategoryDelete: all answers are loaded,
                  // requested IDs are de-duplicated, and unknown IDs are ignored.
                  CEAnswer10s AnswerMasters = CSCAnswer10.Instance().GetAll();
                  CEAnswer10s AnswerDeleteMasters = new CEAnswer10s();

                  if (AnswerIDs == null) AnswerIDs = new List<int>();
                  AnswerIDs = AnswerIDs.Distinct().ToList();

                  foreach (int AnswerID in AnswerIDs)
                  {
                        foreach (CEAnswer10 AnswerMaster in AnswerMasters)
                        {
                              if (AnswerMaster.AnswerID == AnswerID)
                              {
                                    AnswerDeleteMasters.Add(AnswerMaster);
                                    break;
                              }
                        }
                  }

                  try
                  {
                        // An InvalidOperationException becomes CRequestValidationEx with the same
                        // message; other exceptions reach the outer catch unchanged.
                        CSCAnswer10.Instance().Delete(CAppManager.AppSettings, AnswerDeleteMasters);
                  }
                  catch (InvalidOperationException ex)
                  {
                        throw new CRequestValidationEx(ex.Message, ex);
                  }
                  catch (Exception)
                  {
                        throw;
                  }

                  serviceResult.Data = true;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      /// <summary>
      /// Builds the fixed Answer folder under ProjectFilePathBase; the existence check and creation
      /// run only when asked, so read-side callers passing false never touch the disk.
      /// </summary>
      protected string GetAnswerDirectoryPath(bool createDirectoryNotExist)
      {
            string directoryPath = $"{CAppManager.ProjectFilePathBase}Answer/";
            if (createDirectoryNotExist && !Directory.Exists(directoryPath))
                  CUtils.CreateDirectory(directoryPath);
            return directoryPath;
      }

      /// <summary>
      /// Returns null when the answer is null, has AnswerID 0, or has no extension. An explicit
      /// fileExt takes precedence over item.FileExt, and a missing leading dot is added: AnswerID
      /// 42 with FileExt "pdf" gives {Answer folder}42.pdf, and passing ".docx" gives 42.docx.
      /// </summary>
      protected string GetAnswerFilePath(CEAnswer10 item, string fileExt)
      {
            string filePath = null;
            if (item != null && item.AnswerID != 0)
            {
                  fileExt = CLibraryUtils.ForceString(fileExt);
                  if (fileExt == "")
                        fileExt = CLibraryUtils.ForceString(item.FileExt);
                  if (fileExt != "" && !fileExt.StartsWith("."))
                        fileExt = $".{fileExt}";
                  if (fileExt != "")
                        filePath = $"{GetAnswerDirectoryPath(false)}{item.AnswerID}{fileExt}";
            }
            return filePath;
      }
      #endregion Answer



      #region FAQ




      [WebMethod(EnableSession = true)]
      public CServiceResult FAQSave(CEAnswer10_JSON Answer, bool DeepSave)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  // Saves through the same client as AnswerSave but without the
                  // one-answer-per-question check and without any attachment handling.
                  serviceResult.Data = CSCAnswer10.Instance().Save(CAppManager.AppSettings, Answer, "save");

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult GetSectionFAQs(int AccessPlanID, int SectionID, enColQuestion10 SortColumn, bool SortAscending, int PageSize, int PageNum)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CServiceDataEnumerable dataEnumerable = new CServiceDataEnumerable();
                  CEQuestion10s Questions = new CEQuestion10s();
                  // Reuses the question lookup with 0 in the UserID and GeneralCountryID positions
                  // and 1 as IsFAQ, keeping the caller's section, sort and paging values.
                  Questions = CSCQuestion10.Instance().GetByForeignKey(AccessPlanID, SectionID, 0, 0, 1, SortColumn, SortAscending, PageSize, PageNum);
                  if (Questions == null) Questions = new CEQuestion10s();
                  dataEnumerable.SetValue(Questions);
                  serviceResult.Data = dataEnumerable;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      #endregion FAQ

      #region Question

      [WebMethod(EnableSession = true)]
      public CServiceResult QuestionFilteredByUser(int FilterUserID)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CServiceDataEnumerable dataEnumerable = new CServiceDataEnumerable();
                  CEQuestion10s questions = new CEQuestion10s();
                  // Fetches the questions for FilterUserID with 1 as the second argument, then
                  // fills each LogoFilePath through GetQuestonFilePath before wrapping the list.
                  questions = CSCQuestion10.Instance().GetAllByUserFilter(FilterUserID, 1);
                  foreach (CEQuestion10 question in questions)
                  {
                        question.LogoFilePath = GetQuestonFilePath(question);
                  }
                  dataEnumerable.SetValue(questions);
                  serviceResult.Data = dataEnumerable;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }

      [WebMethod(EnableSession = true)]
      public CServiceResult QuestionGetByForeignKey(int AccessPlanID, int? SectionID, int UserID, int? GeneralCountryID, int IsFAQ, enColQuestion10 SortColumn, bool SortAscending, int PageSize, int PageNum)
      {

            CServiceResult serviceResult = GetServiceResult();

            if (IsServiceResultError(serviceResult)) return serviceResult;

            try
            {

                  CServiceDataEnumerable dataEnumerable = new CServiceDataEnumerable();
                  CEQuestion10s Questions = new CEQuestion10s();
                  // All filters pass through unchanged, SectionID and GeneralCountryID may be
                  // null, and a null result becomes an empty collection.
                  Questions = CSCQuestion10.Instance().GetByForeignKey(AccessPlanID, SectionID, UserID, GeneralCountryID, IsFAQ, SortColumn, SortAscending, PageSize, PageNum);
                  if (Questions == null) Questions = new CEQuestion10s();
                  dataEnumerable.SetValue(Questions);
                  serviceResult.Data = dataEnumerable;

            }
            catch (Exception ex)
            {

                  ConfigureExceptionResult(ex, serviceResult, false);
            }

            return serviceResult;

      }



      #endregion Question



      #endregion Custom Web Methods
}
