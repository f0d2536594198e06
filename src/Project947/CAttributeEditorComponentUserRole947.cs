/*
 * Declares permission attributes for single components. Each subclass fixes one component in
 * ComponentListID, and the shared base makes Init point the argument lookup at the editor group
 * ID.
 */
namespace Project947
{
    using System;
    using System.Data.Common;
    using System.Web;

    using Base.Business.Entities;
    using Controller;
    using Welravia.Library;
    using Welravia.Library.Utils;
    using Welravia.Library.CControllerAttribute;
    using Project947.Business.Entities;

    public class CAttributeEditorPermissionBase947 : CAttributeEditorComponentUserRole
    {
        public CAttributeEditorPermissionBase947()
        {

        }

        /// <summary>
        /// Wraps the component in a one-element list. Parameter population can then also fall back
        /// to this component when an attribute gives component 0.
        /// </summary>
        public CAttributeEditorPermissionBase947(enCEComponent947 component)
        {
            ComponentListID = new Int32[] { ( Int32 )component };
        }

        public override void Init()
        {
            base.Init();

            // After the base reset, sets EditorGroupID so that GetProperty resolves to
            // "_EditorGroupID" unless PropertyName is given.
            PropertyType = enCAttributeEditorComponentUserRoleProperty.EditorGroupID;
        }
    }

    /// <summary>
    /// Each of these subclasses only binds one enCEComponent947 member, so covering another
    /// component takes one more subclass of this shape.
    /// </summary>
    public class CAttributeEditorPermissionDossier947 : CAttributeEditorPermissionBase947
    {
        public CAttributeEditorPermissionDossier947() : base(enCEComponent947.iDossier)
        {

        }
    }

    public class CAttributeEditorPermissionEvidenceRoadmap947 : CAttributeEditorPermissionBase947
    {
        public CAttributeEditorPermissionEvidenceRoadmap947() : base(enCEComponent947.EvidenceRoadmap)
        {

        }
    }

    public class CAttributeEditorPermissionToolsResources947 : CAttributeEditorPermissionBase947
    {
        public CAttributeEditorPermissionToolsResources947() : base(enCEComponent947.MarketAccessToolsResources)
        {

        }
    }

    public class CAttributeEditorPermissionBestPractice947 : CAttributeEditorPermissionBase947
    {
        public CAttributeEditorPermissionBestPractice947() : base(enCEComponent947.BestPractices)
        {

        }
    }
}
