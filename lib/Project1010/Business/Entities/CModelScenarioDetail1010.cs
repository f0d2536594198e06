using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A 1010 model scenario with its details, its reagents and the lookups the editor needs, and the workflow rules
    /// (who may submit, delete or set the country default).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelScenarioDetail1010 : CEModelScenarioJSON
    {
        [DataMember]
        public CEModelScenarioDetails1010 Detail { get; set; }

        [DataMember]
        public CEModelScenarioReagent1010s ScenarioReagents { get; set; }

        /// <summary>The liquid panel reagent prices of the scenario's country.</summary>
        [DataMember]
        public CReagentPrice1010s ModelLiquidPanelReagents { get; set; }

        /// <summary>The catalog reagents the scenario uses.</summary>
        [DataMember]
        public CEReagent1010s LookupReagents { get; set; }

        /// <summary>On a deep save: store the country default flag of the details.</summary>
        [DataMember]
        public bool IsDeepSaveCountryDefaultFlag { get; set; }

        /// <summary>True for an administrator (administrator or super user role).</summary>
        public bool CanEditCountryDefault(CEUser user)
        {
            return user != null && IsAdministratorRole(user.UserRoles);
        }

        /// <summary>
        /// An administrator may delete any scenario; the owner (of the stored scenario) only one that is neither submitted
        /// nor a country default (else a delete request is needed).
        /// </summary>
        public CScenarioDeleteResult1010 CanDelete(CEUser user)
        {
            CScenarioDeleteResult1010 retVal = new CScenarioDeleteResult1010();

            if (user == null || (user.UserID != (CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID)?.UserID ?? 0) && !IsAdministratorRole(user.UserRoles)))
            {
                retVal.Message = "Only the owner of the scenario can delete it.";
            }
            else if (!IsAdministratorRole(user.UserRoles) && Detail != null
                && (Detail.IsCountryDefault || Detail.StatusID >= (int)enCEModelScenarioStatus1010.SubmittedForReview))
            {
                retVal.Message = "The scenario has been submitted or is a country default; request its deletion instead.";
            }
            else
            {
                retVal.CanDelete = true;
            }
            return retVal;
        }

        /// <summary>
        /// A saved scenario may be submitted: by a customer (its owner) while it is only saved, by a company representative
        /// or administrator until it is submitted for export approval; message says why not.
        /// </summary>
        public bool CanSubmit(CEUser user, out string message)
        {
            int statusID = Detail != null && Detail.StatusID != 0 ? Detail.StatusID : (int)enCEModelScenarioStatus1010.Saved;
            bool retVal = false;
            message = null;

            if (ScenarioID == 0 || user == null)
            {
                message = "The scenario must be saved before it can be submitted.";
            }
            else if (IsCompanyRole(user.UserRoles) || IsAdministratorRole(user.UserRoles))
            {
                retVal = statusID < (int)enCEModelScenarioStatus1010.SubmittedForApproval;
                message = retVal ? null : "The scenario has already been submitted for export approval.";
            }
            else if (user.UserID != UserID)
            {
                message = "Only the owner of the scenario can submit it.";
            }
            else
            {
                retVal = statusID == (int)enCEModelScenarioStatus1010.Saved;
                message = retVal ? null : "The scenario has already been submitted.";
            }
            return retVal;
        }

        /// <summary>True when the roles include the customer role.</summary>
        public bool IsCustomerRole(CEUserRole[] roles)
        {
            return roles != null && roles.Any(o => o.RoleID == (int)enCERole1010.Customer);
        }

        /// <summary>True when the roles include the company representative role.</summary>
        public bool IsCompanyRole(CEUserRole[] roles)
        {
            return roles != null && roles.Any(o => o.RoleID == (int)enCERole1010.CompanyRepresentative);
        }

        private static bool IsAdministratorRole(CEUserRole[] roles)
        {
            return roles != null && roles.Any(o => o.RoleID == (int)enCERole1010.Administrator || o.RoleID == (int)enCERole1010.SuperUser);
        }
    }
}
