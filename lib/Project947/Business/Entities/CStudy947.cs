using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A study as the 947 study list gives it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudy947 : CEStudy
    {

    }
}
