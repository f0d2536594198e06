using Base.Business.Entities;
using CPluginEditor;
using MODELCreateTableHelper;
using PXWebUtilities;
using System;
using System.Linq;
using System.Web;

namespace Project947 {
    public partial class CPluginEditorController947 : Controller.CPluginEditorController 
    {

        // Get Event by primary key
        public override CEEvent EventGetByPrimaryKey(Int32 EventID, bool DeepLoad = false, Controller.CExtendedFilterLookup ExtendedFilters = null)
        {
            // Get Event object
            var _item = base.EventGetByPrimaryKey(EventID, DeepLoad, ExtendedFilters);

            // Convert Event from base Event
            var _event = _item != null ? this.DeserializeParam<Project947.Business.Entities.CEvent947>
                                      (SerializeJSON(_item)) : null;

            // Check if DeepLoad required and object not null
            if (DeepLoad && EventID != 0 && _event != null)
            {
                // Get Event Detail
                _event.Detail = Project947.Service.Client.CSCEventDetail947.Instance().GetByPrimaryKey(EventID, DeepLoad);
                // On a deep load the detail lookup can return nothing, so an empty detail object
                // is put in its place and callers always get a non-null Detail whenever this block
                // runs.
                if (_event.Detail == null)
                {
                    _event.Detail = new Project947.Business.Entities.CEEventDetail947();
                }
            }

            // Null when the base lookup found nothing, and Detail is loaded only for a deep load
            // with a nonzero EventID.
            return _event;
        }

        // Save Event edited by user
        public override CEEvent EventSave(string Item, bool DeepSave = false)
        {
            // Convert Event from base Event
            var _event = this.DeserializeParam<Project947.Business.Entities.CEvent947>(Item);

            // The save receives the project-specific event, so its extra fields go to the save
            // call along with the base ones.
            Base.Service.Client.CSCEvent.Instance().Save(CAppManager.AppSettings, _event, "save", DeepSave);

            return _event;
        }

        // Activity sub model
        public override CEActivity KOL_ActivityNewInstance()
        {
            return new Project947.Business.Entities.CActivity947();
        }

    }
}
