/*
 * Adds a scenario table to the offline database sync and saves scenarios sent from an offline
 * client. SyncTableList registers the table under the "scenario" view ID. SaveOfflineEntityList
 * recognises that ID and pushes new and deleted scenarios to the service in one call. The sync
 * token's ExtDetail carries a COfflineSyncDetail1047 whose DeletedScenarios list feeds that call,
 * and OnInitializeOfflineSyncToken turns ExtDetail into that type when a token is set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using Base.Business.Entities;
using Base.Service.Client;
using Controller;
using Project1047.Service.Client;
using Welravia.Web.Utils;

namespace Project1047
{
    /// <summary>
    /// Controller.COfflineDatabaseController implementation.
    /// </summary>
    public class COfflineDatabaseController1047 : COfflineDatabaseController
    {
        #region constants

        #region VIEW_ID constants
        //this is where we retrieve data, which view specifically
        private const string VIEW_ID_SCENARIO = "scenario";
        #endregion VIEW_ID constants

        #endregion constants

        #region constructors

        public COfflineDatabaseController1047()
        {
        }

        #endregion constructors

        #region methods

        public override int DatabaseVersionNo()
        {
            return 3;
        }

        public override List<COfflineTableBase> SyncTableList()
        {
            //this gets overridding the base, because we added some project specific ones
            var ret = base.SyncTableList();

            //define the scenario tables
            var tScenario = new COfflineTable<CEModelScenario>("INDX_ModelScenario_" + CUtils.GetEnumValueString(enColModelScenario.Name), CUtils.GetPropertyName((CEModelScenario o) => o.ScenarioID), null);
            // The table is indexed under INDX_ModelScenario_ plus the string form of the Name
            // column and keyed on ScenarioID. This view ID is the value SaveOfflineEntityList
            // switches on, so both places must use VIEW_ID_SCENARIO.
            tScenario.RenderViewID = VIEW_ID_SCENARIO;
            tScenario.DisplayName = "Analysis";
            // Rows sync as updates, with Name as the display title and DateAdded and DateModified
            // registered as the date properties.
            tScenario.SyncType = enCOfflineDataSync.Update;
            tScenario.PropertyTitle = new String[] { CUtils.GetPropertyName((CEModelScenario o) => o.Name) };
            tScenario.PrimaryKeyProperty = CUtils.GetPropertyName((CEModelScenario o) => o.ScenarioID);
            tScenario.SetDateProperties(
                o => o.DateAdded
                , o => o.DateModified
                );

            ret.Add(tScenario);

            return ret;
        }

        public override object SaveOfflineEntityList(CEOfflineSyncToken Token, COfflineTableBase TableDefinition, string Data)
        {
            // The base result is kept only for tables other than the scenario view; for scenarios
            // it is replaced below.
            var ret = base.SaveOfflineEntityList(Token, TableDefinition, Data);

            if(TableDefinition != null)
            {
                switch(TableDefinition.RenderViewID)
                {
                    case VIEW_ID_SCENARIO:
                        var scenarioAssignedList = DeserializeParam<CEModelScenarios>(Data);
                        var deletedScenarios = new CEModelScenarios();

                        if(scenarioAssignedList == null) scenarioAssignedList = new CEModelScenarios();

                        // From here the result is an empty list unless the service sync runs,
                        // which includes the cases of no token and a TokenID of 0.
                        ret = new CEModelScenarios();

                        // Only a token with a nonzero TokenID gets its deleted list read, and the
                        // service is called only when the assigned list or the deleted list has
                        // entries.
                        if(Token != null && Token.TokenID != 0)
                        {
                            var extDetail = ForceFromObjectJSON<COfflineSyncDetail1047>(Token.ExtDetail);
                            if(extDetail == null) extDetail = new COfflineSyncDetail1047();

                            //retrieve deleted scenarios
                            deletedScenarios = extDetail.DeletedScenarios != null ? extDetail.DeletedScenarios : new CEModelScenarios();

                            //apply correct UserID and Type to new scenarios
                            foreach(var item in scenarioAssignedList)
                            {
                                // An ID of zero or below marks a scenario created offline; it
                                // receives the signed-in user and share type 1 where those are
                                // unset, while existing scenarios keep their values.
                                if(item.ScenarioID == 0 || item.ScenarioID < 0)
                                {
                                    if(item.UserID == 0) item.UserID = this.AuthUserID;
                                    if(item.ShareTypeID == 0) item.ShareTypeID = 1;
                                }
                            }

                            //sync the results
                            if(deletedScenarios.Any() || scenarioAssignedList.Any())
                                ret = CSCProject1047.Instance().SyncOfflineModelScenarios(CAppManager.AppSettings, scenarioAssignedList, deletedScenarios);
                        }
                        break;
                }
            }

            return ret;
        }

        protected override void OnInitializeOfflineSyncToken(CEOfflineSyncToken Item)
        {
            base.OnInitializeOfflineSyncToken(Item);
            if(Item != null)
            {
                // Stores the typed detail on the token, so SaveOfflineEntityList can read the
                // deleted-scenario list back from ExtDetail.
                Item.ExtDetail = ForceFromObjectJSON<COfflineSyncDetail1047>(Item.ExtDetail);
            }
        }

        #endregion methods

    }

    /// <summary>
    /// Extra sync detail kept in the token's ExtDetail. The constructor starts DeletedScenarios
    /// empty, and SaveOfflineEntityList still checks it for null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COfflineSyncDetail1047
    {
        [DataMember]
        public CEModelScenarios DeletedScenarios { get; set; }

        public COfflineSyncDetail1047()
        {
            this.DeletedScenarios = new CEModelScenarios();
        }
    }
}
