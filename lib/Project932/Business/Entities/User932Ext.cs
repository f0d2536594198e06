using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A user with the project's extra fields, for the user editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUser932Ext : CEUser
    {
    }
}
