using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A user account of the platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUser
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string PasswordEncrypted { get; set; }

        [DataMember]
        public string ResetCode { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool IsLocked { get; set; }

        [DataMember]
        public bool IsPreApproved { get; set; }

        [DataMember]
        public bool IsEmailRequest { get; set; }

        [DataMember]
        public DateTime? LastLogin { get; set; }

        [DataMember]
        public int LoginNum { get; set; }

        [DataMember]
        public CEUserRole[] UserRoles { get; set; }

        [DataMember]
        public string UserRolesStr { get; set; }

        [DataMember]
        public CEUserActiveDirectory UserActiveDirectory { get; set; }

        [DataMember]
        public CEUserClassificationPlatformRoles UserClassificationPlatformRoles { get; set; }
        /// <summary>"First Last", or the username when the user has no name.</summary>
        public string GetFullDisplayName()
        {
            string retVal = string.Format("{0} {1}", FirstName, LastName).Trim();
            return retVal != "" ? retVal : Username;
        }

        /// <summary>True for an account of the platform itself, not one linked to the directory of an integrated login.</summary>
        public bool IsWelraviaUser()
        {
            return UserActiveDirectory == null || UserActiveDirectory.UserID == 0;
        }

        /// <summary>Called by a deep save once the user is stored; a project's user item stores there what its deep-save flags ask for.</summary>
        public virtual void OnDeepSaved()
        {
        }
    }

    /// <summary>
    /// CEUser as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserJSON : CEUser
    {
    }

    /// <summary>
    /// List of CEUser.
    /// </summary>
    [Serializable]
    public class CEUsers : CEntityListBase<CEUser>
    {
    }

    /// <summary>
    /// Columns of CEUser, for sorting and filtering.
    /// </summary>
    public enum enColUser
    {
        None,
        UserID,
        Username,
        Email,
        FirstName,
        LastName,
        PasswordEncrypted,
        ResetCode,
        IsDeleted,
        IsLocked,
        IsPreApproved,
        IsEmailRequest,
        LastLogin,
        LoginNum,
        UserRolesStr,
        EmailForeignKeyDistinct
    }

    /// <summary>
    /// Extra columns of CEUser lists (none so far).
    /// </summary>
    public enum enColUserExt
    {

    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "User" table.
    /// </summary>
    public class CSCUser : CSCBase<CSCUser, CEUser, CEUsers, enColUser>
    {
        /// <summary>The user with this key, or null; with its roles, directory link and platform roles when DeepLoad.</summary>
        public CEUser GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            CEUser retVal = GetByPrimaryKeyBase(UserID, DeepLoad);

            if (retVal != null && DeepLoad)
            {
                retVal.UserRoles = CSCUserRole.Instance().GetByForeignKey(UserID, 0, -1).ToArray();
                retVal.UserActiveDirectory = CSCUserActiveDirectory.Instance().GetByPrimaryKey(UserID);
            }
            return retVal;
        }

        /// <summary>The users that match the filters (IsDeleted/IsEmailRequest: 0 no, 1 yes, -1 any; null: any), sorted and paged.</summary>
        public CEUsers GetByForeignKey(int IsDeleted = -1, string Username = null, string Email = null, int IsEmailRequest = -1, enColUser SortColumn = enColUser.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUsers retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsDeleted", IsDeleted, "Username", Username, "Email", Email, "IsEmailRequest", IsEmailRequest);

            if (SortColumn == enColUser.EmailForeignKeyDistinct)
            {
                CEUsers distinct = new CEUsers();
                distinct.AddRange(retVal.GroupBy(o => (o.Email ?? "").ToLowerInvariant()).Select(g => g.First()));
                distinct.NumItems = distinct.Count;
                retVal = distinct;
            }
            return retVal;
        }

        /// <summary>The users that own scenarios of the model (ModelID "" = any), by lock state (-1 any) and role (0 any).</summary>
        public CEUsers GetModelScenarioUsers(string ModelID, int IsLocked, int RoleID)
        {
            CEUsers retVal = QueryBase("SELECT u.* FROM \"User\" u WHERE NOT u.\"IsDeleted\""
                + " AND (@p1 = -1 OR u.\"IsLocked\" = (@p1 = 1))"
                + " AND (@p2 = 0 OR EXISTS (SELECT 1 FROM \"UserRole\" r WHERE r.\"UserID\" = u.\"UserID\" AND r.\"RoleID\" = @p2))"
                + " AND EXISTS (SELECT 1 FROM \"ModelScenario\" s WHERE s.\"UserID\" = u.\"UserID\" AND (@p0 = '' OR s.\"ModelID\" = @p0))"
                + " ORDER BY u.\"LastName\", u.\"FirstName\"", ModelID ?? "", IsLocked, RoleID);
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>Inserts or updates the user; with deepSave also its roles (replacing the stored ones) and directory link, then what the item's OnDeepSaved stores.</summary>
        public CEUser Save(CEAppSettings appSettings, CEUser item, string comment = "", bool deepSave = false)
        {
            CEUser retVal = SaveBase(item, deepSave);

            if (retVal != null && deepSave)
            {
                if (item.UserRoles != null)
                {
                    CEUserRoles stored = CSCUserRole.Instance().GetByForeignKey(retVal.UserID, 0, -1);
                    CSCUserRole.Instance().Delete(appSettings, stored.Where(o => !item.UserRoles.Any(r => r.RoleID == o.RoleID)));
                    foreach (CEUserRole role in item.UserRoles.Where(r => !stored.Any(o => o.RoleID == r.RoleID)))
                    {
                        role.UserID = retVal.UserID;
                        CSCUserRole.Instance().Save(appSettings, role, comment);
                    }
                    retVal.UserRoles = CSCUserRole.Instance().GetByForeignKey(retVal.UserID, 0, -1).ToArray();
                }
                if (item.UserActiveDirectory != null)
                {
                    item.UserActiveDirectory.UserID = retVal.UserID;
                    retVal.UserActiveDirectory = CSCUserActiveDirectory.Instance().Save(appSettings, item.UserActiveDirectory, comment);
                }
                item.OnDeepSaved();
            }
            return retVal;
        }
    }
}
