/*
 * Adds a model scenario table to the offline sync and writes scenario changes sent by the client.
 * The version is raised to 3. SyncTableList appends a scenario table keyed by ScenarioID under the
 * "scenario" view id. SaveOfflineEntityList dispatches on that view id, fills defaults for new
 * scenarios, and sends the updates together with the deletions held in the token's ExtDetail to
 * the project service. OnInitializeOfflineSyncToken turns ExtDetail into COfflineSyncDetail1024 on
 * every token passed through the base entry points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Base.Business.Entities;
using System.Runtime.Serialization;
using Project1024.Service.Client;
using Controller;
using Welravia.Library;
using Welravia.Web.Utils;

namespace Project1024
{
    public class COfflineDatabaseController1024 : COfflineDatabaseController
    {
        /// <summary>
        /// Shared by the table definition and the switch in SaveOfflineEntityList; both must use
        /// the same value for saves to be handled.
        /// </summary>
        private const string VIEW_ID_SCENARIO = "scenario";

        //================================================================
        public COfflineDatabaseController1024()
        {
        }

        //================================================================
        public override int DatabaseVersionNo()
        {
            return 3;
        }

        //================================================================
        public override List<COfflineTableBase> SyncTableList()
        {
            List<COfflineTableBase> resItem = base.SyncTableList();
            // The index name is the prefix followed by the string value of the scenario Name
            // column.
            COfflineTable<CEModelScenario> table = new COfflineTable<CEModelScenario>("INDX_ModelScenario_" + CUtils.GetEnumValueString(enColModelScenario.Name),
                null,
                null);
            {
                table.PrimaryKeyProperty = CUtils.GetPropertyName<CEModelScenario>(o => o.ScenarioID);
                table.RenderViewID = VIEW_ID_SCENARIO;
                table.DisplayName = "Analysis";
                table.SyncType = enCOfflineDataSync.Update;
                table.PropertyTitle = new string[] {
                    CUtils.GetPropertyName<CEModelScenario>(o => o.Name),
                };
                // Registers DateAdded and DateModified as the table's date properties.
                table.SetDateProperties(o => o.DateAdded, o => o.DateModified);
            }
            resItem.Add(table);
            return resItem;
        }

        //================================================================
        public override object SaveOfflineEntityList(CEOfflineSyncToken Token, COfflineTableBase TableDefinition, string Data)
        {
            // The base call runs OnInitializeOfflineSyncToken on the token. Its null result is
            // what a null definition or an unknown view id returns.
            object resItem = base.SaveOfflineEntityList(Token, TableDefinition, Data);
            if (TableDefinition != null)
            {
                switch (TableDefinition.RenderViewID)
                {
                    case VIEW_ID_SCENARIO:
                        {
                            // Missing or unparsable data is treated as an empty update list.
                            CEModelScenarios DbUpdateList = this.DeserializeParam<CEModelScenarios>(Data);
                            CEModelScenarios DbDeleteList = new CEModelScenarios();
                            if (DbUpdateList == null)
                            {
                                DbUpdateList = new CEModelScenarios();
                            }
                            // For the scenario view the default is an empty list, returned when
                            // the token has no TokenID or there is nothing to update or delete.
                            resItem = new CEModelScenarios();
                            if (Token != null && Token.TokenID != 0)
                            {
                                // ExtDetail is converted again and falls back to an empty detail,
                                // so DbDeleteList is never null.
                                COfflineSyncDetail1024 ExtDetail = this.ForceFromObjectJSON<COfflineSyncDetail1024>(Token.ExtDetail);
                                if (ExtDetail == null)
                                {
                                    ExtDetail = new COfflineSyncDetail1024();
                                }
                                DbDeleteList = (ExtDetail.DeletedScenarios != null) ? ExtDetail.DeletedScenarios : new CEModelScenarios();
                                foreach (CEModelScenario Item in DbUpdateList)
                                {
                                    // Scenarios with an id of zero or below get the session user
                                    // and the bookmarked-system share type where those fields are
                                    // unset. Scenarios with positive ids keep their values.
                                    if (Item.ScenarioID == 0 || Item.ScenarioID < 0 )
                                    {
                                         if (Item.UserID == 0)
                                        {
                                            Item.UserID = this.AuthUserID;
                                        }
                                        if (Item.ShareTypeID == 0)
                                        {
                                            Item.ShareTypeID = (short)enumModelScenarioShareType.BookmarkedSystemScenario;
                                        }
                                    }
                                }
                                if (DbDeleteList.Any() || DbUpdateList.Any())
                                {
                                    // The service is called only when at least one scenario is to
                                    // be updated or deleted.
                                    resItem = CSCProject1024.Instance().SyncOfflineModelScenarios(CAppManager.AppSettings, DbUpdateList, DbDeleteList, false);
                                }
                            }
                            break;
                        }
                }
            }
            return resItem;
        }

        //================================================================
        protected override void OnInitializeOfflineSyncToken(CEOfflineSyncToken Item)
        {
            base.OnInitializeOfflineSyncToken(Item);
            if (Item != null)
            {
                // Replaces the raw ExtDetail with the typed detail object, so later code in the
                // request reads DeletedScenarios directly.
                Item.ExtDetail = this.ForceFromObjectJSON<COfflineSyncDetail1024>(Item.ExtDetail);
            }
        }
    }

    /// <summary>
    /// Detail stored in a token's ExtDetail, carrying the scenarios the client deleted.
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class COfflineSyncDetail1024
    {
        [DataMember()]
        public CEModelScenarios DeletedScenarios { get; set; }
        public COfflineSyncDetail1024()
        {
            // Starts with an empty list, but readers such as SaveOfflineEntityList still check for
            // null.
            this.DeletedScenarios = new CEModelScenarios();
        }
    }
}
