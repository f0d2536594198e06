using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// UserRegistration947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserRegistration947
    {
        [DataMember]
        public int UserRegistrationID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }
    }

    /// <summary>
    /// List of CEUserRegistration947.
    /// </summary>
    [Serializable]
    public class CEUserRegistration947s : CEntityListBase<CEUserRegistration947>
    {
    }

    /// <summary>
    /// Columns of CEUserRegistration947, for sorting and filtering.
    /// </summary>
    public enum enColUserRegistration947
    {
        None,
        UserRegistrationID,
        UserID,
        RegistrationCode
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserRegistration947" table.
    /// </summary>
    public class CSCUserRegistration947 : CSCBase<CSCUserRegistration947, CEUserRegistration947, CEUserRegistration947s, enColUserRegistration947>
    {
        /// <summary>The row of UserID, or null.</summary>
        public CEUserRegistration947 GetByPrimaryKey(int UserID)
        {
            return UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault();
        }
    }
}
