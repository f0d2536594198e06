/*
 * Serves session-enabled web methods for loading and saving users, importing per-country reagent
 * prices from an uploaded Excel sheet, searching reagent prices by country, and debug routines
 * that rebuild the reagent price table stored inside scenario JSON. The user methods move data
 * between stored user entities and CUserItem1010 through a JSON round-trip and hand validation and
 * saving to UserHandler. The price import runs in two phases. A "selection" call issues a new
 * token, keeps the upload on disk, and writes an error report named after the token when rows
 * fail. An "import" call stages catalog numbers in a temp table under the token, fetches the
 * matching reagents and country prices, and saves the staged rows. Scenario price tables are flat
 * arrays laid out column after column and are addressed through LinearTableReferenceIndex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

using Base.Business.Entities;
using Base.Service.Client;

using Controller;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project1010.Business.Entities;
using Project1010.Service.Client;
using Project1047.Service.Client;

using Project1010.Business.Entities.Generated;
using Project1010.Service.Client.Generated;

using Newtonsoft.Json.Linq;

using ExcelSheet = SpreadsheetGear.ISheet;
using ExcelRange = SpreadsheetGear.IRange;

namespace Project1010
{
    /// <summary>
    /// Relies on AuthUserID, MyUser, ProjectHandler, UserHandler and the JSON helpers it gets from
    /// CControllerBase. The import code reads the import sheet by the column constants declared
    /// here.
    /// </summary>
    public class CProjectController1010 : CControllerBase
    {
        /// <summary>
        /// Zero-based column positions in the import sheet: catalog number first, description
        /// second, price third. Validation results report these values plus one, so errors show
        /// 1-based column numbers.
        /// </summary>
        public const int HEADER_INDEX_CATALOG_NO = 0;
        public const int HEADER_INDEX_DESCRIPTION = 1;
        public const int HEADER_INDEX_PRICE = 2;
        /// <summary>
        /// A description cell holding this word, in any letter case, marks the row for deletion
        /// instead of an update.
        /// </summary>
        public const string HEADER_DELETE_ROW_CELL_VALUE = "remove";
        public const int MODEL_MAX_NUMBER_TUBES = 20;
        public const int MODEL_MAX_NUMBER_REAGENTS = 16;

        #region User Management

        /// <summary>
        /// A UserID of 0, or an ID that does not exist, produces an item built from an empty
        /// CEUser. A UserID of 0 also gets the new-user defaults set at the end of the method, so
        /// callers can use it as a blank template.
        /// </summary>
        [WebMethod(EnableSession=true)]
        [CAttributeUserEntity1010]
        public CUserItem1010 UserGetByPrimaryKey(int UserID = 0, bool DeepLoad = false)
        {
            // The user manager may return null for unknown IDs. That case falls back to an empty
            // entity, so the serialization step below always has an object to work on.
            CEUser _user = ProjectHandler.UserManager.UserByID(UserID, DeepLoad);

            CUserItem1010 _userItem = null;

            if (_user == null)
            {
                _user = new CEUser();
            }

            // Serializing to JSON and deserializing into CUserItem1010 copies the base user's
            // fields into the richer item type that the client expects.
            _userItem = DeserializeParam<CUserItem1010>(SerializeJSON(_user));
            #region Deep loading

            if (DeepLoad)
            {
                CEUser _company = null;
                
                // Detail and country rows are fetched only for an existing user. For UserID 0 they
                // stay as deserialized and are replaced by empty objects just below if they are
                // null.
                if (UserID != 0)
                {
                    _userItem.UserDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(UserID);
                    _userItem.UserCountries = CSCUserCountry1010.Instance().GetByForeignKey(UserID, 0, enColUserCountry1010.UserCountryID, true);
                }
                
                // Sanity checks
                if (_userItem.UserDetail == null)
                {
                    _userItem.UserDetail = new CEUserDetail1010();
                }

                if (_userItem.UserCountries == null)
                {
                    _userItem.UserCountries = new CEUserCountry1010s();
                }

                // ForceInt with a default of 0 turns a null CompanyRepresentativeID into 0, so the
                // .Value read inside this branch only happens when the ID is set and non-zero.
                if (CLibraryUtils.ForceInt(_userItem.UserDetail.CompanyRepresentativeID, 0) != 0)
                {
                    _company = CSCUser.Instance().GetByPrimaryKey(_userItem.UserDetail.CompanyRepresentativeID.Value);

                    // The service can return an entity with UserID 0 instead of null. That case
                    // counts as "not found", so Populate receives null.
                    if (_company != null && _company.UserID == 0)
                    {
                        _company = null;
                    }
                }

                _userItem.Populate(_company);
            }
            #endregion
            #region Sanity checks

            // New-user defaults are applied after the deep load, so they override anything the
            // deserialized item carried: unlocked, every request-notification flag off, and
            // account status Active.
            if (UserID == 0)
            {
                _userItem.IsLocked = false;
                
                if (_userItem.UserDetail == null)
                {
                    _userItem.UserDetail = new CEUserDetail1010();
                }

                _userItem.UserDetail.IsReceiveExportRequests = false;
                _userItem.UserDetail.IsRecieveRequests = false;
                _userItem.UserDetail.IsReceiveScenarioDeleteRequests = false;
                _userItem.UserDetail.IsUserCountryRequests = false;
                _userItem.UserDetail.AccountStatusID = (short)(enAccountStatus.Active);
            }
            #endregion

            return _userItem;
        }

        /// <summary>
        /// Deserializes the posted item, works out which password checks apply, validates, encrypts
        /// any new password and saves through UserHandler. Any validation failure throws
        /// CRequestValidationEx and nothing is saved.
        /// </summary>
        [WebMethod(EnableSession=true)]
        [CAttributeUserEntity1010(IsSave=true)]
        public CUserItem1010 UserSave(string Item, CUserValidationSetting ValidationSetting = null, bool DeepSave = false, bool IsProfileSave = false)
        {
            CUserItem1010 _userItem = DeserializeParam<CUserItem1010>(Item);
            
            // A missing setting becomes a default instance, so the flag assignments below never
            // dereference null.
            if (ValidationSetting == null)
            {
                ValidationSetting = new CUserValidationSetting();
            }

            // Password validation is forced for new users (UserID 0) and whenever either the
            // password or the confirmation field is non-empty.
            if (_userItem.UserID == 0 || CLibraryUtils.ForceString(ValidationSetting.Password) != "" || CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) != "")
            {
                ValidationSetting.IsValidatePassword = true;
            }

            // A profile save always asks for the current password and checks it against the stored
            // one.
            if (IsProfileSave)
            {
                ValidationSetting.IsValidatePassword = true;
                ValidationSetting.IsCheckCurrentPassword = true;
                ValidationSetting.IsCurrentPasswordSpecified = true;
            }
            
            if (ValidationSetting.IsValidatePassword && _userItem.UserID != 0)
            {
                CEUser _user = CSCUser.Instance().GetByPrimaryKey(_userItem.UserID);

                if (_user != null && _user.UserID != 0)
                {
                    // When the caller supplied no current password, the stored password is
                    // decrypted into the setting so later validation treats it as correct. When
                    // one was supplied and checking is on, a mismatch rejects the request here,
                    // before validation runs.
                    if (!ValidationSetting.IsCurrentPasswordSpecified)
                    {
                        ValidationSetting.CurrentPassword = CUtils.Decrypt(_user.PasswordEncrypted);
                    }
                    else if (ValidationSetting.IsCheckCurrentPassword && ValidationSetting.IsCurrentPasswordSpecified && !CUtils.Decrypt(_user.PasswordEncrypted).Equals(ValidationSetting.CurrentPassword))
                    {
                        throw new CRequestValidationEx("The current password specified is invalid.");
                    }
                }
            }

            #region Privilege escalation check

            // Privilege-escalation validation is switched on for every save, whatever the caller
            // sent.
            ValidationSetting.IsValidatePrivilegeEscalation = true;
            #endregion
            #region Validation

            List<string> _validationErrors = null;
            
            // This reset comes after the current-password check. A profile save with both password
            // fields empty still has its current password verified, but UserHandler then skips
            // new-password rules. For example, IsProfileSave true with empty fields gives a
            // checked current password and no new-password validation.
            if (IsProfileSave && CLibraryUtils.ForceString(ValidationSetting.Password) == "" && CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) == "")
            {
                ValidationSetting.IsValidatePassword = false;
            }

            // UserHandler.Validate returns a list of messages. They are joined with newlines into
            // one exception text.
            _validationErrors = UserHandler.Validate(_userItem, ValidationSetting);

            if (_validationErrors != null && _validationErrors.Any())
            {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, _validationErrors.ToArray()));
            }
            #endregion
            
			string _pass = CLibraryUtils.ForceString(ValidationSetting.Password);
            
            // The encrypted password is overwritten only when a new password was entered.
            // Otherwise the item is saved with whatever PasswordEncrypted value it was
            // deserialized with.
            if (_pass != "")
            {
				_userItem.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            }
			
            #region Sanity checks

            if (_userItem.UserDetail != null)
            {
                // An unset status (0) defaults to Active, matching the new-user default used when
                // loading.
                if (_userItem.UserDetail.AccountStatusID == 0)
                {
                    _userItem.UserDetail.AccountStatusID = (short)(enAccountStatus.Active);
                }
            }
            #endregion
            #region Deep save check

            // This applies only to deep saves of existing users. If the posted roles lack role 2
            // but a stored role-2 record exists for the user,
            // IsDeepSaveRemoveUserCompanyRepresentative is set so the save step can act on the
            // removed role.
            if (DeepSave && _userItem.UserID != 0)
            {
                if (_userItem.UserRoles == null || !_userItem.UserRoles.Any(o => o.RoleID == 2))
                {
                    // Local user does not have the role anymore. Let's see if it actully has.
                    CEUserRole _client = CSCUserRole.Instance().GetByPrimaryKey(_userItem.UserID, 2);

                    if (_client != null && _client.UserID != 0)
                    {

                        if (_userItem.UserRoles == null || !_userItem.UserRoles.Any(o => o.RoleID == 2))
                        {
                            _userItem.IsDeepSaveRemoveUserCompanyRepresentative = true;
                        }
                    }
                }
            }
            #endregion
            
            // Save main user
            _userItem = (CUserItem1010)UserHandler.Save(_userItem, "save", DeepSave);

            // Returns the item as returned by UserHandler.Save, not the one that was posted.
            return _userItem;
        }

        #endregion

        /// <summary>
        /// Non-administrators get { Success = true } with no processing, and their upload is
        /// deleted. Administrators get a summary object with counts, validation rows and an
        /// optional report file name. ScreenID "import" writes prices. Any other ScreenID only
        /// validates the sheet and, when rows fail, produces a report.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public object ImportReagentPrices(int CountryID, string UploadFileName, string OriginalFileName = null, string ScreenID = "import", string TokenImportID = null, bool IsCleanupImportFile = true)
        {
            object _result = null;
            // The upload is looked up in the caller's own folder under the uploads base.
            // Path.GetFileName drops any directory part of UploadFileName.
            string _uploadPathFile = Path.Combine(CAppManager.ProjectFileUploadsPathBase, AuthUserID.ToString(), Path.GetFileName(UploadFileName));
            CECountry1010 _country = CountryID != 0 ? CSCCountry1010.Instance().GetByPrimaryKey(CountryID) : null;
            bool _isAdministrator = false;
            
            // The caller counts as an administrator if any of their roles matches a known role
            // flagged IsAdministratorBase.
            foreach (var _userRole in MyUser.UserRoles)
            {
                if (ProjectHandler.RoleManager.RolesList.Any(o => o.RoleID == _userRole.RoleID && o.IsAdministratorBase))
                {
                    _isAdministrator = true;
                    break;
                }
            }

            // Administrators face a second check: looking up countries by the requested country's
            // name must return a list that contains CountryID, or the administrator flag is
            // cleared. If the country was not found, its name is passed as null.
            if (_isAdministrator && CountryID != 0)
            {
                CECountry1010s _countryNameCheck = CSCCountry1010.Instance().GetByForeignKey(0, _country?.Name, 1);
                
                _isAdministrator = false;
                
                if (_countryNameCheck != null && _countryNameCheck.Any(o => o.CountryID == CountryID))
                {
                    _isAdministrator = true;
                }
            }
            
            // Setting _result here makes every processing block below skip. Forcing cleanup means
            // the finally block deletes the upload.
            if (!_isAdministrator)
            {
                IsCleanupImportFile = true;
                _result = new { Success = true };
            }
            else
            {
                // These checks throw before the try block, so the finally cleanup does not run for
                // these two errors.
                if (!File.Exists(_uploadPathFile))
                {
                    throw new CRequestValidationEx("File is required.");
                }

                if (CountryID == 0 || _country == null || _country.CountryID == 0)
                {
                    throw new CRequestValidationEx("Country is required.");
                }
            }

            // An empty ScreenID falls back to "selection". The "import" default applies only when
            // the parameter is omitted entirely.
            if (CLibraryUtils.ForceString(ScreenID) == "")
            {
                ScreenID = "selection";
            }
            
            CEImportTempDetail1010s _importTempItems = new CEImportTempDetail1010s();
            int _authUserID = AuthUserID;
            bool _isImport = ScreenID == "import";
            
            if (_result == null)
            {
                // Selection keeps the upload on disk and always issues a fresh token. Import
                // reuses a supplied token and creates one only when none was sent. The token names
                // both the temp staging rows and the report file.
                if (ScreenID == "selection")
                {
                    IsCleanupImportFile = false;
                    TokenImportID = Guid.NewGuid().ToString();
                }
                else if (_isImport && CLibraryUtils.ForceString(TokenImportID) == "")
                {
                    TokenImportID = Guid.NewGuid().ToString();
                }
            }
            
            try
            {
                if (_result == null)
                {
                    #region Check file content and store catalog numbers

                    // The used range includes the header row, so the row count is one more than
                    // the number of data rows.
                    CExcel _excel = new CExcel(_uploadPathFile);
                    CEReagentCountry1010s _reagentCountryItemsStaged = new CEReagentCountry1010s();
                    Dictionary<string, CEImportTempDetail1010> _distinctCatalogNoDic = new Dictionary<string, CEImportTempDetail1010>();
                    int _excelRowsCount = _excel.ActiveWorksheet.UsedRange.RowCount;
                    int _excelColsCount = _excel.ActiveWorksheet.UsedRange.ColumnCount;
                    // The sheet is always treated as having a header, so data rows start at index
                    // 1.
                    bool _isHeaderData = true;
                    int _rowStart = _isHeaderData ? 1 : 0;
                    Dictionary<string, CEReagent1010> _reagentDic = new Dictionary<string, CEReagent1010>();
                    List<CImportValidationRow1010> _validationRows = new List<CImportValidationRow1010>();
                    int _rowValidCount = 0;
                    int _rowInvalidCount = 0;
                    int _rowDeleteCount = 0;
                    string _importReportFileName = null;
                    
                    #region Check

                    // Only an import stages catalog numbers. It reads the first column's displayed
                    // text, trims it, skips blanks and keeps the first spelling of each
                    // case-insensitive value. For example, "AB12" then "ab12" stages only "AB12".
                    if (_isImport)
                    {
                        for (int row = _rowStart; row < _excelRowsCount; row++)
                        {
                            ExcelRange _excelRange = _excel.ActiveWorksheet.Cells[row, HEADER_INDEX_CATALOG_NO];
                            string _catalogNo = _excelRange.Text.Trim();
                        
                            if (_catalogNo != "")
                            {
                                string _catalogNoLower = CLibraryUtils.ForceString(_catalogNo).ToLower();
                            
                                if (!_distinctCatalogNoDic.ContainsKey(_catalogNoLower))
                                {
                                    CEImportTempDetail1010 _item = new CEImportTempDetail1010()
                                    {
                                        ImportID = TokenImportID,
                                        UserID = _authUserID,
                                        CatalogNo = _catalogNo
                                    };
                                
                                    _importTempItems.Add(_item);
                                    _distinctCatalogNoDic.Add(_catalogNoLower, _item);
                                }
                            }
                        }
                    
                        // Accounted for distinct and (partially) validated catalog names
                        CSCImportTempDetail1010.Instance().SaveAll(CAppManager.AppSettings, _importTempItems, "import - init");
                    }
                    #endregion
                    
                    CEReagent1010s _reagentRemoteItems = null;
                    CEReagentCountry1010s _reagentCountryRemoteItems = null;
                    Dictionary<int, CEReagentCountry1010> _reagentPriceDic = null;
                    
                    if (_isImport)
                    {
                        // Both lists are fetched only on import. In selection mode they stay
                        // empty, so every row is treated as a new reagent with a new price.
                        _reagentRemoteItems = CSCReagent1010.Instance().GetByForeignKey(TokenImportID: TokenImportID);
                        _reagentCountryRemoteItems = CSCReagentCountry1010.Instance().GetByForeignKey(CountryID: CountryID, TokenImportID: TokenImportID);
                    }
                    
                    if (_reagentRemoteItems == null)
                    {
                        _reagentRemoteItems = new CEReagent1010s();
                    }
                    
                    if (_reagentCountryRemoteItems == null)
                    {
                        _reagentCountryRemoteItems = new CEReagentCountry1010s();
                    }
                    
                    // ToDictionary throws if two fetched reagents share a lowercase name or two
                    // fetched prices share a ReagentID. The name map is keyed case-insensitively
                    // through ToLower.
                    _reagentDic = _reagentRemoteItems.ToDictionary(o => o.Name.ToLower());
                    _reagentPriceDic = _reagentCountryRemoteItems.ToDictionary(o => o.ReagentID);

                    // Main pass over every data row. Each row gets a validation record whose
                    // position is the 1-based sheet row, so sheet row index 1 is reported as row
                    // 2.
                    for (int row = _rowStart; row < _excelRowsCount; row++)
                    {
                        CImportValidationRow1010 _validationRow = new CImportValidationRow1010(row + 1);
                        decimal _priceValue = 0;
                        // Each row starts with a fresh reagent that is replaced by a known one
                        // when the catalog number matches. Unknown names are added to the map, so
                        // a later row with the same catalog number reuses this same object.
                        CEReagent1010 _reagentItem = new CEReagent1010();
                        bool _isRowDelete = false;
                        
                        #region Process row

                        for (int col = 0; col < _excelColsCount; col++)
                        {
                            ExcelRange _excelRange = _excel.ActiveWorksheet.Cells[row, col];
                            // Uses the cell Value, forced to a string, while the staging loop
                            // above used the displayed Text.
                            string _cellValue = CLibraryUtils.ForceString(_excelRange.Value);

                            CImportValidationResult1010 _validationResult = null;
                            
                            switch (col)
                            {
                               case HEADER_INDEX_CATALOG_NO:
                               {
                                   _validationResult = validateCellValue(col, _cellValue, maxLength: 50);

                                   if (_validationResult.IsValid())
                                   {
                                       _cellValue = (string)_validationResult.Value;
                                       string _nameLower = _cellValue.ToLower();
                                   
                                       // Matching is case-insensitive through the lowercase key,
                                       // but the stored name is then overwritten with the sheet's
                                       // spelling.
                                       if (_reagentDic.ContainsKey(_nameLower))
                                       {
                                           _reagentItem = _reagentDic[_nameLower];
                                       }
                                       else
                                       {
                                           _reagentDic.Add(_nameLower, _reagentItem);
                                       }
                                       
                                       // IsExtDeepSave marks the reagent's own text as changed
                                       // when the sheet value differs from the stored one by exact
                                       // comparison. For example, stored "ab12" and sheet "AB12"
                                       // match by key but still set the flag.
                                       if (!_reagentItem.IsExtDeepSave && !_cellValue.Equals(_reagentItem.Name, StringComparison.InvariantCulture))
                                       {
                                           _reagentItem.IsExtDeepSave = true;
                                       }
                                       
                                       _reagentItem.Name = _cellValue;
                                   }
                                   
                                   break;
                               }

                               case HEADER_INDEX_DESCRIPTION:
                               {
                                   _validationResult = validateCellValue(col, _cellValue, maxLength: 100);

                                   if (_validationResult.IsValid())
                                   {
                                       _cellValue = (string)_validationResult.Value;
                                       
                                       // A deletion marker leaves the description untouched. The
                                       // break below then stops the column loop, so neither this
                                       // result nor the price cell is added to the row's
                                       // validation.
                                       if (HEADER_DELETE_ROW_CELL_VALUE.Equals(_cellValue, StringComparison.InvariantCultureIgnoreCase))
                                       {
                                           _isRowDelete = true;
                                       }
                                       else
                                       {
                                           if (!_reagentItem.IsExtDeepSave && !_cellValue.Equals(_reagentItem.Description, StringComparison.InvariantCulture))
                                           {
                                               _reagentItem.IsExtDeepSave = true;
                                           }
                                           
                                           _reagentItem.Description = _cellValue;
                                       }
                                   }
                                   
                                   break;
                               }
                               
                               case HEADER_INDEX_PRICE:
                               {
                                    // Price is required and must parse as a decimal within range.
                                    // The parsed decimal is what gets compared with the stored
                                    // price.
                                    _validationResult = validateCellValue(col, _cellValue);

                                    if (_validationResult.IsValid())
                                    {
                                        _priceValue = (decimal)_validationResult.Value;
                                    }
                                    
                                    break;
                               }
                            }
                            
                            if (_isRowDelete)
                            {
                                // Columns after the description are skipped for a delete row. Only
                                // the catalog-number result recorded earlier decides the row's
                                // validity.
                                break; // No need to validate rest of the fields. the row will be deleted.
                            }

                            _validationRow.AddValidationResult(_validationResult);
                        }
                        #endregion

                        // Only rows that passed every recorded check are staged. The existing
                        // country price is looked up by ReagentID, which is 0 for reagents not
                        // found in the fetch.
                        if (_validationRow.IsValid())
                        {
                            CEReagentCountry1010 _reagentCountryItem = null;
                            
                            if (_reagentItem.ReagentID != 0 && _reagentPriceDic.ContainsKey(_reagentItem.ReagentID))
                            {
                                _reagentCountryItem = _reagentPriceDic[_reagentItem.ReagentID];
                            }
                            
                            // A row adds a new price when the reagent is unknown or has no price
                            // for this country yet.
                            bool _isAddNew = (_reagentItem.ReagentID == 0 || _reagentCountryItem == null);
                            
                            if (_reagentCountryItem == null)
                            {
                                _reagentCountryItem = new CEReagentCountry1010();
                            }

                            // Flags are set only once per country-price object, so a second row
                            // hitting the same object keeps the first row's flags. It counts as
                            // modified when new, deleted, priced differently or with changed
                            // reagent text. For example, stored 10.00 against sheet 12.50 is
                            // modified, and stored 10.00 against 10.00 with the same text is not.
                            if (!_reagentCountryItem.IsModified)
                            {
                                _reagentCountryItem.IsAddNew = _isAddNew;
                                _reagentCountryItem.IsModified = _isAddNew || _isRowDelete || _reagentCountryItem.Price != _priceValue || _reagentItem.IsExtDeepSave;
                                _reagentCountryItem.IsDeleted = _isRowDelete;
                            }

                            _reagentCountryItem.CountryID = CountryID;
                            _reagentCountryItem.TempReagentItem = _reagentItem;

                            // When IsEqual finds a matching item already staged, the row is not
                            // staged again and instead gets a Duplicate error on the
                            // catalog-number column.
                            if (!_reagentCountryItemsStaged.Any(o => o.IsEqual(_reagentCountryItem)))
                            {
                                // Deleted rows keep their stored price. Only rows that are kept
                                // take the sheet price.
                                if (!_reagentCountryItem.IsDeleted)
                                {
                                    _reagentCountryItem.Price = _priceValue;
                                }

                                _reagentCountryItemsStaged.Add(_reagentCountryItem);

                                // Delete rows are counted in both modes. Insert and update counts
                                // are kept only on import: _rowValidCount counts new prices, and
                                // _rowInvalidCount counts existing, non-deleted ones and is
                                // returned as RowUpdateCount.
                                if (_isRowDelete)
                                {
                                    _rowDeleteCount++;
                                }
                                else
                                {
                                    if (_isImport)
                                    {
                                        if (_isAddNew)
                                        {
                                            _rowValidCount++;
                                        }
                                        else if (!_reagentCountryItem.IsDeleted)
                                        {
                                            _rowInvalidCount++;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _validationRow.Errors.Add(new CImportValidationBase1010()
                                {
                                    Column = HEADER_INDEX_CATALOG_NO + 1,
                                    ErrorType = enCImportValidationError1010.Duplicate
                                });
                            }
                        }
                        
                        // Only failing rows, including duplicates, are returned and written to the
                        // report.
                        if (!_validationRow.IsValid())
                        {
                            _validationRows.Add(_validationRow);
                        }
                    }

                    string _importReportPath = ConstructPriceImportReportFilePathBase(_authUserID);
                    
                    // On import, every staged item is passed to SaveAll together with the country.
                    // LiquidPanelReagentPrices is then called for the country, and the report left
                    // by an earlier selection call under the same token is deleted.
                    if (_isImport)
                    {
                        _reagentCountryItemsStaged = CSCReagentCountry1010.Instance().SaveAll(CAppManager.AppSettings,
                            _reagentCountryItemsStaged, "import prices", true);
                        
                        CProjectHandler1010.LiquidPanelReagentPrices(CountryID, true);
                        CUtils.DeleteFile(Path.Combine(_importReportPath, $"{ TokenImportID }.xls"));
                    }
                    else if (_validationRows.Any())
                    {
                        #region Import validation report

                        // The report is written onto a copy of a template workbook kept under the
                        // project's Template folder.
                        string _reportPath = Path.Combine(CAppManager.ProjectFilePathBase, "Template", "Template_ImportValidationSummary.xls");
                        CExcel _excelReport = new CExcel(_reportPath);
                        // Writing starts at report row 1, below the template header. Each error
                        // gets its own report row holding the sheet row number, the 1-based column
                        // and the error message.
                        int _rowPos = 1;
                        int _worksheetIndex = _excelReport.ActiveWorksheet.Index;
                        
                        foreach (CImportValidationRow1010 _validationRow in _validationRows)
                        {
                            string _errorMsgFieldValue = $"{ _validationRow.RowPosition }";

                            foreach (CImportValidationBase1010 _rowResult in _validationRow.Errors)
                            {
                                // The column position is passed by ref and reset for each error,
                                // so every error line starts in the first column.
                                int _colPos = 0;
                                
                                _excelReport.SetWorksheetCellText(ref _rowPos, ref _colPos, _errorMsgFieldValue, _worksheetIndex,
                                    false, true, -1);

                                _excelReport.SetWorksheetCellText(ref _rowPos, ref _colPos, $"{ _rowResult.Column }", _worksheetIndex,
                                    false, true, -1);

                                _excelReport.SetWorksheetCellText(ref _rowPos, ref _colPos, _rowResult.ErrorMessageStr(), _worksheetIndex,
                                    false, true, -1);

                                _rowPos += 1;
                            }
                        }
                        
                        // The report is exported into the caller's ImporterReports folder, which
                        // is created when missing. Only the bare file name goes back to the
                        // client.
                        _excelReport.BaseImagesPath = _importReportPath;
                        
                        if (!Directory.Exists(_excelReport.BaseImagesPath))
                        {
                            CUtils.CreateDirectory(_excelReport.BaseImagesPath);
                        }
                        
                        _importReportFileName = _excelReport.Export(TokenImportID);
                        #endregion
                    }

                    #endregion

                    // The country is non-null here, because non-administrators never reach this
                    // block and administrators without a valid country were rejected earlier.
                    // RowCount leaves out the header: a used range of 11 rows reports 10.
                    _result = new
                    {
                        TokenImportID,
                        CountryID,
                        CountryName = _country.Name,
                        CountryCurrency = _country.CurrencyIDName,
                        OriginalFileName = CLibraryUtils.ForceString(OriginalFileName) != "" ? OriginalFileName : UploadFileName,
                        UploadFileName,
                        ImportReportFileName = CLibraryUtils.ForceString(_importReportFileName) != "" ? Path.GetFileName(_importReportFileName) : null,
                        IsHeaderData = _isHeaderData,
                        RowInsertCount = _rowValidCount,
                        RowUpdateCount = _rowInvalidCount,
                        RowDeleteCount = _rowDeleteCount,
                        RowCount = (_excelRowsCount + (_isHeaderData ? -1 : 0)),
                        ValidationRows = _validationRows
                    };
                }
                
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Staged temp rows exist only after an import. They are removed by token, and any
                // failure during removal is ignored so it cannot replace the method's result or
                // exception.
                try
                {
                    if (_importTempItems != null && _importTempItems.Any())
                    {
                        CSCProject1010.Instance().CleanupTempImportDetail(TokenImportID);
                    }
                }
                catch (Exception)
                {
                    // Silent
                }

                // The upload is kept after a selection call, because IsCleanupImportFile is
                // cleared there. It is deleted after an import by default and always for
                // non-administrators.
                if (IsCleanupImportFile && File.Exists(_uploadPathFile))
                {
                    CUtils.DeleteFile(_uploadPathFile);
                }
            }
        }

        /// <summary>
        /// Deletes a report file from the caller's own ImporterReports folder. It does nothing when
        /// no user is signed in or the name is empty, swallows errors and always returns true.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool CleanupUserImportReagentPrices(string FileName)
        {
            try
            {
                if (AuthUserID != 0 && CLibraryUtils.ForceString(FileName) != "")
                {
                    // Only the file-name part of FileName is used, joined to the folder of the
                    // authenticated user.
                    string _tempImportPath = Path.Combine(ConstructPriceImportReportFilePathBase(AuthUserID), Path.GetFileName(FileName));
                    
                    CUtils.DeleteFile(_tempImportPath);
                }
            }
            catch (Exception)
            {
                // Silent
            }

            return true;
        }

        /// <summary>
        /// Per-user report folder shared by the import method, which writes and deletes reports,
        /// and the cleanup method.
        /// </summary>
        public static string ConstructPriceImportReportFilePathBase(int AuthUserID)
        {
            return Path.Combine(CAppManager.ProjectFilePathBase, "Temp", "User", AuthUserID.ToString(), "ImporterReports");
        }
        
        /// <summary>
        /// Carries the parsed cell value alongside the error: a decimal for the price column and a
        /// trimmed string otherwise. Value stays null when validation fails.
        /// </summary>
        private class CImportValidationResult1010 : CImportValidationBase1010
        {
            public object Value { get; set; }

            public CImportValidationResult1010()
            {
                Value = null;
            }
        }
        
        /// <summary>
        /// Checks run in order, and the first failure wins. After trimming, an empty required value
        /// gives NotSpecified, a value longer than maxLength gives Length, and price text that does
        /// not parse gives Format. A parsed price outside 0 to 999999.99 gives Range. For example,
        /// "" gives NotSpecified, "abc" gives Format, "-1" gives Range, and "12.50" stores 12.50M.
        /// Parsing uses the current culture.
        /// </summary>
        private CImportValidationResult1010 validateCellValue(int colIndex, string value, bool isRequired = true, int? maxLength = null)
        {
            CImportValidationResult1010 _result = new CImportValidationResult1010()
            {
                Column = colIndex + 1
            };

            value = CLibraryUtils.ForceString(value).Trim();

            if (isRequired && value == "")
            {
                _result.ErrorType = enCImportValidationError1010.NotSpecified;
            }
            else if (maxLength != null && maxLength.HasValue && value.Length > maxLength.Value)
            {
                _result.ErrorType = enCImportValidationError1010.Length;
            }

            // Type and value checks run only if the presence and length checks left ErrorType at
            // None.
            if (_result.ErrorType == enCImportValidationError1010.None)
            {
                switch (colIndex)
                {
                    case HEADER_INDEX_PRICE:
                    {
                        decimal _value = 0;

                        if (!decimal.TryParse(value, out _value))
                        {
                            _result.ErrorType = enCImportValidationError1010.Format;
                        }
                        else if (_value < 0 || _value > 999999.99M)
                        {
                            _result.ErrorType = enCImportValidationError1010.Range;
                        }
                        else
                        {
                            _result.Value = _value;
                        }
                        
                        break;
                    }

                    default:
                    {
                        _result.Value = value;
                        break;
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Returns a page of reagent price summaries for a country, together with a single summary
        /// row from a second query, when that query finds exactly one.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public object ModelReagentCountrySearch(int CountryID = 0, int ReagentID = 0, string ReagentName = null, enColReagentCountrySummary1010 SortColumn = enColReagentCountrySummary1010.LeastRecentlySourced,
            bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Countries are cached by ID. A missing or zero ID caches an empty entity, so repeated
            // lookups for an unknown ID skip the service call.
            CECountry1010 _country = CCacheManager.GetCacheItemEntity<CECountry1010>("{0}_" + CountryID);

            if (_country == null)
            {
                if (CountryID != 0)
                {
                    _country = CSCCountry1010.Instance().GetByPrimaryKey(CountryID);
                }

                if (_country == null)
                {
                    _country = new CECountry1010();
                }

                CCacheManager.SetAbsoluteCacheItemEntity(_country, "{0}_" + CountryID);
            }
            
            // When the country exists and is flagged IsFallbackPrice, both queries use the fixed
            // country ID 5 instead of the one requested.
            int _countryID = (_country.CountryID != 0 && _country.IsFallbackPrice) ? 5 : CountryID;
            
            CReagentCountrySummary1010s _reagentItems = null;
            CServiceDataEnumerable _resultListEnumerable = new CServiceDataEnumerable();
            // The first query uses Kind -1 with the caller's sort and paging. The second uses Kind
            // 1 and asks for one row on page one, and its result becomes DataStatic only if
            // exactly one row comes back.
            _reagentItems = CSCProject1010.Instance().ReagentCountrySummary(ReagentID, _countryID, ReagentName, Kind: -1, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);
            CReagentCountrySummary1010s _fallbackPricesCheck = CSCProject1010.Instance().ReagentCountrySummary(ReagentID, _countryID, ReagentName, Kind: 1, SortColumn: default(enColReagentCountrySummary1010), SortAscending: true, PageSize: 1, PageNum: 1);
            
            if (_reagentItems == null)
            {
                _reagentItems = new CReagentCountrySummary1010s();
            }
            
            _resultListEnumerable.SetValue(_reagentItems);
            
            return new
            {
                Data = _resultListEnumerable,
                DataStatic = (_fallbackPricesCheck.Count == 1 ? _fallbackPricesCheck.First() : null)
            };
        }

		#region Debug

        /// <summary>
        /// Writes Content into a text file in the _modelRevs folder, creating the folder if needed,
        /// and returns true.
        /// </summary>
        [WebMethod(EnableSession = true)]
        private object DebugScenarioExportFields(string Content = null, int ScenarioID = 0, string SuffixFileName = "")
        {
            object _result = null;

            string _debugFolder = Path.Combine(CAppManager.ProjectFilePathBase, "_modelRevs");
            
            if (!Directory.Exists(_debugFolder))
            {
                CUtils.CreateDirectory(_debugFolder);
            }
            
            // The folder variable is reused for the full file path. For example, ScenarioID 12
            // with suffix "_a" writes DebugExport_12_a.txt.
            _debugFolder = Path.Combine(_debugFolder, $"DebugExport_{ScenarioID}{CLibraryUtils.ForceString(SuffixFileName)}.txt");
            
            File.WriteAllText(_debugFolder, CLibraryUtils.ForceString(Content));
            _result = true;

            return _result;
        }

        /// <summary>
        /// Rebuilds each selected scenario's I_ReagentListPrice table from the catalog numbers
        /// found in its tube fields, with prices from a reference list. It can also save the
        /// scenarios and their reagent rows, and it always writes before and after JSON copies to
        /// _modelRevs.
        /// </summary>
        [WebMethod(EnableSession = true)]
        private object DebugModelScenarioPriceUpdate(int ScenarioID = 0, int UserID = 0, bool IsUpdateScenarios = false, bool IsUpdateScenarioReagents = false, bool IsResizeReagentListPriceReference = false)
        {
            // Rebuilt tables always have 800 rows and tube fields 1 to 20 are scanned.
            // _debugRefColCount is the row count assumed when reading a scenario's existing table:
            // 800 normally, or 320 in resize mode.
            int _debugMaxReagents = 800;
            int _debugMaxTubes = 20;
            int _debugRefColCount = _debugMaxReagents;
            int _authUserID = AuthUserID;
            CEModelScenarios _sceneItems = new CEModelScenarios();
            CEModelScenarioReagent1010s _sceneReagentItems = null;
            Dictionary<int, CEModelScenarioReagent1010s> _sceneReagentItemsDic = new Dictionary<int, CEModelScenarioReagent1010s>();

            if (IsResizeReagentListPriceReference)
            {
                _debugRefColCount = 320;
            }

            // ScenarioID 0 loads the user's scenarios for the current online model, ordered by ID,
            // plus the scenario-reagent rows returned for key 0. A specific ID loads that scenario
            // and its own reagent rows.
            if (ScenarioID == 0)
            {
                _sceneItems = CSCModelScenario.Instance().GetByForeignKey(0, UserID, -1, CModuleManager.OnlineModelSettings.GetModelID(),
                    orderByExpression: enColModelScenario.ScenarioID);

                if (IsUpdateScenarioReagents)
                {
                    _sceneReagentItems = CSCModelScenarioReagent1010.Instance().GetByForeignKey(0);
                }
            }
            else
            {
                CEModelScenario _scene = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID);
                
                if (_scene != null && _scene.ScenarioID != 0)
                {
                    _sceneItems.Add(_scene);

                    if (IsUpdateScenarioReagents)
                    {
                        _sceneReagentItems = CSCModelScenarioReagent1010.Instance().GetByForeignKey(ScenarioID);
                    }
                }
            }

            if (_sceneItems == null)
            {
                _sceneItems = new CEModelScenarios();
            }
            
            if (_sceneReagentItems == null)
            {
                _sceneReagentItems = new CEModelScenarioReagent1010s();
            }

            // Groups the stored scenario-reagent rows by scenario ID, so each scenario below can
            // match reagents by name.
            foreach (CEModelScenarioReagent1010 _sceneReagentItem in _sceneReagentItems)
            {
                int _scenarioID = _sceneReagentItem.ScenarioID;
                CEModelScenarioReagent1010s _sceneReagentItemsGroup = null;
                
                if (_sceneReagentItemsDic.ContainsKey(_scenarioID))
                {
                    _sceneReagentItemsGroup = _sceneReagentItemsDic[_scenarioID];
                }
                else
                {
                    _sceneReagentItemsGroup = new CEModelScenarioReagent1010s();
                    _sceneReagentItemsDic.Add(_scenarioID, _sceneReagentItemsGroup);
                }
                
                _sceneReagentItemsGroup.Add(_sceneReagentItem);
            }
            
            // Batch scenarios
            _sceneReagentItems = new CEModelScenarioReagent1010s();

            // Maps a catalog name to [description, price as double]. Outside resize mode it is
            // filled once from a reference workbook: trimmed name from the first column,
            // description from the second, price from the third, with the first occurrence of each
            // name kept.
            Dictionary<string, List<object>> _priceListReference = new Dictionary<string, List<object>>();
            
            if (!IsResizeReagentListPriceReference)
            {
                CExcel _excel = new CExcel(Path.Combine(CAppManager.ProjectFilePathBase, "ImportData", "Prices - Canada.xls"));
                int _excelRowsCount = _excel.ActiveWorksheet.UsedRange.RowCount;
                
                for (int row = 1; row < _excelRowsCount; row++)
                {
                    string _name = CLibraryUtils.ForceString((object)_excel.ActiveWorksheet.Cells[row, 0].Value);
                    double _price = (double)_excel.ActiveWorksheet.Cells[row, 2].Value;

                    _name = _name.Trim();
                    
                    if (!_priceListReference.ContainsKey(_name))
                    {
                        List<object> _priceItem = new List<object>();

                        _priceItem.Add(CLibraryUtils.ForceString((object)_excel.ActiveWorksheet.Cells[row, 1].Value));
                        _priceItem.Add(_price);
                        _priceListReference.Add(_name, _priceItem);
                    }
                }
            }

            string _debugFolder = Path.Combine(CAppManager.ProjectFilePathBase, "_modelRevs");
                            
            if (!Directory.Exists(_debugFolder))
            {
                CUtils.CreateDirectory(_debugFolder);
            }

            string _importDataPath = Path.Combine(CAppManager.ProjectFilePathBase, "ImportData", "I_ReagentListPrice.json");
            string _importData = File.ReadAllText(_importDataPath);
            
            // Each scenario is handled on its own. Catalog names, the reference list in resize
            // mode and the price-table template are all rebuilt per scenario.
            foreach (CEModelScenario _sceneItem in _sceneItems)
            {
                CEModelScenarioReagent1010s _sceneReagentItemsUsed = new CEModelScenarioReagent1010s();
                JObject _sceneJSON = JObject.Parse(_sceneItem.ScenarioJSON);
                JObject _sceneRefs = _sceneJSON.Value<JObject>("refs");
                Dictionary<string, double> _reagentItemsList = new Dictionary<string, double>();

                #region Rebuild reagent price list
                
                // In resize mode the reference list starts empty for each scenario and is filled
                // only from that scenario's existing table, so its prices carry over into its
                // rebuilt table.
                if (IsResizeReagentListPriceReference)
                {
                    _priceListReference = new Dictionary<string, List<object>>();
                }
                
                // Writes the unedited scenario JSON before any change, for comparison with the
                // _Edits file written later.
                File.WriteAllText(Path.Combine(_debugFolder, $"Scenario_{_sceneItem.ScenarioID}.txt"), _sceneItem.ScenarioJSON);

                // Collects distinct, non-empty catalog numbers from the "v" arrays of refs
                // I_Tube1RegCatalogNum to I_Tube20RegCatalogNum. Matching is case-sensitive, and
                // each name gets its reference price or 0.
                for (int col = 1; col <= _debugMaxTubes; col++)
                {
                    string _fieldMapID = $"I_Tube{ col }RegCatalogNum";
                    JObject _colRef = _sceneRefs.GetValue(_fieldMapID)?.Value<JObject>();
                    
                    if (_colRef != null)
                    {
                        JArray _colValuesArray = _colRef.Value<JArray>("v");

                        if (_colValuesArray != null)
                        {
                            foreach (var _value in _colValuesArray)
                            {
                                string _valueStr = _value.Value<string>();

                                if (CLibraryUtils.ForceString(_valueStr) != "" && !_reagentItemsList.ContainsKey(_valueStr))
                                {
                                    _reagentItemsList.Add(_valueStr, (_priceListReference.ContainsKey(_valueStr) ? (double)_priceListReference[_valueStr][1] : 0));
                                }
                            }
                        }
                    }
                }
                
                JToken _listPrice = _sceneRefs.GetValue("I_ReagentListPrice");
                JObject _listPriceObject = _listPrice?.Value<JObject>();

                if (_listPriceObject != null)
                {
                    JArray _listPriceArray = _listPriceObject.Value<JArray>("v");
                    bool _isCanRebuild = true;
                    
                    // In resize mode a table whose "r" object reports an "re" size equal to the
                    // target row count is left as is. Errors while reading that marker are
                    // ignored, and the table is rebuilt anyway.
                    if (IsResizeReagentListPriceReference && _listPriceArray != null)
                    {
                        try
                        {
                            JObject _listPriceResizeObject = _listPriceObject.Value<JObject>("r");
                            
                            if (_listPriceResizeObject != null && CLibraryUtils.ForceInt(_listPriceResizeObject.Value<string>("re"), 0) == _debugMaxReagents)
                            {
                                _isCanRebuild = false;
                            }
                        }
                        catch (Exception)
                        {
                            // Silent
                        }
                    }
                    
                    if (_isCanRebuild && _listPriceArray != null)
                    {
                        Dictionary<string, bool> _reservedItems = new Dictionary<string, bool>();
                        CEModelScenarioReagent1010s _reagentItemsUsed = _sceneReagentItemsDic.ContainsKey(_sceneItem.ScenarioID) ? _sceneReagentItemsDic[_sceneItem.ScenarioID] : null;
                        
                        if (_reagentItemsUsed == null)
                        {
                            _reagentItemsUsed = new CEModelScenarioReagent1010s();
                        }

                        // Reads each row of the existing column-major table: name from column 0,
                        // price from column 2 and description from column 1. With 320 rows, row 5
                        // has its name at 5, description at 325 and price at 645.
                        for (int arg = 0; arg < _debugRefColCount; arg++)
                        {
                            int rowIndex = -1;

                            rowIndex = LinearTableReferenceIndex(arg, 0, _debugRefColCount);

                            string _refName = _listPriceArray[rowIndex].Value<string>();

                            // Empty names are skipped, and only the first occurrence of each
                            // case-insensitive name is used.
                            if (_refName != "" && !_reservedItems.ContainsKey(_refName.ToLower()))
                            {
                                _reservedItems.Add(_refName.ToLower(), true);
                                
                                CEModelScenarioReagent1010 _sceneReagentItem = null;

                                #region Check if reagents are stored and match the respective name
                                
                                // Reuses the stored scenario-reagent row whose name matches
                                // ignoring case, so saving updates that row instead of adding
                                // another.
                                foreach (CEModelScenarioReagent1010 _sceneReagentUsedItem in _reagentItemsUsed)
                                {
                                    if (_refName.Equals(_sceneReagentUsedItem.Name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Assign the reference to the scene to be updated
                                        _sceneReagentItem = _sceneReagentUsedItem;
                                        break;
                                    }
                                }

                                if (_sceneReagentItem == null)
                                {
                                    // Create a new reference (this will be added to the scene later)
                                    _sceneReagentItem = new CEModelScenarioReagent1010();
                                }
                                #endregion
                                
                                rowIndex = LinearTableReferenceIndex(arg, 2, _debugRefColCount);
                                
                                string _priceStr = CLibraryUtils.ForceString(_listPriceArray[rowIndex].Value<string>());
                                
                                // An empty price cell counts as 0. Any other non-numeric text
                                // makes decimal.Parse throw.
                                if (_priceStr == "")
                                {
                                    _priceStr = "0";
                                }
                                
                                _sceneReagentItem.Name = _refName;
                                _sceneReagentItem.ScenarioID = _sceneItem.ScenarioID;
                                _sceneReagentItem.Price = decimal.Parse(_priceStr);
                                _sceneReagentItemsUsed.Add(_sceneReagentItem);

                                // In resize mode the scenario's own description and price become
                                // the reference entry for the name, and the rebuilt table reads
                                // them from there.
                                if (IsResizeReagentListPriceReference && !_priceListReference.ContainsKey(_refName))
                                {
                                    // Populate to global reference list if the reference list is rebuilding and the item is not stored yet.
                                    List<object> _priceItem = new List<object>();
                                    rowIndex = LinearTableReferenceIndex(arg, 1, _debugRefColCount);
                                    string _desc = CLibraryUtils.ForceString(_listPriceArray[rowIndex].Value<string>());
                                    
                                    _priceItem.Add(_desc);
                                    _priceItem.Add(double.Parse(_priceStr));
                                    _priceListReference.Add(_refName, _priceItem);
                                }
                            }
                        }
                    }
                }
                #endregion
                #region Step2: Update reagent references if they do not exists
                
                // Step 2 stages the found names in the temp import table under a new token, looks
                // up the matching reagents, and adds every found row to the batch that is saved
                // later.
                if (IsUpdateScenarioReagents && _sceneReagentItemsUsed.Any())
                {
                    string _tokenImportID = Guid.NewGuid().ToString();
                    CEImportTempDetail1010s _catalogItems = new CEImportTempDetail1010s();

                    foreach (CEModelScenarioReagent1010 _sceneReagentItem in _sceneReagentItemsUsed)
                    {
                        _catalogItems.Add(
                            new CEImportTempDetail1010()
                            {
                                ImportID = _tokenImportID,
                                UserID = _authUserID,
                                CatalogNo = _sceneReagentItem.Name
                            }
                        );
                        
                        _sceneReagentItems.Add(_sceneReagentItem);
                    }

                    // Accounted for distinct and (partially) validated catalog names
                    CSCImportTempDetail1010.Instance().SaveAll(CAppManager.AppSettings, _catalogItems, "debug scenario update");                    
                    CEReagent1010s _reagentItems = CSCReagent1010.Instance().GetByForeignKey(TokenImportID: _tokenImportID);
                    
                    if (_reagentItems == null)
                    {
                        _reagentItems = new CEReagent1010s();
                    }

                    Dictionary<string, CEReagent1010> _reagentItemsDic = new Dictionary<string, CEReagent1010>();

                    foreach (CEReagent1010 _reagentItem in _reagentItems)
                    {
                        // Dictionary.Add throws if two returned reagents share a lowercase name.
                        _reagentItemsDic.Add(_reagentItem.Name.ToLower(), _reagentItem);
                    }

                    // Names with no matching reagent get negative placeholder IDs -1, -2 and so
                    // on. The counter restarts for each scenario.
                    int _virtualIndex = -1;
                    
                    foreach (CEModelScenarioReagent1010 _sceneReagentItem in _sceneReagentItemsUsed)
                    {
                        string _nameLower = _sceneReagentItem.Name.ToLower();
                        
                        _sceneReagentItem.ReagentID = (_reagentItemsDic.ContainsKey(_nameLower) ? _reagentItemsDic[_nameLower].ReagentID : _sceneReagentItem.ReagentID);

                        if (_sceneReagentItem.ReagentID == 0)
                        {
                            _sceneReagentItem.ReagentID = _virtualIndex--;
                        }
                    }
                }
                
                // A fresh copy of the price-table template is parsed for each scenario. Its "v"
                // and "ow" arrays are cleared and refilled with 2400 slots, 800 rows times 3
                // columns, before rows are written.
                JObject _priceListObjectBkp = JObject.Parse(_importData);
                List<string> _priceItemNames = _reagentItemsList.Keys.ToList();
                JArray _listPriceValuesArray = _priceListObjectBkp.Value<JArray>("v");
                JArray _listPriceOwsArray = _priceListObjectBkp.Value<JArray>("ow");
                
                _listPriceValuesArray.Clear();
                _listPriceOwsArray.Clear();
                
                for (int itemIndex = 0; itemIndex < _debugMaxReagents * 3; itemIndex++)
                {
                    _listPriceValuesArray.Add("");
                    _listPriceOwsArray.Add(false);
                }
                
                // Row r writes its name at r, description at r+800 and price at r+1600. Rows up to
                // the number of tube catalog names are filled and marked overwritable, for example
                // rows 0 to 2 for three names. The rest stay blank with ow set to false.
                for (int row = 0; row < _debugMaxReagents; row++)
                {
                    string _name = "";
                    string _desc = "";
                    double _price = 0;
                    bool _isOverwritable = false;
                    
                    if (row < _priceItemNames.Count)
                    {
                        _name = _priceItemNames[row];

                        List<object> _priceItem = _priceListReference.ContainsKey(_name) ? _priceListReference[_name] : null;
                        
                        _desc = _priceItem != null ? (string)_priceItem[0] : "";
                        // The description and price come from the reference list. A name with no
                        // entry gets an empty description and price 0.
                        _price = _priceItem != null ? (double)_priceItem[1] : _price;

                        _isOverwritable = true;
                    }
                                        
                    int rowIndex = -1;
                    
                    rowIndex = LinearTableReferenceIndex(row, 0, _debugMaxReagents);
                    _listPriceValuesArray[rowIndex] = _name;
                    _listPriceOwsArray[rowIndex] = _isOverwritable;

                    rowIndex = LinearTableReferenceIndex(row, 1, _debugMaxReagents);
                    _listPriceValuesArray[rowIndex] = _desc;
                    _listPriceOwsArray[rowIndex] = _isOverwritable;

                    rowIndex = LinearTableReferenceIndex(row, 2, _debugMaxReagents);
                    _listPriceValuesArray[rowIndex] = _price;
                    _listPriceOwsArray[rowIndex] = _isOverwritable;
                }
                
                // Replaces the scenario's table object with the rebuilt template.
                _sceneRefs.Remove("I_ReagentListPrice");
                _sceneRefs.Add("I_ReagentListPrice", _priceListObjectBkp);
                
                string _sceneJSONStr = _sceneJSON.ToString(Newtonsoft.Json.Formatting.None);
                
                // The edited JSON goes back into the scenario only when saving was requested. The
                // _Edits file is written either way.
                if (IsUpdateScenarios)
                {
                    _sceneItem.ScenarioJSON = _sceneJSONStr;
                }

                File.WriteAllText(Path.Combine(_debugFolder, $"Scenario_{_sceneItem.ScenarioID}_Edits.txt"), _sceneJSONStr);
                #endregion
            }

            if (IsUpdateScenarios)
            {
                _sceneItems = CSCProject1010.Instance().ModelScenarioSaveAll(CAppManager.AppSettings, _sceneItems, "debug - init reagent prices model reference");
            }

            // Scenario-reagent rows are saved in one batch for all processed scenarios.
            if (IsUpdateScenarioReagents)
            {
                #region Step2: Save reagent references
                
                if (_sceneReagentItems != null && _sceneReagentItems.Any())
                {
                    CSCProject1010.Instance().ModelScenarioReagentSaveAll(CAppManager.AppSettings, _sceneReagentItems, "debug - init reagent model reference");
                }
                #endregion

                // Then every temp import detail row that GetAll returns is deleted, and errors are
                // ignored.
                try
                {
                    var _catalogItems = CSCImportTempDetail1010.Instance().GetAll();

                    CSCImportTempDetail1010.Instance().Delete(CAppManager.AppSettings, _catalogItems);
                }
                catch (Exception)
                {
                    // Silent
                }
            }
            
            return new
            {
                Count = _sceneItems.Count
            };
        }

        /// <summary>
        /// Maps a cell of a column-major table to its flat index as row + rowCount × column. For
        /// example, row 4, column 2 with 800 rows gives 1604.
        /// </summary>
        private int LinearTableReferenceIndex(int rowIndex, int colIndex, int rowCount)
        {
            return rowIndex + (rowCount * colIndex);
        }
        #endregion
    }
}
