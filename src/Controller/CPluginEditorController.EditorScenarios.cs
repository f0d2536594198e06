#pragma warning disable 1591

namespace Controller
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web.Services;
    using Welravia.Library.Utils;
    using Welravia.Web.Utils;

    using Base.Business.Entities;
    using WebApplication;
    
    public partial class CPluginEditorController : CControllerBase
    {
        #region CEClassificationPlatformComponent
        #region ClassificationPlatformComponentGetByForeignKey
        /// <summary>
        /// Looks up classification platform components by platform ID, component ID, the
        /// multiple-editor-groups tri-state, sort and page. When IsCached is true, the result is
        /// read from and written to CCacheManager under a key built from every argument. The method
        /// never returns null.
        /// </summary>
        [WebMethod]
        public virtual CEClassificationPlatformComponents ClassificationPlatformComponentGetByForeignKey(
            int ClassificationPlatformID = 0,
            int ComponentID = 0,
            enCETriState HasMultipleEditorGroups = enCETriState.Both,
            enColClassificationPlatformComponent SortColumn = enColClassificationPlatformComponent.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0,
            bool IsCached = false
        )
        {
            CEClassificationPlatformComponents item = null;
            string CacheKey = null;
            
            if (IsCached)
            {
                // Joins the lookup arguments with underscores, with enums cast to int so the key
                // holds their numeric values. For example, platform 5, component 12, ascending,
                // page size 20 and page 1 give "5_12_<tri>_<col>_True_20_1". Each page and each
                // sort order is therefore cached under its own entry.
                CacheKey = String.Join(
                    "_",
                    ClassificationPlatformID,
                    ComponentID,
                    (int)HasMultipleEditorGroups,
                    (int)SortColumn,
                    SortAscending,
                    PageSize,
                    PageNum
                );
                // A cache miss leaves item null, which sends control into the service call below.
                item = CCacheManager.GetCacheItemEntity<CEClassificationPlatformComponents>(CacheKey);
            }

            if (item == null)
            {
                // HasMultipleEditorGroups goes to the service as its int value, while SortColumn
                // is passed as the enum itself.
                item = Base.Service.Client.CSCClassificationPlatformComponent.Instance().GetByForeignKey(
                    ClassificationPlatformID,
                    ComponentID,
                    (int)HasMultipleEditorGroups,
                    SortColumn,
                    SortAscending,
                    PageSize,
                    PageNum
                );

                // A null service result is replaced by an empty collection before caching, so an
                // empty result is stored under the key as well.
                if (item == null)
                {
                    item = new CEClassificationPlatformComponents();
                }

                if (IsCached)
                {
                    // Stores the result under the same key used for the lookup above. This happens
                    // only when IsCached is set, so uncached calls never write to the cache.
                    CCacheManager.SetAbsoluteCacheItemEntity(item, CacheKey);
                }
            }
            
            // Final guard so the caller always receives a non-null collection.
            if (item == null)
            {
                item = new CEClassificationPlatformComponents();
            }
            
            return item;
        }
        #endregion ClassificationPlatformComponentGetByForeignKey
        #endregion CEClassificationPlatformComponent

        #region CEEditorScenarioCategory
        #region EditorScenarioCategoryGetByForeignKey
        /// <summary>
        /// Lists scenario categories for a reference component, sorted and paged. Only
        /// ReferenceComponentID, the sort and the paging reach the service; _EditorGroupID is not
        /// forwarded. A null result becomes an empty collection.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorScenarioCategorys EditorScenarioCategoryGetByForeignKey(
            int _EditorGroupID = 0,
            Int32? ReferenceComponentID = 0,
            enColEditorScenarioCategory SortColumn = enColEditorScenarioCategory.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0
        )
        {
            // ReferenceComponentID is nullable and defaults to 0, and it is passed to the service
            // exactly as received, including null.
            CEEditorScenarioCategorys item = Base.Service.Client.CSCEditorScenarioCategory.Instance().GetByForeignKey(
                ReferenceComponentID,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum
            );

            if (item == null)
            {
                item = new CEEditorScenarioCategorys();
            }

            return item;
        }
        #endregion EditorScenarioCategoryGetByForeignKey
        #endregion CEEditorScenarioCategory

        #region CEEditorScenarioSection
        #region EditorScenarioSectionGetByForeignKey
        /// <summary>
        /// Lists scenario sections, sorted and paged. IsEditable is an int that defaults to -1 and
        /// is passed unchanged to the service, which applies it as the filter. _EditorGroupID is
        /// not forwarded.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorScenarioSections EditorScenarioSectionGetByForeignKey(
            int _EditorGroupID = 0,
            int IsEditable = -1,
            enColEditorScenarioSection SortColumn = enColEditorScenarioSection.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0
        )
        {
            CEEditorScenarioSections item = Base.Service.Client.CSCEditorScenarioSection.Instance().GetByForeignKey(
                IsEditable,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum
            );

            if (item == null)
            {
                item = new CEEditorScenarioSections();
            }

            return item;
        }
        #endregion EditorScenarioSectionGetByForeignKey
        #endregion CEEditorScenarioSection

        #region CEEditorScenarioGroup
        #region EditorScenarioGroupGetByForeignKey
        /// <summary>
        /// Lists scenario groups for a category, sorted and paged. CategoryID is nullable and is
        /// passed through as given, and a null result becomes an empty collection.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorScenarioGroups EditorScenarioGroupGetByForeignKey(
            int _EditorGroupID = 0,
            Int32? CategoryID = 0,
            enColEditorScenarioGroup SortColumn = enColEditorScenarioGroup.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0
        )
        {
            CEEditorScenarioGroups item = Base.Service.Client.CSCEditorScenarioGroup.Instance().GetByForeignKey(
                CategoryID,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum
            );

            if (item == null)
            {
                item = new CEEditorScenarioGroups();
            }

            return item;
        }
        #endregion EditorScenarioGroupGetByForeignKey
        #endregion CEEditorScenarioGroup

        #region CEEditorSituationRationale
        #region EditorScenarioGroupContentGetByForeignKey
        /// <summary>
        /// Lists scenario group contents by classification and scenario group. Unlike the sibling
        /// list methods, it also forwards _EditorGroupID to the service.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorScenarioGroupContents EditorScenarioGroupContentGetByForeignKey(
            int _EditorGroupID = 0,
            int ClassificationID = 0,
            int ScenarioGroupID = 0,
            enColEditorScenarioGroupContent SortColumn = enColEditorScenarioGroupContent.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0
        )
        {
            // The service expects the arguments in this order: classification, scenario group,
            // editor group, then sort and paging.
            CEEditorScenarioGroupContents item = Base.Service.Client.CSCEditorScenarioGroupContent.Instance().GetByForeignKey(
                ClassificationID,
                ScenarioGroupID,
                _EditorGroupID,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum
            );

            if (item == null)
            {
                item = new CEEditorScenarioGroupContents();
            }

            return item;
        }
        #endregion EditorScenarioGroupContentGetByForeignKey

        #region EditorScenarioGroupGetByPrimaryKey
        /// <summary>
        /// Loads one scenario group by GroupID through the plugin manager instead of a service
        /// client, and DeepLoad is passed along for related data. A group that is not found comes
        /// back as a new, empty CEEditorScenarioGroup rather than null, so callers must detect a
        /// missing group from its field values.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorScenarioGroup EditorScenarioGroupGetByPrimaryKey(
            int _EditorGroupID = 0,
            int GroupID = 0,
            Boolean DeepLoad = false
        )
        {
            // The first argument is passed as null, and the generic type argument fixes the entity
            // type being loaded.
            CEEditorScenarioGroup item = ProjectHandler.PluginManager.GetByPrimaryKey<CEEditorScenarioGroup>(null, GroupID, DeepLoad);

            if (item == null)
            {
                item = new CEEditorScenarioGroup();
            }

            return item;
        }
        #endregion EditorScenarioGroupGetByPrimaryKey

        #region EditorScenarioGroupContentSave
        /// <summary>
        /// Saves a scenario group content item posted as a JSON string. This method and the other
        /// save and delete methods carry the role attribute with IsAdministratorBase set to True.
        /// _ClassificationID is tagged with the EditorGroupClassificationID populate-parameter
        /// attribute. The deserialized object is returned after Save, so it carries whatever state
        /// the Save call leaves on it.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual CEEditorScenarioGroupContent EditorScenarioGroupContentSave(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null,
            Boolean DeepSave = false
        )
        {
            // Deserializes into the _JSON variant of the entity, which is the type the client's
            // Save receives.
            CEEditorScenarioGroupContent_JSON item = DeserializeParam<CEEditorScenarioGroupContent_JSON>(Item);

            // Rejects the write before anything is saved if the posted item belongs to another
            // classification. For example, with _ClassificationID 7 and an item whose
            // ClassificationID is 9, the method throws UnauthorizedAccessException. A null item
            // passes this check.
            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }
            
            // Forwards the application settings, the literal action "save" and the DeepSave flag
            // along with the item.
            Base.Service.Client.CSCEditorScenarioGroupContent.Instance().Save(
                CAppManager.AppSettings,
                item,
                "save",
                DeepSave
            );

            return item;
        }
        #endregion EditorScenarioGroupContentSave
        #endregion CEEditorSituationRationale

        #region CEEditorScenarioGroupSectionContent
        #region EditorScenarioGroupSectionContentSave
        /// <summary>
        /// Follows the same deserialize, classification-check, save and return sequence as the
        /// group content save, for scenario group section content.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual CEEditorScenarioGroupSectionContent EditorScenarioGroupSectionContentSave(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null,
            Boolean DeepSave = false
        )
        {
            CEEditorScenarioGroupSectionContent_JSON item = DeserializeParam<CEEditorScenarioGroupSectionContent_JSON>(Item);

            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }
            
            Base.Service.Client.CSCEditorScenarioGroupSectionContent.Instance().Save(
                CAppManager.AppSettings,
                item,
                "save",
                DeepSave
            );

            return item;
        }
        #endregion EditorScenarioGroupSectionContentSave
        #endregion CEEditorScenarioGroupSectionContent
        
        #region CEEditorSituation
        #region EditorSituationListViewScenarioSectionGet
       /// <summary>
       /// Returns the first scenario section from a one-row page. The call passes IsEditable 0, no
       /// sort column, ascending order, page size 1 and page 1. Unlike the list methods, it returns
       /// null when nothing matches.
       /// </summary>
       [WebMethod]
        public virtual CEEditorScenarioSection EditorSituationListViewScenarioSection()
        {            
            CEEditorScenarioSections items = Base.Service.Client.CSCEditorScenarioSection.Instance().GetByForeignKey(
                0,
                enColEditorScenarioSection.None,
                true,
                1,
                1
            );
                            
            // An empty result yields null instead of an empty object.
            if (!items.Any())
            {   
                return null;       
            }
                            
            return items.First();
        }
        #endregion EditorSituationListViewScenarioSectionGet

        #region EditorSituationGetByForeignKey
        /// <summary>
        /// Returns either a single situation by primary key or a sorted, paged list for a
        /// classification and scenario group. With DeepLoad in the list case, it also fills each
        /// situation's SituationRationales and RationaleList from bulk queries joined in memory.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual CEEditorSituations EditorSituationGetByForeignKey(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            int SituationID = 0,
            int RationaleID = 0,
            int PLatformID = 0,
            Int32 ScenarioGroupID = 0,
            Boolean DeepLoad = false,
            enColEditorSituation SortColumn = enColEditorSituation.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0,
            CEditorSituationLoadOption LoadOption = null
        )
        {            
            CEEditorSituations item = null;
                        
            // A non-zero SituationID selects the single-item path. That path ignores
            // ScenarioGroupID, PLatformID, the sort, the paging and LoadOption.
            if (SituationID != 0)
            {
                item = new CEEditorSituations();
                // In this branch, RationaleID and DeepLoad go to the primary-key lookup, so any
                // deep loading is done by the service rather than by the joining code below.
                CEEditorSituation editorSituation = Base.Service.Client.CSCEditorSituation.Instance().GetByPrimaryKey(
                    SituationID,
                    RationaleID,
                    DeepLoad
                );
                
                // Ownership check on the single situation. For example, situation 42 stored under
                // classification 3 but requested with _ClassificationID 5 throws. A situation that
                // is not found yields an empty collection with no error.
                if (editorSituation != null && editorSituation.ClassificationID != _ClassificationID)
                {
                    throw new UnauthorizedAccessException();
                }
                
                if (editorSituation != null)
                {
                    item.Add(editorSituation);
                }
            }
            else
            {
                // The list query is filtered by _ClassificationID itself, so this branch needs no
                // per-item classification check.
                item = Base.Service.Client.CSCEditorSituation.Instance().GetByForeignKey(
                    _ClassificationID,
                    ScenarioGroupID,
                    SortColumn,
                    SortAscending,
                    PageSize,
                    PageNum
                );
                
                // The in-memory join runs only when DeepLoad is set and at least one situation
                // came back.
                if (DeepLoad && item != null && item.Any())
                {   
                    // Lets a caller supply the situation-rationale links through
                    // LoadOption.MethodEditorSituationRationaleList instead of the service query.
                    bool hasEditorSituationRationaleList = (LoadOption != null);
                    // Maps each SituationID to its situation-rationale link rows.
                    Dictionary<int, CEEditorSituationRationales> dictEditorSituationRationale = new Dictionary<int, CEEditorSituationRationales>();
                    CEEditorSituationRationales editorSituationRationaleList = null;
                    
                    // Maps each RationaleID to its rationale object and is filled from
                    // rationaleList below.
                    Dictionary<int, CEEditorRationale> dictEditorRationale = new Dictionary<int, CEEditorRationale>();
                    CEEditorRationales rationaleList = null;
                               
                    // Without a supplied method, the links are queried by RationaleID,
                    // classification, scenario group and platform, with no sort column and
                    // PageSize and PageNum both 0.
                    if (!hasEditorSituationRationaleList || LoadOption.MethodEditorSituationRationaleList == null)
                    {
                        editorSituationRationaleList = Base.Service.Client.CSCEditorSituationRationale.Instance().GetByForeignKey(
                            0,
                            RationaleID,
                            _ClassificationID,
                            ScenarioGroupID,
                            PLatformID,
                            enColEditorSituationRationale.None,
                            true,
                            0,
                            0
                        );
                    }
                    else
                    {   
                        // The supplied method's result may be null; that case is handled by the
                        // empty-collection guard below.
                        editorSituationRationaleList = LoadOption.MethodEditorSituationRationaleList.Apply();
                    }

                    // RationaleID 0 loads every rationale for the classification, scenario group
                    // and platform, ordered by RationaleSeqNo ascending; otherwise only that one
                    // rationale is loaded.
                    if (RationaleID == 0)
                    {
                        rationaleList = Base.Service.Client.CSCEditorRationale.Instance().GetByForeignKey(
                            _ClassificationID,
                            ScenarioGroupID,
                            0,
                            PLatformID,
                            enColEditorRationale.RationaleSeqNo_Ascending,
                            true,
                            0,
                            0
                        );
                    }
                    else
                    {
                        rationaleList = new CEEditorRationales();
                        CEEditorRationale rationale = Base.Service.Client.CSCEditorRationale.Instance().GetByPrimaryKey(RationaleID);
                        
                        // A lookup that returns null or a rationale with ID 0 is dropped, leaving
                        // an empty list.
                        if (rationale != null && rationale.RationaleID != 0)
                        {
                            rationaleList.Add(rationale);
                        }
                    }   
                    
                    // Ensures the grouping loop below runs over an empty collection rather than
                    // null.
                    if (editorSituationRationaleList == null)
                    {
                        editorSituationRationaleList = new CEEditorSituationRationales();
                    }

                    // Groups the links by SituationID and keeps their incoming order. For example,
                    // links (S1,R1), (S1,R2) and (S2,R1) become S1→[R1,R2] and S2→[R1].
                    foreach (CEEditorSituationRationale editorSituationRationale in editorSituationRationaleList)
                    {
                        CEEditorSituationRationales situationRationales = null;
                            
                        if (dictEditorSituationRationale.ContainsKey(editorSituationRationale.SituationID))
                        {
                            situationRationales = dictEditorSituationRationale[editorSituationRationale.SituationID];
                        }
                        else
                        {
                            situationRationales = new CEEditorSituationRationales();
                            dictEditorSituationRationale.Add(editorSituationRationale.SituationID, situationRationales);
                        }
                            
                        situationRationales.Add(editorSituationRationale);
                    }
                    
                    {   // Rationale List
                        #region RationalePlatform
                        // Load all Rationale Platforms
                        CEEditorRationalePlatforms rationalePlatfromList = Base.Service.Client.CSCEditorRationalePlatform.Instance().GetByForeignKey(
                            RationaleID,
                            0,
                            _ClassificationID,
                            ScenarioGroupID,
                            0,
                            enColEditorRationalePlatform.PlatformOrder_RationaleOrder_Ascending,
                            true,
                            0,
                            0
                        );
                        
                        // Maps each RationaleID to its platform rows, kept in the
                        // PlatformOrder_RationaleOrder ascending order of the query.
                        Dictionary<int, CEEditorRationalePlatforms> dictRationalePlatform = new Dictionary<int, CEEditorRationalePlatforms>();
                                
                        // A null platform list leaves the dictionary empty, so no rationale has
                        // its RationalePlatforms replaced.
                        if (rationalePlatfromList != null)
                        {
                            foreach (CEEditorRationalePlatform rationalePlatfrom in rationalePlatfromList)
                            {
                                CEEditorRationalePlatforms rationalePlatformsList = null;
                                
                                if (dictRationalePlatform.ContainsKey(rationalePlatfrom.RationaleID))
                                {
                                    rationalePlatformsList = dictRationalePlatform[rationalePlatfrom.RationaleID];
                                }
                                else
                                {
                                    rationalePlatformsList = new CEEditorRationalePlatforms();
                                    dictRationalePlatform.Add(rationalePlatfrom.RationaleID, rationalePlatformsList);
                                }
                                
                                rationalePlatformsList.Add(rationalePlatfrom);
                            }
                        }
                        #endregion RationalePlatform
                               
                        #region Rationales
                        // Attaches each rationale's platform rows and indexes the rationale by ID.
                        // Dictionary.Add throws ArgumentException if the same RationaleID appears
                        // twice in rationaleList.
                        foreach (CEEditorRationale rationale in rationaleList)
                        {
                            // asg RationablePlatform
                            if (dictRationalePlatform.ContainsKey(rationale.RationaleID))
                            {
                                rationale.RationalePlatforms = dictRationalePlatform[rationale.RationaleID];
                            }
                            
                            dictEditorRationale.Add(rationale.RationaleID, rationale);
                        }

                        // Gives each situation its grouped links when any exist. Otherwise the
                        // situation keeps its current SituationRationales, or gets an empty
                        // collection if that value is null.
                        foreach (CEEditorSituation editorSituation in item)
                        {
                            if (dictEditorSituationRationale.ContainsKey(editorSituation.SituationID))
                            {
                                editorSituation.SituationRationales = dictEditorSituationRationale[editorSituation.SituationID];
                            }

                            // Keeps SituationRationales non-null for the loop below and for
                            // callers of the returned list.
                            if (editorSituation.SituationRationales == null)
                            {
                                editorSituation.SituationRationales = new CEEditorSituationRationales();
                            }
                            
                            // Builds RationaleList in link order, skipping links whose rationale
                            // was not loaded. For example, links to R1 and R3 with R1 and R2
                            // loaded yield [R1].
                            CEEditorRationales curRationaleList = new CEEditorRationales();
                            
                            foreach (CEEditorSituationRationale situationRationale in editorSituation.SituationRationales)
                            {
                                if (dictEditorRationale.ContainsKey(situationRationale.RationaleID))
                                {
                                    curRationaleList.Add(dictEditorRationale[situationRationale.RationaleID]);
                                }
                            }

                            editorSituation.RationaleList = curRationaleList;                                                        
                        }
                        #endregion Rationales
                    }
                }
            }
            
            // Final guard so the caller always receives a non-null collection.
            if (item == null)
            {
                item = new CEEditorSituations();
            }

            return item;
        }
        #endregion EditorSituationGetByForeignKey

        #region EditorSituationSave
        /// <summary>
        /// Lets a client poll for changes to the situations of a classification and scenario group.
        /// It always returns the current modification key. List is filled only when IsModified
        /// reports a change against the key the client sent, and the client sends the returned key
        /// back on its next call.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole()]
        public virtual WebApplication.CEntityModificationList EditorSituationModificationVerifiedList(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string ModificationKey = null,
            Int32 ScenarioGroupID = 0,
            enColEditorSituation SortColumn = enColEditorSituation.None,
            Boolean SortAscending = true,
            int PageSize = 0,
            int PageNum = 0
        )
        {  
            // Computes the current key for this classification and scenario group, which the
            // client compares on later polls.
            string editorSituationModificationKey = Base.Service.Client.CSCEditorSituation.Instance().GetModificationKey(
                _ClassificationID,
                ScenarioGroupID
            );
            
            // Builds the result with only the key set, so an unchanged poll returns no list.
            CEntityModificationList item = new CEntityModificationList()
            {
                ModificationKey = editorSituationModificationKey
            };
            
            if (item.IsModified(ModificationKey))
            {
                item.List = Base.Service.Client.CSCEditorSituation.Instance().GetByForeignKey(
                    _ClassificationID,
                    ScenarioGroupID,
                    SortColumn,
                    SortAscending,
                    PageSize,
                    PageNum
                );
            
                // Clears ContentHTML and TransactionID on each returned situation, so the response
                // omits those values.
                if (item != null && item.List != null)
                {
                    foreach (CEEditorSituation editorSituation in item.GetList<CEEditorSituations>())
                    {
                        editorSituation.ContentHTML = null;
                        editorSituation.TransactionID = null;
                    }
                }
            }
            
            return item;
        }

        /// <summary>
        /// Saves a situation posted as JSON. The steps run in a fixed order: classification check,
        /// setting IsSaveReferenceList, the plugin manager's OnPreSave hook, then the service save.
        /// The object is returned after saving.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual CEEditorSituation EditorSituationSave(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null,
            Boolean DeepSave = false,
            Boolean IsSaveReferenceList = false
        )
        {
            CEEditorSituation item = DeserializeParam<CEEditorSituation>(Item);

            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }
            
            // The flag is set before OnPreSave so that both the hook and the save see it.
            item.IsSaveReferenceList = IsSaveReferenceList;            
            ProjectHandler.PluginManager.OnPreSave(item, DeepSave);
                                    
            Base.Service.Client.CSCEditorSituation.Instance().Save(
                CAppManager.AppSettings,
                item,
                "save",
                DeepSave
            );

            return item;
        }
        #endregion EditorSituationSave

        #region EditorSituationDelete
        /// <summary>
        /// Deletes a situation posted as JSON after the classification check.
        /// IsCascadeDeleteRationale defaults to true and is copied onto the item before Delete. The
        /// method returns true whenever no exception is thrown.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual bool EditorSituationDelete(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null,
            Boolean IsCascadeDeleteRationale = true
        )
        {
            CEEditorSituation item = DeserializeParam<CEEditorSituation>(Item);

            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }

            item.IsCascadeDeleteRationale = IsCascadeDeleteRationale;
            Base.Service.Client.CSCEditorSituation.Instance().Delete(
                CAppManager.AppSettings,
                item
            );

            return true;
        }
        #endregion EditorSituationDelete
        #endregion CEEditorSituation

        #region CEEditorSituationRationale
        #region EditorSituationRationaleSave
        /// <summary>
        /// Saves a situation-rationale link using the _JSON entity type. It follows the same order
        /// as the situation save: classification check, IsSaveReferenceList, OnPreSave, then Save.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual CEEditorSituationRationale EditorSituationRationaleSave(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null,
            Boolean DeepSave = false,
            Boolean IsSaveReferenceList = false
        )
        {
            CEEditorSituationRationale_JSON item = DeserializeParam<CEEditorSituationRationale_JSON>(Item);
            
            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }

            item.IsSaveReferenceList = IsSaveReferenceList;
            ProjectHandler.PluginManager.OnPreSave(item, DeepSave);
                                    
            Base.Service.Client.CSCEditorSituationRationale.Instance().Save(
                CAppManager.AppSettings,
                item,
                "save",
                DeepSave
            );

            return item;
        }
        #endregion EditorSituationRationaleSave

        #region DeleteEditorSituationRationale
        /// <summary>
        /// Deletes a situation-rationale link after the classification check. There is no cascade
        /// flag, and the method returns true whenever no exception is thrown.
        /// </summary>
        [WebMethod(EnableSession = true)]
        [CAttributeEditorComponentUserRole(IsAdministratorBase = enCETriState.True)]
        public virtual bool EditorSituationRationaleDelete(
            int _EditorGroupID = 0,
            [CAttributePopulateParameter(
                ParamType = enCAttributeEditorComponentParamType.EditorGroupClassificationID
            )]
            int _ClassificationID = 0,
            string Item = null
        )
        {
            CEEditorSituationRationale_JSON item = DeserializeParam<CEEditorSituationRationale_JSON>(Item);
                        
            if (item != null && item.ClassificationID != _ClassificationID)
            {
                throw new UnauthorizedAccessException();
            }

            Base.Service.Client.CSCEditorSituationRationale.Instance().Delete(
                CAppManager.AppSettings,
                item
            );

            return true;
        }
        #endregion DeleteEditorSituationRationale
        #endregion CEEditorSituationRationale
    #region RepositoryDocumentTypes
    /// <summary>
    /// Returns all repository document types ordered by DisplayOrder ascending, cached as a whole
    /// list in CCacheManager, with -1 as the filter argument. The list is looked up and stored by
    /// entity type with no explicit key, and an empty collection is cached when the service returns
    /// null.
    /// </summary>
    public CERepositoryDocumentTypes RepositoryDocumentTypes()
    {
        CERepositoryDocumentTypes results = CCacheManager.GetCacheItemEntityList<CERepositoryDocumentTypes>();
        
        if (results == null)
        {
            results = Base.Service.Client.CSCRepositoryDocumentType.Instance().GetByForeignKey(
                -1,
                enColRepositoryDocumentType.DisplayOrder_Ascending,
                true,
                0,
                0
            );
                    
            if (results == null)
            {
                results = new CERepositoryDocumentTypes();
            }

            CCacheManager.SetAbsoluteCacheItemEntityList(results);
        }
        
        return results;
    }
    #endregion RepositoryDocumentTypes

    #region RepositoryResource
    #region RepositoryResourceFilterQueryPortionTemplateSQL
    /// <summary>
    /// Lazily loads the filter query SQL template text. It checks the instance field first, then
    /// the application cache under a fixed key, and finally reads the file
    /// SQL_Template/csp_RepositoryResource_FilterQueryPortion.sql under CAppManager.FilePathBase
    /// and caches its contents. Any exception from File.ReadAllText, such as for a missing file,
    /// propagates to the caller.
    /// </summary>
    protected string RepositoryResourceFilterQueryPortionTemplateSQL
    {
        get
        {
            if (m_repositoryResourceFilterQueryPortionTemplateSQL == null)
            {
                m_repositoryResourceFilterQueryPortionTemplateSQL = CCacheManager.GetCacheItem(
                    "RepositoryResourceFilterQueryPortionTemplateSQL"
                ) as string;

                if (m_repositoryResourceFilterQueryPortionTemplateSQL == null)
                {
                    string filterQueryPortionTemplateSQLFilePath = Path.Combine(
                        CAppManager.FilePathBase,
                        "SQL_Template",
                        "csp_RepositoryResource_FilterQueryPortion.sql"
                    );

                    m_repositoryResourceFilterQueryPortionTemplateSQL = File.ReadAllText(
                        filterQueryPortionTemplateSQLFilePath
                    );

                    CCacheManager.SetAbsoluteCacheItem(
                        "RepositoryResourceFilterQueryPortionTemplateSQL",
                        m_repositoryResourceFilterQueryPortionTemplateSQL
                    );
                }
            }

            return m_repositoryResourceFilterQueryPortionTemplateSQL;
        }
    }
    #endregion RepositoryResourceFilterQueryPortionTemplateSQL

    #region RepositoryResourcePopulateFromDataReader
    /// <summary>
    /// Builds repository resources from a data reader. First it chooses the repository fields whose
    /// values are copied onto each resource: the context user view's fields that have column SQL
    /// and a non-empty property path, plus other such fields with EditorDataTypeID 1000 that the
    /// view did not already select. It then reads each row into a new resource and returns them in
    /// reader order.
    /// </summary>
    private CERepositoryResources RepositoryResourcePopulateFromDataReader(
        CSafeDataReader reader
    )
    {
        CERepositoryResources results = new CERepositoryResources();
                            
        // When RecordsAffected is 0, no rows are read and an empty collection is returned.
        if (reader.RecordsAffected != 0)
        {
            Base.Data.DataAccess.CDARepositoryResource dataAccessRepositoryResource = new Base.Data.DataAccess.CDARepositoryResource();
            // These field definitions are the pool that the user view's field IDs are matched
            // against.
            CERepositoryFields phRepositoryField = RepositoryFields();
            // Records the IDs chosen from the view so the second pass below does not add the same
            // field twice.
            Dictionary<int, bool> dictInstanceField = new Dictionary<int, bool>();
            CERepositoryFields instanceFields = new CERepositoryFields();
                    
            if (m_contextRepositoryUserView != null
                && m_contextRepositoryUserView.ViewFields != null)
            {
                // Keeps the view's field order and finds each field definition by a linear search
                // on FieldID.
                foreach (CERepositoryUserViewField repositoryUserViewField in m_contextRepositoryUserView.ViewFields)
                {
                    CERepositoryField repositoryField = null;
                    
                    foreach (CERepositoryField curRepositoryField in phRepositoryField)
                    {
                        if (repositoryUserViewField.FieldID == curRepositoryField.FieldID)
                        {
                            repositoryField = curRepositoryField;
                            break;
                        }
                    }
                    
                    // Skips fields with no defined column SQL or an empty property path, since
                    // there is no column to read or no property to set.
                    if (repositoryField != null 
                        && repositoryField.HasDefinedColumnSQL()
                        && CLibraryUtils.ForceString(repositoryField.ClassPropertyPath) != "")
                    {
                        instanceFields.Add(repositoryField);
                        dictInstanceField[repositoryField.FieldID] = true;
                    }
                }
            }
                    
            // Second pass, which adds fields with EditorDataTypeID 1000 that meet the same
            // conditions and were not selected by the view.
            foreach (CERepositoryField repositoryField in phRepositoryField)
            {
                if (repositoryField.EditorDataTypeID == 1000
                    && repositoryField.HasDefinedColumnSQL()
                    && CLibraryUtils.ForceString(repositoryField.ClassPropertyPath) != ""
                    && !dictInstanceField.ContainsKey(repositoryField.FieldID))
                {
                    instanceFields.Add(repositoryField);
                }
            }
                    
            while (reader.Read())
            {
                CERepositoryResource curItem = RepositoryResourceNewInstance();
                dataAccessRepositoryResource.PopulateSingleFromDataReader(reader, true, curItem);
                // The Is_User_Favorite column is read as an int, and only the value 1 marks the
                // resource as a favorite.
                curItem.IsUserFavorite = (int)reader["Is_User_Favorite"] == 1;
                        
                foreach (CERepositoryField instanceField in instanceFields)
                {
                    // Reads the dynamic column named after the field ID; for example, field 17 is
                    // read from "Field_17".
                    object readerFieldValue = reader[string.Format("Field_{0}", instanceField.FieldID)];
                                                
                    try
                    {
                        SetPropertyPathValue(curItem, instanceField.ClassPropertyPath, readerFieldValue);
                    }
                    catch(Exception ex)
                    {
                        // Tags the exception with the property path that failed before rethrowing
                        // it, so the error data identifies which field mapping broke.
                        ex.Data.Add("CLASS_PROPERTY_PATH", instanceField.ClassPropertyPath);
                        throw ex;
                    }
                }
                
                // The extension hook runs after all standard and dynamic fields are set, so an
                // override sees a fully populated item.
                RepositoryResourcePopulateSingleFromDataReader(reader, m_contextRepositoryUserView, curItem);
      
                results.Add(curItem);
            }            
        }
                
        return results;
    }
    #endregion RepositoryResourcePopulateFromDataReader

    #region RepositoryResourceNewInstance
    /// <summary>
    /// Overridable factory that lets a derived controller supply its own resource subtype for each
    /// row.
    /// </summary>
    protected virtual CERepositoryResource RepositoryResourceNewInstance()
    {
        return new CERepositoryResource();
    }
    #endregion RepositoryResourceNewInstance

    #region RepositoryResourcePopulateSingleFromDataReader
    /// <summary>
    /// Per-row hook that does nothing by default and is called with the reader, the context user
    /// view and the item being built.
    /// </summary>
    protected virtual void RepositoryResourcePopulateSingleFromDataReader(
        CSafeDataReader reader,
        CERepositoryUserView userView,
        CERepositoryResource item)
    {
    }
    #endregion RepositoryResourcePopulateSingleFromDataReader
    #endregion CEDRepositoryResource
    }
}

#pragma warning restore 1591
