using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An editor resource of project 947.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorResource947 : CEEditorResource
    {

    }
}
