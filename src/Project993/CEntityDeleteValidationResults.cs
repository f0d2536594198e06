/*
 * Builds delete checks for entities of one type. The list constructor wraps each entity in a
 * CEntityDeleteValidationResult and calls Populate. Populate fetches the service's dependency
 * summary for that type once and groups it by ID. It then marks every entity that has dependencies
 * as RequiresMapping and stores those dependencies. IsValidMapping reports true when no mapping is
 * needed or a nonzero MappedID has been set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project993.Business.Entities;
using Project993.Service.Client;
using System.Runtime.Serialization;

namespace Project993
{
    [Serializable]
    [DataContract]
    public class CEntityDeleteValidationResult
    {
        [DataMember]
        public string[] ValidationMessages;

        [DataMember]
        public object Data { get; set; }

        [DataMember]
        public bool RequiresMapping { get; set; }

        [DataMember]
        public int MappedID { get; set; }

        [DataMember]
        public CEntityDependency993[] DependencyList { get; set; }

        public CEntityDeleteValidationResult()
        {
            this.Data = null;
            this.RequiresMapping = false;
            this.ValidationMessages = new string[0];
            this.MappedID = 0;
            this.DependencyList = new CEntityDependency993[0];
        }

        /// <summary>
        /// True when no mapping is required, or when it is required and MappedID is nonzero;
        /// MappedID 0 counts as not mapped.
        /// </summary>
        public bool IsValidMapping()
        {
            return !RequiresMapping || RequiresMapping && MappedID != 0;
        }
    }


    [Serializable]
    public class CEntityDeleteValidationResults : List<CEntityDeleteValidationResult>
    {
        public CEntityDeleteValidationResults()
        { }

        /// <summary>
        /// A null list leaves the collection empty and skips Populate, so no service call is made.
        /// </summary>
        public CEntityDeleteValidationResults(IEnumerable<object> list, string entityType)
        {
            if (list != null)
            {
                foreach (object o in list)
                {
                    this.Add(new CEntityDeleteValidationResult() { Data = o });
                }

                this.Populate(entityType);
            }
        }

        public void Populate(string entityType)
        {
            // An empty collection returns without calling the service.
            if (Count > 0)
            {
                Dictionary<int, CEntityDependency993s> entityDependencyLookup = getEntityDependencyLookup(entityType);

                foreach (CEntityDeleteValidationResult item in this)
                {
                    object data = item.Data;
                    int id = 0;
                    // Supported types are 'hosp', 'dept', 'vendor' and 'prod'; any other value
                    // throws InvalidOperationException. Data of another class than the type
                    // implies throws InvalidCastException.
                    switch (entityType)
                    {
                        case "hosp":
                            id = ((CEHospital993)data).HospitalID;
                            break;
                        case "dept":
                            id = ((CEDepartment993)data).DepartmentID;
                            break;
                        case "vendor":
                            id = ((CEVendor993)data).VendorID;
                            break;
                        case "prod":
                            id = ((CEProduct993)data).ProductID;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    // An ID with no entry in the summary gets an empty DependencyList, so the
                    // array is never null after Populate.
                    item.RequiresMapping = entityDependencyLookup.ContainsKey(id);
                    if (item.RequiresMapping)
                    {
                        item.DependencyList = entityDependencyLookup[id].ToArray();                        
                    }
                    else
                    {
                        item.DependencyList = new CEntityDependency993[0];
                    }
                }
            }
        }

        private Dictionary<int, CEntityDependency993s> getEntityDependencyLookup(string entityType)
        {
            // Groups summary rows by ID and keeps their order within each group; for example, rows
            // with IDs 4, 9, 4 give key 4 with two rows and key 9 with one. A null summary yields
            // an empty dictionary, so no entity requires mapping.
            Dictionary<int, CEntityDependency993s> dict = new Dictionary<int, CEntityDependency993s>();
            CEntityDependency993s summary = CSCProject993.Instance().EntityDependencySummary(entityType);
            if (summary != null)
            {
                foreach (CEntityDependency993 item in summary)
                {
                    int id = item.ID;
                    CEntityDependency993s collection = null;
                    if (dict.ContainsKey(id))
                    {
                        collection = dict[id];
                    }
                    else
                    {
                        collection = new CEntityDependency993s();
                        dict.Add(id, collection);
                    }

                    collection.Add(item);
                }
            }

            return dict;
        }
    }
}
