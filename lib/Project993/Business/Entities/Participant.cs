using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// Kind of staff taking part in a workflow step.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEParticipant993
    {
        [DataMember]
        public int ParticipantID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string IconHexColor { get; set; }
    }

    /// <summary>
    /// List of CEParticipant993.
    /// </summary>
    [Serializable]
    public class CEParticipant993s : CEntityListBase<CEParticipant993>
    {
    }

    /// <summary>
    /// Columns of CEParticipant993, for sorting and filtering.
    /// </summary>
    public enum enColParticipant993
    {
        None,
        ParticipantID,
        Name,
        IconHexColor
    }

    /// <summary>
    /// Participants.
    /// </summary>
    public enum enCEParticipant993
    {
        Nurse = 1,
        Housekeeping = 2
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Participant993" table.
    /// </summary>
    public class CSCParticipant993 : CSCBase<CSCParticipant993, CEParticipant993, CEParticipant993s, enColParticipant993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEParticipant993s GetByForeignKey(enColParticipant993 SortColumn = enColParticipant993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
