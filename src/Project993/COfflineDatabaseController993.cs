/*
 * Configures offline synchronization for hospitals, departments, hospital-department links and
 * scenarios (titled "Analysis") on top of the base offline database controller, and writes the
 * synced records back through service clients. SyncTableList builds the table definitions, linked
 * to each other by shared view IDs and by toggle actions keyed on hospital and department IDs.
 * SaveOfflineEntityList chooses a path from the table's view ID. Hospitals and departments are
 * matched against unmapped temp entries held in the token's extended detail, while
 * hospital-department links and scenarios are first mapped by the project service and then read
 * back from temp sync records. OnInitializeOfflineSyncToken turns ExtDetail into the
 * COfflineSyncDetail993 that the save path reads, and OnSyncRequestEnd adds hospitals found for
 * the token to the current user when that user has no more than 40.
 */
using Base.Business.Entities;
using Controller;
using Welravia.Library.Utils;
using Project993.Business.Entities;
using Project993.Service.Client;
using Project993.Service.Client.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welravia.Web.Utils;

namespace Project993
{
    public class COfflineDatabaseController993: Controller.COfflineDatabaseController
    {
        #region Enum Definition
        /// <summary>
        /// Each view ID is used in three places: as a table's RenderViewID, as a toggle-action
        /// target, and as a case label in SaveOfflineEntityList. The hospital-department and
        /// scenario IDs are also passed to MapOfflineSyncDetails, so a changed value must stay the
        /// same across all of these uses.
        /// </summary>
        private const string VIEW_ID_HOSP = "hosp";
        private const string VIEW_ID_DEPT = "dept";
        private const string VIEW_ID_HOSP_DEPT = "hosp_dept";
        private const string VIEW_ID_SCENARIO = "scenario";
        #endregion

        #region Constructors and Destructors
        public COfflineDatabaseController993()
        { }
        #endregion

        #region Public Methods
		
        /// <summary>
        /// Reported to the base controller as the offline database version number. It is a fixed
        /// value here.
        /// </summary>
        public override int DatabaseVersionNo()
        {
            return 3;
        }
		
        public override List<COfflineTableBase> SyncTableList()
        {
            // The base tables come first and these four definitions are appended after them in the
            // order hospital, department, hospital-department, scenario.
            List<COfflineTableBase> _list = base.SyncTableList();

            #region Hospital
            // Each index name is a fixed prefix joined to the enum value string of the entity's
            // UpdateToken column. The second argument is the display title.
            COfflineTable<CEHospital993> _h = new COfflineTable<CEHospital993>("INDX_Hospital_" + CUtils.GetEnumValueString(enColHospital993.UpdateToken), "Hospital");
            _h.RenderViewID = VIEW_ID_HOSP;
            _h.SyncType = enCOfflineDataSync.Insert;
            _h.PropertyTitle = new[]{CUtils.GetPropertyName<CEHospital993>(o => o.Name),
                                                CUtils.GetPropertyName<CEHospital993>(o => o.StateIDName)};
            _h.PrimaryKeyProperty = CUtils.GetPropertyName<CEHospitalDepartment993>(o => o.HospitalID);
            _h.SetDateProperties(o => o.DateAdded, o => o.DateModified);
            // Toggle actions link a row in this view to rows in the target view whose key property
            // (the second selector) equals this row's key property (the first selector).
            _h.AddToggleAction<CEHospitalDepartment993>(VIEW_ID_HOSP_DEPT, o => o.HospitalID, o2 => o2.HospitalID, null);
            _h.AddToggleAction<CEScenario993>(VIEW_ID_SCENARIO, o => o.HospitalID, o2 => o2.HospitalID, null);
            _list.Add(_h);
            #endregion
            #region Department
            COfflineTable<CEDepartment993> _d = new COfflineTable<CEDepartment993>("INDX_Department_" + CUtils.GetEnumValueString(enColDepartment993.UpdateToken), "Department");
            _d.RenderViewID = VIEW_ID_DEPT;
            _d.SyncType = enCOfflineDataSync.Insert;
            _d.PropertyTitle = CUtils.GetPropertyName<CEDepartment993>(o => o.Name);
            _d.PrimaryKeyProperty = CUtils.GetPropertyName<CEDepartment993>(o => o.DepartmentID);
            _d.SetDateProperties(o => o.DateAdded, o => o.DateModified);
            _d.AddToggleAction<CEHospitalDepartment993>(VIEW_ID_HOSP_DEPT, o => o.DepartmentID, o2 => o2.DepartmentID, false);
            _d.AddToggleAction<CEScenario993>(VIEW_ID_SCENARIO, o => o.DepartmentID, o2 => o2.DepartmentID, false);
            _list.Add(_d);
            #endregion
            #region Hospital Department
            COfflineTable<CEHospitalDepartment993> _hd = new COfflineTable<CEHospitalDepartment993>("INDX_Hosp_Dept_" + CUtils.GetEnumValueString(enColHospitalDepartment993.UpdateToken), "Hospital Department");
            _hd.RenderViewID = VIEW_ID_HOSP_DEPT;
            _hd.SyncType = enCOfflineDataSync.Insert;
            _hd.PropertyTitle = new[]{CUtils.GetPropertyName<CEHospitalDepartment993>(o => o.DepartmentIDName),
                                                CUtils.GetPropertyName<CEHospitalDepartment993>(o => o.HospitalIDName)};
            // This table sets no PrimaryKeyProperty. Its rows carry both the hospital and
            // department IDs as data attributes, so the pair identifies the link.
            _hd.DataAttributePropertyList = new[] {
                                CUtils.GetPropertyName<CEHospitalDepartment993>(o => o.HospitalID), 
                                CUtils.GetPropertyName<CEHospitalDepartment993>(o => o.DepartmentID)
                            };
            _hd.SetDateProperties(o => o.DateAdded, o => o.DateModified);
            _hd.AddToggleAction<CEHospital993>(VIEW_ID_HOSP, o => o.HospitalID, o => o.HospitalID, true);
            _hd.AddToggleAction<CEDepartment993>(VIEW_ID_DEPT, o => o.DepartmentID, o => o.DepartmentID, true);
            // This overload takes parallel arrays of selectors, matched by position. HospitalID
            // pairs with HospitalID and DepartmentID pairs with DepartmentID, so a scenario
            // matches only when both IDs are equal.
            _hd.AddToggleAction<CEScenario993>(VIEW_ID_SCENARIO, new Expression<Func<CEHospitalDepartment993, object>>[]{
                                                            o => o.HospitalID,
                                                            o => o.DepartmentID
                                                    }, new Expression<Func<CEScenario993, object>>[]
                                                    {
                                                        o => o.HospitalID,
                                                        o => o.DepartmentID
                                                    });
            _list.Add(_hd);
            #endregion
            #region Scenario
            // Unlike the other three tables, SyncType is not set here, so the scenario table keeps
            // whatever default COfflineTable has.
            COfflineTable<CEScenario993> _s = new COfflineTable<CEScenario993>("INDX_Scenario_" + CUtils.GetEnumValueString(enColScenario993.UpdateToken), "Analysis");
            _s.RenderViewID = VIEW_ID_SCENARIO;
            _s.PropertyTitle = new[]{CUtils.GetPropertyName<CEScenario993>(o => o.Name),
                                                CUtils.GetPropertyName<CEScenario993>(o => o.HospitalIDName),
                                                CUtils.GetPropertyName<CEScenario993>(o => o.DepartmentIDName)};
            _s.PrimaryKeyProperty = CUtils.GetPropertyName<CEScenario993>(o => o.ScenarioID);
            _s.DataAttributePropertyList = new[]{CUtils.GetPropertyName<CEScenario993>(o => o.HospitalID),
                                                CUtils.GetPropertyName<CEScenario993>(o => o.DepartmentID)};
            _s.SetDateProperties(o => o.DateAdded, o => o.DateModified);
            // Scenarios are grouped by AnalysisTypeID: value 1 goes under "Patient Testing
            // Workflow" and value 2 under "Financial Impact". The save path treats type 2
            // specially for its model scenario.
            _s.AddGroup("Patient Testing Workflow", o => o.AnalysisTypeID, 1, true);
            _s.AddGroup("Financial Impact", o => o.AnalysisTypeID, 2, true);
            _s.AddToggleAction<CEHospital993>(VIEW_ID_HOSP, o => o.HospitalID, o => o.HospitalID, true);
            _s.AddToggleAction<CEDepartment993>(VIEW_ID_DEPT, o => o.DepartmentID, o => o.DepartmentID, true);
            _s.AddToggleAction<CEHospitalDepartment993>(VIEW_ID_HOSP_DEPT, new Expression<Func<CEScenario993, object>>[]{
                                                            o => o.HospitalID,
                                                            o => o.DepartmentID
                                                    }, new Expression<Func<CEHospitalDepartment993, object>>[]{
                                                        o => o.HospitalID,
                                                        o => o.DepartmentID
                                                    }, true);
            _list.Add(_s);
            #endregion

            return _list;
        }

        public override object SaveOfflineEntityList(
            Base.Business.Entities.CEOfflineSyncToken Token,
            Controller.COfflineTableBase TableDefinition,
            string Data)
        {
            // The base save runs first. Its result is returned unchanged when TableDefinition is
            // null or when the view ID matches none of the cases below.
            object _result = base.SaveOfflineEntityList(Token, TableDefinition, Data);

            if (TableDefinition != null)
            {
                #region Extended Detail for Mapping
                // Token is dereferenced here, so a token is required whenever a table definition
                // is given. If ExtDetail was not converted to COfflineSyncDetail993 on
                // initialization, an empty detail is used and no hospital or department entries
                // can match.
                COfflineSyncDetail993 _d = Token.ExtDetail as COfflineSyncDetail993;
                if (_d == null)
                    _d = new COfflineSyncDetail993();
                CETempOfflineSyncEntity993s _tar = _d.ParentList;
                if (_tar == null)
                    _tar = new CETempOfflineSyncEntity993s();
                #endregion

                switch (TableDefinition.RenderViewID)
                {
                    case VIEW_ID_HOSP:
                        #region Map to Hospital
                        List<CEHospital993_Sync> _hosplist1 = new List<CEHospital993_Sync>();
                        // A null deserialization result becomes an empty array, so the save call
                        // below still runs, with an empty array.
                        CEHospital993_Sync[] _h1 = DeserializeParam<CEHospital993_Sync[]>(Data);
                        if (_h1 == null)
                            _h1 = new CEHospital993_Sync[] { };
                        // Only temp entries of type "H" without a MappedID are considered. Each
                        // takes the first posted hospital with the same ID, and posted hospitals
                        // that have no such entry are not sent to the service.
                        foreach (CETempOfflineSyncEntity993 _t in _tar)
                        {
                            if (_t.EntityType == "H" && !_t.MappedID.HasValue)
                            {
                                foreach (CEHospital993_Sync _entry in _h1)
                                {
                                    if (_entry.HospitalID == _t.EntityID)
                                    {
                                        _entry.SyncDetail = _t;
                                        _hosplist1.Add(_entry);
                                        break;
                                    }
                                }
                            }
                        }
                        // The service result replaces the base result for this view.
                        _result = CSCHospital993.Instance().SaveOfflineHospitals(_hosplist1.ToArray());
                        #endregion
                        break;
                    case VIEW_ID_DEPT:
                        #region Map to Department
                        List<CEDepartment993_Sync> _deptlist = new List<CEDepartment993_Sync>();
                        CEDepartment993_Sync[] _d1 = DeserializeParam<CEDepartment993_Sync[]>(Data);
                        if (_d1 == null)
                            _d1 = new CEDepartment993_Sync[] { };
                        foreach (CETempOfflineSyncEntity993 _t in _tar)
                        {
                            // Same matching as for hospitals, using temp entries of type "D" and
                            // comparing DepartmentID with EntityID.
                            if (_t.EntityType == "D" && !_t.MappedID.HasValue)
                            {
                                foreach (CEDepartment993_Sync _entry in _d1)
                                {
                                    if (_entry.DepartmentID == _t.EntityID)
                                    {
                                        _entry.SyncDetail = _t;
                                        _deptlist.Add(_entry);
                                        break;
                                    }
                                }
                            }
                        }
                        _result = CSCDepartment993.Instance().SaveOfflineDepartments(_deptlist.ToArray());
                        #endregion
                        break;
                    case VIEW_ID_HOSP_DEPT:
                        #region Map to Hospital Department
                        // Mapping runs before the temp hospital-department records are read,
                        // because the MappedHospitalID and MappedDepartmentID values used below
                        // are read from those records after this call.
                        CSCProject993.Instance().MapOfflineSyncDetails(Token.TokenID, true, VIEW_ID_HOSP_DEPT);
                        
                        // After that, we shall merge the result to hospital department
                        List<CEHospitalDepartment993_Sync> _hospdeptlist = new List<CEHospitalDepartment993_Sync>();
                        if (Token.TokenID != 0) // This only happens when there is new data
                        {
                            CETempOfflineSyncHospitalDepartment993s _s2 = CSCTempOfflineSyncHospitalDepartment993.Instance()
                                .GetByForeignKey(Token.TokenID, 1);
                            if (_s2!= null && _s2.Any())
                            {
                                foreach (CETempOfflineSyncHospitalDepartment993 _hd in _s2)
                                {
                                    if(_hd.IsMapped())
                                        _hospdeptlist.Add(new CEHospitalDepartment993_Sync()
                                        {
                                            HospitalID = _hd.MappedHospitalID.Value, DepartmentID = _hd.MappedDepartmentID.Value, SyncDetail = _hd
                                        });
                                }
                                _result = CSCHospitalDepartment993.Instance().SaveOfflineHospitalDepartments(_hospdeptlist.ToArray());
                            }

                        }
                        // The value returned for this view is the list of mapped pairs built
                        // above. It is empty when the token ID is 0 or no mapped records were
                        // found.
                        _result = _hospdeptlist;
                        #endregion
                        break;
                    case VIEW_ID_SCENARIO:
                        #region Map to Scenario
                        // Mapping for scenarios runs before the temp scenario records are read,
                        // for the same reason as in the hospital-department case.
                        CSCProject993.Instance().MapOfflineSyncDetails(Token.TokenID, true, VIEW_ID_SCENARIO);
                        CEScenario993_Sync[] _sc = DeserializeParam<CEScenario993_Sync[]>(Data);
                        List<CEScenario993_Sync> _scenariolist = new List<CEScenario993_Sync>();

                        if (_sc == null)
                            _sc = new CEScenario993_Sync[] { };
                        // Work is done only when at least one scenario was posted and the token
                        // has a nonzero ID.
                        if (_sc != null && _sc.Any() && Token != null && Token.TokenID != 0)
                        {
                            CETempOfflineSyncScenario993s _s3 = CSCTempOfflineSyncScenario993.Instance()
                                .GetByForeignKey(Token.TokenID, -1);
                            if (_s3 == null)
                                _s3 = new CETempOfflineSyncScenario993s();

                            foreach (CEScenario993_Sync _scenario in _sc)
                            {
                                // A posted scenario is paired with the first temp record whose
                                // EntityScenarioID equals its ScenarioID.
                                foreach (CETempOfflineSyncScenario993 _syncscenario in _s3)
                                {
                                    if (_syncscenario.EntityScenarioID == _scenario.ScenarioID)
                                    {
                                        _scenario.SyncDetail = _syncscenario;
                                        break;
                                    }
                                }
                                // Only valid scenarios whose MappedScenarioID is null or 0 are
                                // saved, because ForceInt turns null into 0. MappedHospitalID must
                                // have a value at this point, since .Value is read from it.
                                if (_scenario.IsValid() && CUtils.ForceInt(_scenario.SyncDetail.MappedScenarioID, 0) == 0)
                                {
                                    _scenario.HospitalID = _scenario.SyncDetail.MappedHospitalID.Value;
                                    _scenario.DepartmentID = _scenario.SyncDetail.MappedDepartmentID;
                                    _scenario.ModelScenarioID = _scenario.SyncDetail.MappedScenarioID;
                                    // A scenario posted with a negative ID, such as -3, has its
                                    // IDs cleared through ForceEmptyIDs before saving.
                                    if (_scenario.ScenarioID < 0)
                                        _scenario.ForceEmptyIDs();
                                    if (_scenario.AnalysisTypeID == 2
                                        && _scenario.ModelScenario != null)
                                    {
                                        CEModelScenario _ms = _scenario.ModelScenario;
                                        // For a type-2 scenario, a model scenario with an empty
                                        // ModelID is dropped along with its ID. Otherwise a share
                                        // type of 0 becomes 1, a user ID of 0 becomes the
                                        // signed-in user, and the name is always set to "Financial
                                        // Impact".
                                        if (CUtils.ForceString(_ms.ModelID) == "")
                                        {
                                            _scenario.ModelScenarioID = null;
                                            _scenario.ModelScenario = null;
                                        }
                                        else
                                        {
                                            if (_ms.ShareTypeID == 0)
                                                _ms.ShareTypeID = 1;
                                            if (_ms.UserID == 0)
                                                _ms.UserID = AuthUserID;
                                            _ms.Name = "Financial Impact";
                                        }
                                            
                                    }
                                    _scenariolist.Add(_scenario);
                                }
                                
                            }
                        }

                        // The save runs whenever the token ID is nonzero, even if no scenario
                        // qualified, in which case an empty array is sent.
                        if (Token != null && Token.TokenID != 0)
                        {
                            _result = CSCScenario993.Instance().SaveOfflineScenarios(CAppManager.AppSettings, Token.TokenID, _scenariolist.ToArray());
                        }
                        #endregion
                        break;
                }
            }


            return _result;
        }

        public override Base.Business.Entities.CEOfflineSyncToken OnSyncRequestEnd(Base.Business.Entities.CEOfflineSyncToken Token)
        {
            // The base handler runs first and its token is returned. The checks below use the
            // incoming Token, not the returned one.
            CEOfflineSyncToken _token = base.OnSyncRequestEnd(Token);

            // at the end of the token generation, add all hospital to the current offline user
            CEUserHospital993s _uhs = null;
            int _userID = AuthUserID;
            if (Token != null && Token.TokenID != 0 && _userID != 0)
            {
                _uhs = CSCUserHospital993.Instance().GetByForeignKey(_userID, 0);
                if (_uhs == null)
                    _uhs = new CEUserHospital993s();
                // _cnt is 40 minus the user's existing hospital count, so 35 existing gives 5.
                // With more than 40 existing, _cnt is negative and the hospital query is skipped.
                // With exactly 40, the query still runs with 0.
                int _cnt = 40 - _uhs.Count;
                if (_cnt >= 0)
                {
                    // The query filters on the token ID against the UpdateToken column, and _cnt
                    // is passed in among its arguments.
                    CEHospital993s _hosps = CSCHospital993.Instance().GetByForeignKey(0, null, null, -1, -1, 0, CBaseServiceEntity.SQL_FILTER_DEFAULT_DATE,
                                                    CBaseServiceEntity.SQL_FILTER_DEFAULT_DATE, Token.TokenID, enColHospital993.UpdateToken, true, _cnt, 1);
                    if (_hosps != null && _hosps.Any())
                    {
                        // New user-hospital links are appended to the user's existing ones, and
                        // the combined list is saved only when the query returned hospitals.
                        _uhs.AddRange(_hosps.Select(o => new CEUserHospital993 { HospitalID = o.HospitalID, UserID = _userID }));
                        CSCUserHospital993.Instance().SaveAll(CAppManager.AppSettings, _uhs, _userID, "save", false);
                    }
                }
            }


            return _token;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Ensure the record is properly deserialized.
        /// </summary>
        protected override void OnInitializeOfflineSyncToken(CEOfflineSyncToken Item)
        {
            base.OnInitializeOfflineSyncToken(Item);
            // ExtDetail is converted from JSON into COfflineSyncDetail993 here so that the cast in
            // SaveOfflineEntityList finds the parent list of temp entries.
            if (Item != null)
                Item.ExtDetail = ForceFromObjectJSON<COfflineSyncDetail993>(Item.ExtDetail);
        }

        protected override void TriggerUpdateTokenDetails(CEOfflineSyncToken Token)
        {
            base.TriggerUpdateTokenDetails(Token);
            // After the base update, mapping runs for the token with false and no view ID. The
            // save path, in contrast, passes true and a specific view ID.
            CSCProject993.Instance().MapOfflineSyncDetails(Token.TokenID, false, null);
        }
        #endregion
    }
}
