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
    /// Step of a workflow section.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEWorkflowStep993
    {
        [DataMember]
        public int StepID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameAlternative { get; set; }

        [DataMember]
        public bool IsTimeBased { get; set; }
    }

    /// <summary>
    /// List of CEWorkflowStep993.
    /// </summary>
    [Serializable]
    public class CEWorkflowStep993s : CEntityListBase<CEWorkflowStep993>
    {
    }

    /// <summary>
    /// Columns of CEWorkflowStep993, for sorting and filtering.
    /// </summary>
    public enum enColWorkflowStep993
    {
        None,
        StepID,
        SectionID,
        Name,
        NameAlternative,
        IsTimeBased
    }

    /// <summary>
    /// Workflow steps.
    /// </summary>
    public enum enCEWorkflowStep993
    {
        PreparationRoutine = 1,
        PreparationDisinfectant = 2,
        PreparationSpayClothWipe = 3,
        PreparationContactTime = 4,
        PreparationRoomExhaust = 5,
        TerminalCleaningBasicDecon = 6,
        DischargeCleaningDischargeCleanRoom = 7,
        DischargeCleaningPostDisinfection = 8
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "WorkflowStep993" table.
    /// </summary>
    public class CSCWorkflowStep993 : CSCBase<CSCWorkflowStep993, CEWorkflowStep993, CEWorkflowStep993s, enColWorkflowStep993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEWorkflowStep993s GetByForeignKey(enColWorkflowStep993 SortColumn = enColWorkflowStep993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
