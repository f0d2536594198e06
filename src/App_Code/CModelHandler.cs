using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Base.Business.Entities;
using Base.Service.Client;
using CalculationEngine;
using Welravia.Library.Utils;
using SpreadsheetGear;
using Welravia.Web.Utils;

/// <summary>
/// In the model files, note that each worksheet can be named differently for different versions.
/// 
/// So we configure via the main CModelHandler:
/// a) the model file names for different tags and versions
/// b) the worksheet names for different versions
/// </summary>
[Serializable]
public class CModelHandler
{
    /// <summary>
    /// Created lazily by WorksheetMapping. Its values are the sheet names that unprotectWorkbook
    /// looks up in the workbook.
    /// </summary>
    protected Dictionary<string, string> m_sheetMapping;

    public virtual string GetModelFileName(CModelTag detail)
    {
        return "model.xls"; // default
    }

    public virtual void ConfigureModelPooler(Model.CWorkbookPoolerBase wbPooler)
    {
        // allow at most 10 open workbooks in the pool
        wbPooler.MaximumWorkbooks = 10;
    }

    /// <summary>
    /// The model version should be incremented each time there is a change to the model that might invalidate
    /// any saved references (because they wouldn't compile anymore.
    /// </summary>
    public virtual int ModelVersionNo
    {
        get
        {
            // Saved references are compared with this number. A mismatch makes initModel and
            // GetCurrentUserScenarioModel ignore them, and UpgradeModelReferenceScenario upgrade
            // them.
            return 0;
        }
    }

    /// <summary>
    /// The ModelID is required when loading a reference text from a scenario file or the session
    /// </summary>
    public virtual string ModelID
    {
        get
        {
            // Used by ForceModelID whenever a tag carries no model ID.
            return ((int)CAppManager.ProjectNo).ToString(); // default to project number
        }
    }

    #region worksheet names
    /// <summary>
    /// return dictionary mapping between:
    ///     key as the name externally
    ///     value as the name used internally in loading the worksheet in the workbook
    /// </summary>
    public virtual Dictionary<string, string> WorksheetMapping
    {
        get
        {
            if (m_sheetMapping == null)
            {
                m_sheetMapping = new Dictionary<string, string>();
            }
            return m_sheetMapping;
        }
    }
    #endregion

    /// <summary>
    /// override in derived class if different model file requires overriding the general CReferences class
    /// </summary>
    /// <param name="detail"></param>
    /// <returns></returns>
    public virtual CReferences GetReferences(CModelTag detail, IWorkbook wb)
    {
        // The stamped versionNumber is what later loads compare against ModelVersionNo.
        return new CReferences(wb) { versionNumber = ModelVersionNo }; // default
    }

    public virtual CUserModel GetUserModel(int AuthUserID, CModelTag detail)
    {
        return GetModel(AuthUserID, detail, false);
    }
    public virtual CUserModel GetDefaultModel(int AuthUserID, CModelTag detail)
    {
        return GetModel(AuthUserID, detail, true);
    }

    public virtual CUserModel UpgradeModelReferenceScenario(int AuthUserID, CModelTag detail, CEModelReferenceScenario scenario)
    {
        return UpgradeModelReferenceScenario(AuthUserID, detail, scenario, null);
    }

    /// <summary>
    /// Returns null when no upgrade is needed, and an empty CUserModel with no workbook when the
    /// scenario is null or has ID 0. Skipping the upgrade requires both the stored VersionNo and
    /// the serialized versionNumber to match.
    /// </summary>
    public virtual CUserModel UpgradeModelReferenceScenario(int AuthUserID, CModelTag detail, CEModelReferenceScenario scenario, CUserModel defaultModel)
    {
        CUserModel userModel = new CUserModel();
        if (scenario != null && scenario.ScenarioID != 0)
        {
            CReferences oldRefs = CReferences.FromBinaryString(scenario.ScenarioBinaryText);
            // if the reference binary was saved on the same version as the running model, no upgrade is required:
            if (scenario.VersionNo == this.ModelVersionNo && oldRefs.versionNumber == this.ModelVersionNo)
            {
                userModel = null;
            }
            else
            {
                if (defaultModel == null)
                    defaultModel = GetDefaultModel(AuthUserID, detail);
                // The default model's references are written to its own workbook before they serve
                // as the baseline for CloneUpgradeVersion.
                unprotectWorkbook(defaultModel.Workbook);
                defaultModel.References.WorkBook = defaultModel.Workbook;
                defaultModel.References.SaveToExternal();

                userModel.Workbook = CModelManager.GetWorkbook(detail);
                CReferences newRefs = GetReferences(detail, userModel.Workbook);
                newRefs.CloneUpgradeVersion(oldRefs, defaultModel.References);
                unprotectWorkbook(userModel.Workbook); // just in case protect was still enabled
                newRefs.WorkBook = userModel.Workbook;
                newRefs.SaveToExternal();
                userModel.References = newRefs;

                // save this as the current scenario
                scenario.VersionNo = newRefs.versionNumber;
                scenario.ScenarioBinaryText = CReferences.ToBinaryString(newRefs);
                // VersionNo and ScenarioBinaryText are set on the caller's object; the object
                // returned by Save replaces only the local reference.
                scenario = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, scenario, "model version - upgrade");
            }
        }
        return userModel;
    }

    protected virtual CUserModel GetModel(int AuthUserID, CModelTag detail, bool forceModelDefault)
    {
        CUserModel userModel = new CUserModel();

        // Ignoring any previously used templates and default scenario, start off with the base model from the file
        userModel.Workbook = CModelManager.GetWorkbook(detail);
        // Manual mode stops recalculation on every change; one full calculation brings the freshly
        // loaded workbook up to date.
        userModel.Workbook.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Manual;
        userModel.Workbook.WorkbookSet.CalculateFull();

        userModel.References = initModel(AuthUserID, detail, userModel.Workbook, forceModelDefault);

        return userModel;
    }

    /// <summary>
    /// Source order: the user's temporary scenario if its version matches, then the global default
    /// scenario if its version matches, then the defaults in the model file. An unreadable or
    /// mismatched temp forces the default path.
    /// </summary>
    protected virtual CReferences initModel(int AuthUserID, CModelTag detail, IWorkbook wb, bool forceModelDefault)
    {
        CReferences refs = null;
        CEModelScenarioTemp sTemp = !forceModelDefault ? GetUserScenarioTemp(AuthUserID, detail) : null;
        bool isTempFound = sTemp != null && sTemp.UserID != 0;
        if (isTempFound)
        {
            // first check last time we saved the user's temporary scenario if it was under the same version as the current model
            try
            {
                refs = CReferences.FromBinaryString(CLibraryUtils.ForceString(sTemp.ScenarioText));
                if (refs.versionNumber != ModelVersionNo)
                {
                    refs = null;
                    forceModelDefault = true;
                }
            }
            catch (Exception)
            {
                refs = null;
                forceModelDefault = true;
            }
        }

        if (refs == null)
        {
            refs = GetReferences(detail, wb);

            if (!forceModelDefault && isTempFound &&
                CLibraryUtils.ForceString(sTemp.ScenarioText) != "")
            {
                refs.LoadFromReference(CReferences.FromBinaryString(CLibraryUtils.ForceString(sTemp.ScenarioText)));
            }
            else
            {
                // fallback is if there is a user or global model default scenario:
                bool defaultLoaded = false;
                // GetDefaultScenario returns an empty object for user ID 0, so such users go
                // straight to the model file defaults.
                CEModelReferenceScenario scenario = GetDefaultScenario(AuthUserID, detail);
                if (scenario != null && scenario.ScenarioID != 0)
                {
                    try
                    {
                        CReferences refsDefault = CReferences.FromBinaryString(scenario.ScenarioBinaryText);
                        // A default saved under another version is skipped here, not upgraded.
                        if (refsDefault.versionNumber == ModelVersionNo)
                        {
                            refs.LoadFromReference(refsDefault);
                            defaultLoaded = true;
                        }
                    }
                    catch (Exception)
                    {
                        // problem loading the reference so ignore for now
                        defaultLoaded = false;
                    }
                }
                if (!defaultLoaded)
                {
                    // default: base model as obtained from the model file
                    refs.loadDefault(wb, true);
                }
            }
        }
        // finally, force the current external values
        unprotectWorkbook(wb);
        // Whatever the source, the references are bound to this workbook and written into it,
        // after protection is removed.
        refs.WorkBook = wb;
        refs.SaveToExternal();
        return refs;
    }
    
    /// <summary>
    /// Only the sheets named in WorksheetMapping are unprotected; other sheets keep their
    /// protection.
    /// </summary>
    protected void unprotectWorkbook(IWorkbook wb)
    {
        // unprotect entire project and for all mapped worksheets
        wb.Unprotect();
        IWorksheet ws;
        foreach (string key in WorksheetMapping.Keys)
        {
            ws = wb.Worksheets[WorksheetMapping[key]];
            ws.Unprotect();
        }
    }

    /// <summary>
    /// Never returns null; the empty object has UserID 0, which initModel treats as "not found".
    /// </summary>
    public virtual CEModelScenarioTemp GetUserScenarioTemp(int AuthUserID, CModelTag detail)
    {
        CEModelScenarioTemp userScenarioTemp = CSCModelScenarioTemp.Instance().GetByPrimaryKey(
            ForceModelID(detail.ModelID), detail.Tag, AuthUserID);

        if (userScenarioTemp == null)
            userScenarioTemp = new CEModelScenarioTemp();
        return userScenarioTemp;
    }

    /// <summary>
    /// LoadFromExternal runs before serialising, so the saved text reflects the current workbook
    /// values. On failure the error is logged and the unsaved object is returned.
    /// </summary>
    public virtual CEModelScenarioTemp SaveUserScenarioTemp(int AuthUserID, CUserModel userModel, CModelTag detail)
    {
        CEModelScenarioTemp userScenarioTemp = GetUserScenarioTemp(AuthUserID, detail);
        try
        {
            userModel.References.LoadFromExternal();
            userScenarioTemp.UserID = AuthUserID;
            userScenarioTemp.ModelID = ForceModelID(detail.ModelID);
            userScenarioTemp.Tag = detail.Tag;
            userScenarioTemp.ScenarioText = CReferences.ToBinaryString(userModel.References);
            userScenarioTemp = CSCModelScenarioTemp.Instance().Save(CAppManager.AppSettings, userScenarioTemp, "save");
        }
        catch (Exception ex)
        {
            CUtils.Log(ex);
        }
        return userScenarioTemp;
    }

    /// <summary>
    /// Gets a single scenario that is set as current for a user
    /// </summary>
    /// <param name="AuthUserID"></param>
    /// <returns>CEModelReferenceScenario object or empty new object if not found</returns>
    public virtual CEModelReferenceScenario GetCurrentUserScenario(int AuthUserID, CModelTag detail)
    {
        CEModelReferenceScenario scenario = new CEModelReferenceScenario();
        // User ID 0 returns the empty object without querying.
        if (AuthUserID != 0)
        {
            CEModelReferenceScenarios list = CSCModelReferenceScenario.Instance().GetByForeignKey(
                AuthUserID, 0, detail.ModelID, 1, -1, detail.Tag,
                -1, 0, 0, null, 0,
                enColModelReferenceScenario.All,
                false, 1, 1);
            if (list != null && list.Any())
                scenario = list.First();
        }
        return scenario;
    }

    /// <summary>
    /// Gets the single global scenario that is set as default
    /// </summary>
    /// <param name="AuthUserID"></param>
    /// <returns>CEModelReferenceScenario object or empty new object if not found</returns>
    public virtual CEModelReferenceScenario GetDefaultScenario(int AuthUserID, CModelTag detail)
    {
        CEModelReferenceScenario scenario = new CEModelReferenceScenario();
        if (AuthUserID != 0 && detail != null)
        {
            // User id of 0 means it is global
            CEModelReferenceScenarios list = CSCModelReferenceScenario.Instance().GetByForeignKey(
                0, 0, detail.ModelID, -1, 1, detail.Tag,
                -1, 0, 0, null, 0,
                enColModelReferenceScenario.All,
                false, 1, 1);
            if (list != null && list.Any())
                scenario = list.First();
        }
        return scenario;
    }

    /// <summary>
    /// Sets a single scenario to current for a user
    /// </summary>
    /// <param name="AuthUserID"></param>
    /// <param name="ScenarioID"></param>
    /// <returns>true/false if succeeded - if false returns error message</returns>
    public virtual bool SetCurrentUserScenario(int AuthUserID, int ScenarioID, CModelTag detail)
    {
        bool success = false;

        if (AuthUserID != 0)
        {
            CEModelReferenceScenario scenario = CSCModelReferenceScenario.Instance().GetByPrimaryKey(ScenarioID);
            if (scenario == null)
                scenario = new CEModelReferenceScenario();
            // An unknown scenario ID returns false and changes nothing.
            if (scenario.ScenarioID != 0)
            {
                try
                {
                    // update the scenario text
                    CEModelScenarioTemp userScenarioTemp = GetUserScenarioTemp(AuthUserID, detail);
                    if (userScenarioTemp == null)
                        userScenarioTemp = new CEModelScenarioTemp();

                    userScenarioTemp.ModelID = ForceModelID(detail.ModelID);
                    userScenarioTemp.Tag = detail.Tag;
                    userScenarioTemp.UserID = AuthUserID;
                    // Storing the ScenarioID in the temp record lets GetCurrentUserScenarioModel
                    // find the scenario when no IsCurrent flag is set.
                    userScenarioTemp.ScenarioText = scenario.ScenarioBinaryText;
                    userScenarioTemp.ScenarioID = scenario.ScenarioID;
                    userScenarioTemp = CSCModelScenarioTemp.Instance().Save(CAppManager.AppSettings, userScenarioTemp, "scenario set current");

                    // update the current and default flags
                    if (scenario.IsDefault == false && scenario.UserID == AuthUserID)
                    {
                        // set the current scenario ID 
                        scenario.IsCurrent = true;
                        scenario.SetIsCurrentFlag = true;
                        scenario = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, scenario, "save - set current");
                    }
                    else
                    {
                        // clear the current scenario
                        scenario = GetCurrentUserScenario(AuthUserID, detail);
                        if (scenario != null && scenario.ScenarioID != 0)
                        {
                            scenario.IsCurrent = false;
                            scenario.SetIsCurrentFlag = true;
                            scenario = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, scenario, "save - clear current");
                        }
                    }
                    success = true;
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex);
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Sets a single scenario to default. Permissions should be checked to ensure only registered users can set default scenarios
    /// </summary>
    /// <param name="AuthUserID"></param>
    /// <param name="ScenarioID"></param>
    /// <returns>true/false if succeeded - if false returns error message</returns>
    public virtual bool SetDefaultScenario(int AuthUserID, int ScenarioID, CModelTag detail)
    {
        bool success = false;

        if (AuthUserID != 0)
        {
            CEModelReferenceScenario scenario = CSCModelReferenceScenario.Instance().GetByPrimaryKey(ScenarioID);
            if (scenario == null)
                scenario = new CEModelReferenceScenario();
            if (scenario.ScenarioID != 0)
            {
                try
                {
                    // set the default scenario ID 
                    scenario.IsDefault = true;
                    // A scenario made the default is never left flagged as current.
                    scenario.IsCurrent = false;
                    scenario.SetIsDefaultFlag = true;
                    scenario = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, scenario, "save - set default");
                    success = true;
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex);
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Null or "" falls back to ModelID, e.g. the project number in the base class.
    /// </summary>
    public string ForceModelID(string strModelID)
    {
        string strID = CLibraryUtils.ForceString(strModelID);
        if (strID == "")
            strID = ModelID;
        return strID;
    }

    /// <summary>
    /// Returns null when there is no current scenario, when it was saved under another version, or
    /// when it cannot be read. With includeWorkbook false, the model has references only.
    /// </summary>
    public CUserModel GetCurrentUserScenarioModel(int AuthUserID, CModelTag detail, bool includeWorkbook)
    {
        CUserModel userModel = null;

        CEModelReferenceScenario scenario = GetCurrentUserScenario(AuthUserID, detail);
        if (scenario != null && scenario.ScenarioID != 0)
        {
            try
            {
                CReferences refs = CReferences.FromBinaryString(CLibraryUtils.ForceString(scenario.ScenarioBinaryText));

                if (refs.versionNumber == ModelVersionNo)
                {
                    userModel = new CUserModel();
                    userModel.References = refs; ;

                    if (includeWorkbook)
                    {
                        IWorkbook Workbook = CModelManager.GetWorkbook(detail);
                        Workbook.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Manual;
                        Workbook.WorkbookSet.CalculateFull();
                        userModel.References.WorkBook = Workbook;
                        userModel.Workbook = Workbook;
                    }
                }
            }
            catch (Exception)
            {
                userModel = null;
            }
        }
        else
        {
            // Try a temp scenario... this is a backup if IsCurrent was not set for the user
            CEModelScenarioTemp userScenarioTemp = CSCModelScenarioTemp.Instance().GetByPrimaryKey(
                ForceModelID(detail.ModelID), detail.Tag, AuthUserID);
            if (userScenarioTemp != null)
            {
                if ((userScenarioTemp.ScenarioID != null) && (userScenarioTemp.ScenarioID != 0))
                {
                    try
                    {
                        CEModelReferenceScenario scenarioTemp = CSCModelReferenceScenario.Instance().GetByPrimaryKey((int)userScenarioTemp.ScenarioID);
                        if (scenarioTemp != null && scenarioTemp.ScenarioID != 0)
                        {
                            CReferences refs = CReferences.FromBinaryString(CLibraryUtils.ForceString(scenarioTemp.ScenarioBinaryText));

                            if (refs.versionNumber == ModelVersionNo)
                            {
                                userModel = new CUserModel();
                                userModel.References = refs; ;

                                if (includeWorkbook)
                                {
                                    IWorkbook Workbook = CModelManager.GetWorkbook(detail);
                                    Workbook.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Manual;
                                    Workbook.WorkbookSet.CalculateFull();
                                    userModel.References.WorkBook = Workbook;
                                    userModel.Workbook = Workbook;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        userModel = null;
                    }
                }
            }
        }

        return userModel;
    }

    public virtual CEShareTypes ShareTypesList(int AuthUserID, CModelTag tag)
    {
        // Never returns null; an empty list replaces a null result.
        CEShareTypes oShareTypes = CSCShareType.Instance().GetByForeignKey(enColShareType.All, true, 0, 0);
        if (oShareTypes == null)
            oShareTypes = new CEShareTypes();
        return oShareTypes;
    }
}
