using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// project.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject984
    {
        [DataMember]
        public int ProjectID { get; set; }
    }

    /// <summary>
    /// List of CEProject984.
    /// </summary>
    [Serializable]
    public class CEProject984s : CEntityListBase<CEProject984>
    {
    }

    /// <summary>
    /// Columns of CEProject984, for sorting and filtering.
    /// </summary>
    public enum enColProject984
    {
        None,
        ProjectID
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "Project984" table.
    /// </summary>
    public class CSCProject984 : CSCBase<CSCProject984, CEProject984, CEProject984s, enColProject984>
    {
    }
}
