/*
 * Builds export data and Excel output for the plugin editor, and serves two user-administration
 * lookups. For the Study report, EditorExportReportDataList loads the studies matching the
 * report's filter, then loads each related child set in one call, groups it by StudyID into a
 * dictionary, and attaches each group to its study before returning the list. Other report types
 * go to the base implementation. EditorExportExcelReport chooses the entity type from the report
 * ID when none is given, lets the base class render, and for Excel output merges the header rows
 * above the data on every worksheet. The two session-enabled web methods return classification and
 * platform option lists, substituting an empty collection for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Welravia.Library;
using Welravia.Library.Database;
using Authorization = Welravia.Library.Authorization;
using Welravia.Web.Utils.Controller;
using Doc = Project10.Business.Entities;
using Project10.Service.Client;
using Base.Business.Entities;
using Base.Service.Client;
using Project1047.Service.Client;
using Project1047.Business.Entities;
using Project922.Service.Client;
using Project922.Business.Entities;
using Project969.Service.Client;
using Project969.Business.Entities;
using Project979.Business.Entities;
using Project984.Service.Client;
using Project984.Business.Entities;
using Project993.Service.Client;
using Project993.Business.Entities;
using Project1010.Service.Client;
using Project1010.Business.Service;
using Project1010.Business.Entities;
using Project948.Service.Client;
using Project948.Business.Entities;
using Svg;
using Project947.Business.Entities;
using Project947.Service.Client;
using Controller;

namespace Project947
{
    public partial class CPluginEditorController947 : CPluginEditorController
    {
        /// <summary>
        /// Returns the rows for an export report. Only the Study type is handled here. For that
        /// type, an empty FilterID or a null study result returns an empty list, not the base-class
        /// data.
        /// </summary>
        protected override List<object> EditorExportReportDataList(CReportHandlerBase instance, enCEEditorExportReportType reportID)
        {
            List<object> ret = new List<object>();

            if (reportID == enCEEditorExportReportType.Study)
            {
                // The report's FilterID is read as a string. When it is empty, nothing is loaded
                // and ret stays empty.
                string MaxQueryID = CLibraryUtils.ForceString(instance.GetReportField("FilterID"));

                if (MaxQueryID != "")
                {
                    // The study lookup gets FilterID plus CanAdmin, forced to an int with 0 given
                    // as the fallback. The same filter ID is also passed to most of the child
                    // loads below.
                    CExtendedFilterLookup extendFilter = new CExtendedFilterLookup();
                    extendFilter.Add("FilterID", MaxQueryID);
                    extendFilter.Add("CanAdmin", CLibraryUtils.ForceInt(instance.GetReportField("CanAdmin"), 0));

                    int ClassificationID = CLibraryUtils.ForceInt(instance.GetReportField("ClassificationID"), 0);
                    int ComponentID = CLibraryUtils.ForceInt(instance.GetReportField("ComponentID"), 0);

                    // The base lookup's result is cast to CEStudy947s. If it returns another
                    // collection type, this cast throws InvalidCastException.
                    CEStudy947s studies = (CEStudy947s)StudyGetByForeignKeyV2(ClassificationID, ComponentID, extendFilter);
                    if (studies != null)
                    {
                        // Each child set is fetched in bulk and indexed by StudyID, so attaching
                        // it to a study later costs one dictionary lookup instead of one query per
                        // study. Grouping makes each StudyID key unique, so Add cannot throw on a
                        // duplicate.
                        Dictionary<int, CEStudyUsers> studyUserDict = new Dictionary<int, CEStudyUsers>();
                        CEStudyUser947s studyUsers = CSCProject947.Instance().StudyUserGetByForeignKey(0, 0, MaxQueryID, enColStudyUser947._CommonFlag, true);
                        if (studyUsers != null)
                        {
                            var groups = from x in studyUsers
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudyUsers();
                                item.AddRange(group.List);
                                studyUserDict.Add(group.StudyID, item);
                            }
                        }
                        // Clearing the local drops the reference to the flat list. The grouped
                        // copies stay reachable through the dictionary.
                        studyUsers = null;

                        // Platforms are grouped the same way as users. A study with several
                        // platform rows gets them all in one CEStudyPlatforms.
                        Dictionary<int, CEStudyPlatforms> studyPlatformDict = new Dictionary<int, CEStudyPlatforms>();
                        CEStudyPlatforms studyPlatforms = CSCStudyPlatform.Instance().GetByForeignKey(0, 0, MaxQueryID, enColStudyPlatform._All, true);
                        if (studyPlatforms != null)
                        {
                            var groups = from x in studyPlatforms
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudyPlatforms();
                                item.AddRange(group.List);
                                studyPlatformDict.Add(group.StudyID, item);
                            }
                        }
                        studyPlatforms = null;

                        // Details are one per study and keyed with ToDictionary. A null result is
                        // replaced with an empty collection so ToDictionary has a source. Two
                        // details with the same StudyID would make ToDictionary throw
                        // ArgumentException.
                        CEStudyDetail947s studyDetails = CSCStudyDetail947.Instance().GetByForeignKey(0, 0, MaxQueryID);
                        if (studyDetails == null)
                        {
                            studyDetails = new CEStudyDetail947s();
                        }
                        Dictionary<int, CEStudyDetail947> studyDetailDict = studyDetails.ToDictionary(o => o.StudyID);
                        studyDetails = null;

                        // Country, key opinion leader, publication type and evidence type rows all
                        // follow the same group-by-StudyID pattern as users and platforms.
                        Dictionary<int, CEStudyCountry947s> studyCountryDict = new Dictionary<int, CEStudyCountry947s>();
                        CEStudyCountry947s studyCountry = CSCStudyCountry947.Instance().GetByForeignKey(0, 0, MaxQueryID, enColStudyCountry947._All, true);
                        if (studyCountry != null)
                        {
                            var groups = from x in studyCountry
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudyCountry947s();
                                item.AddRange(group.List);
                                studyCountryDict.Add(group.StudyID, item);
                            }
                        }
                        studyCountry = null;

                        Dictionary<int, CEKeyOpinionLeaderStudys> studyKOLDict = new Dictionary<int, CEKeyOpinionLeaderStudys>();
                        CEKeyOpinionLeaderStudys keyOpinions = CSCKeyOpinionLeaderStudy.Instance().GetByForeignKey(0, 0, MaxQueryID, enColKeyOpinionLeaderStudy._All, true);
                        if (keyOpinions != null)
                        {
                            var groups = from x in keyOpinions
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEKeyOpinionLeaderStudys();
                                item.AddRange(group.List);
                                studyKOLDict.Add(group.StudyID, item);
                            }
                        }
                        keyOpinions = null;

                        Dictionary<int, CEStudyPublicationType947s> studyPubDict = new Dictionary<int, CEStudyPublicationType947s>();
                        CEStudyPublicationType947s studyPubs = CSCStudyPublicationType947.Instance().GetByForeignKey(0, 0, MaxQueryID, enColStudyPublicationType947._All, true);
                        if (studyPubs != null)
                        {
                            var groups = from x in studyPubs
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudyPublicationType947s();
                                item.AddRange(group.List);
                                studyPubDict.Add(group.StudyID, item);
                            }
                        }
                        studyPubs = null;

                        Dictionary<int, CEStudyEvidenceStudyType947s> studyEvidenceTypeDict = new Dictionary<int, CEStudyEvidenceStudyType947s>();
                        CEStudyEvidenceStudyType947s studyEvidence = CSCStudyEvidenceStudyType947.Instance().GetByForeignKey(0, 0, MaxQueryID, enColStudyEvidenceStudyType947._All, true);
                        if (studyEvidence != null)
                        {
                            var groups = from x in studyEvidence
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudyEvidenceStudyType947s();
                                item.AddRange(group.List);
                                studyEvidenceTypeDict.Add(group.StudyID, item);
                            }
                        }
                        studyEvidence = null;

                        // Repository resources, like details, are one per study and use
                        // ToDictionary after the same null-to-empty substitution. A repeated
                        // StudyID would throw here as well.
                        CERepositoryResourceStudys repositoryResources = CSCRepositoryResourceStudy.Instance().GetByForeignKey(0, 0, MaxQueryID, enColRepositoryResourceStudy._All, true);
                        if (repositoryResources == null)
                        {
                            repositoryResources = new CERepositoryResourceStudys();
                        }
                        Dictionary<int, CERepositoryResourceStudy> repositoryResourceDict = repositoryResources.ToDictionary(o => o.StudyID);
                        repositoryResources = null;

                        Dictionary<int, CEStudySupportDocument947s> studySupportDocumentDict = new Dictionary<int, CEStudySupportDocument947s>();
                        // Unlike the other child loads, this call passes null where the others
                        // pass the filter ID, and it requests the All column set.
                        CEStudySupportDocument947s studySupportDocuments = CSCStudySupportDocument947.Instance().GetByForeignKey(0, 0, null, enColStudySupportDocument947.All, true);
                        if (studySupportDocuments != null)
                        {
                            var groups = from x in studySupportDocuments
                                         group x by x.StudyID into g
                                         select new { StudyID = g.Key, List = g };

                            foreach (var group in groups)
                            {
                                var item = new CEStudySupportDocument947s();
                                item.AddRange(group.List);
                                studySupportDocumentDict.Add(group.StudyID, item);
                            }
                        }
                        studySupportDocuments = null;

                        // Each study receives only the child sets whose dictionary holds its
                        // StudyID. A study with no matching rows keeps whatever its property
                        // already held. Example: if the platform query returned two rows for study
                        // 12 and none for study 13, study 12 gets a two-item CEStudyPlatforms and
                        // study 13 is left as it was.
                        foreach (CEStudy947 study in studies)
                        {
                            int studyID = study.StudyID;
                            if (studyPlatformDict.ContainsKey(studyID))
                            {
                                study.StudyPlatforms = studyPlatformDict[studyID];
                            }
                            if (studyDetailDict.ContainsKey(studyID))
                            {
                               study.Detail  = studyDetailDict[studyID];
                            }
                            if (studyKOLDict.ContainsKey(studyID))
                            {
                                study.StudyKeyOpinionLeaders = studyKOLDict[studyID];
                            }
                            if (studyCountryDict.ContainsKey(studyID))
                            {
                                study.StudyCountries = studyCountryDict[studyID];
                            }
                            if (studyPubDict.ContainsKey(studyID))
                            {
                                study.StudyPublicationTypes = studyPubDict[studyID];
                            }
                            if (studyEvidenceTypeDict.ContainsKey(studyID))
                            {
                                study.StudyEvidenceStudyTypes = studyEvidenceTypeDict[studyID];
                            }
                            if (studyUserDict.ContainsKey(studyID))
                            {
                                study.StudyUsers = studyUserDict[studyID];
                            }
                            if (repositoryResourceDict.ContainsKey(studyID))
                            {
                                study.StudyResource = repositoryResourceDict[studyID];
                            }
                            if (studySupportDocumentDict.ContainsKey(studyID))
                            {
                                study.StudySupportDocuments = studySupportDocumentDict[studyID];
                            }
                        }

                        // The studies are added only after every child set is attached, so each
                        // returned row is fully populated.
                        ret.AddRange(studies);
                    }
                }
            }
            else
            {
                // Non-study reports are built entirely by the base class.
                ret = base.EditorExportReportDataList(instance, reportID);
            }

            return ret;
        }

        /// <summary>
        /// Chooses the entity type only when the caller passes none, then delegates rendering to
        /// the base class. For KOL_Manager, the EntityTypeID report field picks the type. Any value
        /// other than KOL, Event or Activity leaves entityType null, and that null is passed on to
        /// the base call.
        /// </summary>
        protected override object EditorExportExcelReport(CReportHandlerBase instance, enCEEditorExportReportType reportID, enCReportExportType exportType, Type entityType = null)
        {
            object objRet = null;

            if (entityType == null)
            {
                switch (reportID)
                {
                    case enCEEditorExportReportType.Study:
                        entityType =  typeof(CEStudy947);
                        break;

                    case enCEEditorExportReportType.KOL_Manager:
                        // The match is an exact, case-sensitive string comparison, so "kol"
                        // selects nothing.
                        string ExportEntityType = instance.GetReportField("EntityTypeID");
                        switch (ExportEntityType)
                        {
                            case "KOL":
                                entityType = typeof(CKeyOpinionLeader947);
                                break;

                            case "Event":
                                entityType = typeof(CEvent947);
                                break;

                            case "Activity":
                                entityType = typeof(CActivity947);
                                break;
                        }
                        break;
                }
            }

            // The base call receives the possibly resolved entity type and returns the rendered
            // export object.
            objRet = base.EditorExportExcelReport(instance, reportID, exportType, entityType);

            // Only Excel output gets extra formatting. The result is cast to CExcel, which throws
            // if the base returned a different type for Excel.
            if (exportType == enCReportExportType.Excel)
            {
                CExcel excel = (CExcel)objRet;
                if (excel != null)
                {
                    // The header height is the start row plus the row offset, each clamped at zero
                    // first. Example: StartRowIndex 2 and OffsetRow 1 give 3, so rows 0 to 2 are
                    // merged.
                    int startRowIndex = Math.Max(excel.RenderSetting.StartRowIndex, 0) + Math.Max(0, excel.RenderSetting.OffsetRow);
                    foreach (SpreadsheetGear.IWorksheet ws in excel.Workbook.Worksheets)
                    {
                        // The range runs from the top-left cell to the last header row and across
                        // the used columns. ColumnCount minus one is the last zero-based column
                        // index. The merge is repeated on every worksheet in the workbook.
                        var range = ws.Cells[0, 0, startRowIndex - 1, ws.UsedRange.ColumnCount - 1];
                        range.Merge();
                    }

                    // Selecting the first sheet makes the workbook open on it.
                    excel.Workbook.Sheets[0].Select();
                }
            }

            return objRet;
        }

        /// <summary>
        /// Returns classifications for user administration, filtered by the IsDisabled option with
        /// the flags passed here. A null result becomes an empty collection, so callers always get
        /// a list.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public CEClassifications UserAdministrationClassifications(bool IsRestrictModuleBasedClassifications = false)
        {
            CEClassifications ret = GetOptionFilteredClassifications(enCPluginEditorClassificationFilterType.IsDisabled, false, true, true);
            if (ret == null)
            {
                ret = new CEClassifications();
            }

            // When the caller asks to restrict module-based classifications, every entry whose
            // ClassificationID is 4 is removed. The list is otherwise left unchanged.
            if (IsRestrictModuleBasedClassifications)
            {
                ret.RemoveAll(o => o.ClassificationID == 4);
            }

            return ret;
        }

        /// <summary>
        /// Returns platforms for user administration with no filter type applied. Like the
        /// classification method, it returns an empty collection instead of null.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public CEPlatforms UserAdministrationPlatforms()
        {
            CEPlatforms ret = GetOptionFilteredPlatforms(enCPluginEditorPlatformFilterType.None, false, true, true);
            if (ret == null)
            {
                ret = new CEPlatforms();
            }
            
            return ret;
        }
    }
}
