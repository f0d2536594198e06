using System;
using System.IO;
using System.Web;
using Base.Business.Entities;
using Base.Service.Client;

[Serializable]
public class CPluginHandlerBase
{
	public CPluginHandlerBase()
	{
		
	}

    /// <summary>
    /// Load an object by primary key(s)
    /// </summary>
    /// <param name="item"></param>
    /// <param name="id"></param>
    /// <param name="deepLoad"></param>
    /// <param name="extParams"></param>
    /// <returns></returns>
    public virtual T GetByPrimaryKey<T>(T item, object id, bool deepLoad, object extParams = null) where T : class
    {
        // Loads only when no item is passed; a supplied item is returned unchanged. Types not
        // listed below return null. id must be a boxed int or the cast throws.
        if (item == null)
        {
            Type t = typeof(T);
            if (t.Equals(typeof(CEClassificationPlatformRole)))
            {
                item = CSCClassificationPlatformRole.Instance().GetByPrimaryKey((int)id, deepLoad) as T;
            }
            else if (t.Equals(typeof(CEStudy)))
            {
                item = CSCStudy.Instance().GetByPrimaryKey((int)id, deepLoad) as T;
            }
            else if (t.Equals(typeof(CEEditorResourceCategory)))
            {
                // Only this type forwards extParams, as its load options; the other types ignore
                // it.
                item = CSCEditorResourceCategory.Instance().GetByPrimaryKey((int)id, deepLoad, extParams as CEditorResourceCategoryLoadOption) as T;
            }
            else if (t.Equals(typeof(CEEditorResource)))
            {
                item = CSCEditorResource.Instance().GetByPrimaryKey((int)id, deepLoad) as T;
            }
            else if (t.Equals(typeof(CEEditorScenarioGroup)))
            {
                item = CSCEditorScenarioGroup.Instance().GetByPrimaryKey((int)id, deepLoad) as T;
            }
        }
        return item;
    }

    /// <summary>
    /// Customization hook in Plugin invoked prior to save
    /// </summary>
    /// <param name="item"></param>
    /// <param name="deepSave"></param>
    /// <param name="extParams"></param>
    public virtual void OnPreSave<T>(T item, bool deepSave, object extParams = null) where T : class
    {
        
    }

    /// <summary>
    /// Returns the local editor file path of the file item
    /// </summary>
    /// <param name="item"></param>
    public virtual string GetEditorFilePath(CEFile item)
    {
        string filePath = null;
        // A null item yields a null path.
        if (item != null)
        {
            filePath = Path.Combine(CAppManager.ProjectEditorPathBase, item.GetFileName());
        }
        return filePath;
    }

}
