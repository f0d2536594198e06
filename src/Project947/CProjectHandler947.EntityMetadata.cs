/*
 * Builds the field metadata (labels, visibility, display order, validation limits and editor
 * widgets) that drives each edit screen, chosen by a text key. The key is normalized and matched
 * against a fixed set of screen names. Each matched branch starts from the details generated for
 * one entity type, adjusts selected entries and may append extra detail entries. A shared counter
 * hands out consecutive display-order numbers in statement order. Keys that match no branch go to
 * the base handler, and one dynamic module key then has some of its labels renamed.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using System.Web.Script.Services;

using Controller;

using Welravia.Library.Utils;

using System.Drawing.Drawing2D;

using Base.Business.Entities;
using Base.Service.Client;
using Project947.Business.Entities;
using Welravia.Web.Utils;

namespace Project947
{
    public partial class CProjectHandler947 : CProjectHandlerBase
    {
        /// <summary>
        /// Returns one property-detail list per call. A recognized key gets a list generated from
        /// its entity type and then edited in place; any other key gets the base handler's list.
        /// moduleID is read only when the base handler is called. Helper results are mostly used
        /// without null checks, so a branch expects each named property to exist on its entity
        /// type.
        /// </summary>
        public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
        {
            // Every branch below replaces this value before the return, including the default path
            // through the base call, so this empty list is never what gets returned.
            var properties = new CPropertyDetails();

            // Stays true for every named case; only the default label clears it, which routes the
            // call to the base handler after the switch.
            bool isSet = true;
            // Reused as a cursor: each step assigns the detail it is about to change, so a
            // statement always acts on the most recently looked-up or created entry.
            CPropertyDetail property = null;

            // Post-incremented at each use, so the first field in a branch gets 1, the next 2, and
            // so on; whatever runs first takes the lower number.
            int num947DisplayOrder = 1;

            // The switch below compares against this normalized value, and the later equality
            // tests on strParams in the product and stakeholder branches do too.
            strParams = CLibraryUtils.ForceString(strParams);

            // C# string switches compare exactly and case-sensitively, so a key that differs only
            // in letter case falls through to the default branch.
            switch (strParams)
            {
                // Department screens use the generated details as they are, with no label or
                // validation changes.
                case "DepartmentEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEDepartment947));

                    break;

                // Trace of display order for this screen: Name gets 1, Currency 2, the added Flag
                // field 3 and Region(s) 4.
                case "CountryEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CECountry947));

                    // The property name comes from the lambda, so renaming the entity member
                    // updates this lookup as well; the result is dereferenced straight away.
                    property = findProperty(properties, CUtils.GetPropertyName<CECountry947>(o => o.Name));
                    property.DisplayName = "Name";
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.IsRenderVisible = true;
                    property.SetValidationMaxLength(100);
                    property.Validation.IsRequired = true;

                    // The detail is switched to the SelectEfficient format and then labelled and
                    // validated; the following lines change the entry that was returned.
                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CECountry947>(o => o.CurrencyID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Currency";
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.IsRenderVisible = true;
                    property.Validation.IsRequired = true;
                    // Paired with IsRequired on a lookup field, this flag is set the same way on
                    // the other required lookups in this method.
                    property.Validation.ExcludeLookupNumericDefault = true;

                    // This entry is not taken from the entity; it is created read-only with the
                    // Empty format and a leading underscore in its name. The counter inside the
                    // initializer is evaluated when the object is built, so it gets order 3.
                    property = new CPropertyDetail("_Flag", enCDataFormat.Empty, readOnly: true)
                    {
                        DisplayName = "Flag",
                        RenderDisplayOrder = num947DisplayOrder++,
                        IsRenderVisible = true,
                    };

                    // The synthetic entry is appended to the list, so it exists only in the
                    // metadata returned for this key.
                    properties.Add(property);

                    // Built the same way as the Flag entry and takes order 4, the last number
                    // handed out in this branch.
                    property = new CPropertyDetail("_Regions", enCDataFormat.Empty, readOnly: true)
                    {
                        DisplayName = "Region(s)",
                        RenderDisplayOrder = num947DisplayOrder++,
                        IsRenderVisible = true,
                    };

                    properties.Add(property);

                    break;

                // None of the user fields set a display order or visibility, so the counter is not
                // used in this branch and those values stay as generated.
                case "UserEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEUserBase947));

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.FirstName));
                    property.DisplayName = "First Name";
                    property.SetValidationMaxLength(30);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.LastName));
                    property.DisplayName = "Last Name";
                    property.SetValidationMaxLength(30);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.Email));
                    property.DisplayName = "E-mail";
                    // The maximum length comes from the shared CSecurity constant rather than a
                    // literal, so this field follows whatever limit that class defines.
                    property.SetValidationMaxLength(CSecurity.MAX_EMAIL_LENGTH);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.IsLocked));
                    property.DisplayName = "Active User";
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.Title));
                    property.DisplayName = "Title";
                    property.SetValidationMaxLength(50);

                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.PhoneNo));
                    property.DisplayName = "Phone No";
                    property.SetValidationMaxLength(50);

                    // Country, role and department all become SelectEfficient lookups. Only the
                    // role lookup is required and excludes the numeric default; country and
                    // department are set explicitly to optional.
                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEUserBase947>(o => o.CountryID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Primary Country";
                    property.Validation.IsRequired = false;

                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEUserBase947>(o => o.RoleID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "User Type";
                    property.Validation.ExcludeLookupNumericDefault = true;
                    property.Validation.IsRequired = true;

                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEUserBase947>(o => o.DepartmentID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Department";
                    property.Validation.IsRequired = false;
                    
                    property = findProperty(properties, CUtils.GetPropertyName<CEUserBase947>(o => o.IsRecieveRequests));
                    property.DisplayName = "Receive E-mail Requests";

                    // Password and its confirmation get the same Password format and the same
                    // 50-character limit, so the two inputs are rendered and limited alike.
                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEUserBase947>(o => o.Password), enCDataFormat.Password);
                    property.DisplayName = "Password";
                    property.SetValidationMaxLength(50);

                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEUserBase947>(o => o.ConfirmPassword), enCDataFormat.Password);
                    property.DisplayName = "Confirm Password";
                    property.SetValidationMaxLength(50);

                    break;

                // Product types change only the Name field: a label, a 100-character limit and a
                // required rule.
                case "ProductTypeEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEProductType947));

                    property = findProperty(properties, CUtils.GetPropertyName<CEProductType947>(o => o.Name));
                    property.DisplayName = "Name";
                    property.SetValidationMaxLength(100);
                    property.Validation.IsRequired = true;

                    break;

                // VersionID is shown under the label "Module" as a required SelectEfficient
                // lookup.
                case "AnnouncementEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEAnnouncement947));

                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEAnnouncement947>(o => o.VersionID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Module";
                    property.Validation.IsRequired = true;

                    // Details gets a limit and a required rule but no DisplayName, so it keeps the
                    // label generated for it.
                    property = findProperty(properties, CUtils.GetPropertyName<CEAnnouncement947>(o => o.Details));
                    property.SetValidationMaxLength(100);
                    property.Validation.IsRequired = true;

                    // The expiry date is explicitly optional, so an announcement can be saved
                    // without one.
                    property = findProperty(properties, CUtils.GetPropertyName<CEAnnouncement947>(o => o.ExpireDate));
                    property.DisplayName = "Expiration Date";
                    property.Validation.IsRequired = false;

                    break;

                // All three keys load the same product entity. strParams is checked again below to
                // choose between the picker layout for the constant key and the form layout shared
                // by the two edit keys.
                case "ProductEdit":
                case "ProductAdminEdit":
                case ENTITY_METADATA_PARAM_PRODUCT:
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEProduct947));

                    // This variant lays out four product columns plus a country picker, each made
                    // visible with its own display order.
                    if (strParams == ENTITY_METADATA_PARAM_PRODUCT)
                    {
                        // The order of this array is the display order: catalogue number 1,
                        // specification 2, competitor flag 3, category 4.
                        var productDropdownEnums = new[]
                        {
                            enColProduct947.ProductCatalogueNumber,
                            enColProduct947.Specification,
                            enColProduct947.IsCompetitor,
                            enColProduct947.ProductCategoryID,
                        };

                        // The counter is already 1 at this point; resetting it keeps the numbering
                        // tied to this loop alone.
                        num947DisplayOrder = 1;

                        foreach (var productDropdownEnum in productDropdownEnums)
                        {
                            // The enum member's name is used as the property name. There is no
                            // null check here, so each listed member must match a property on the
                            // product entity.
                            property = findProperty(properties, productDropdownEnum.ToString());
                            property.IsRenderVisible = true;
                            property.RenderDisplayOrder = num947DisplayOrder++;

                            // Each of the four members gets its own label; the visibility and
                            // order above apply to all of them.
                            switch(productDropdownEnum)
                            {
                                case enColProduct947.ProductCatalogueNumber:
                                    property.DisplayName = "Product Catalogue #";
                                    break;

                                case enColProduct947.Specification:
                                    property.DisplayName = "Product Specification";
                                    break;

                                case enColProduct947.IsCompetitor:
                                    property.DisplayName = "Competitor Product";
                                    break;

                                case enColProduct947.ProductCategoryID:
                                    property.DisplayName = "Product Category";
                                    break;
                            }
                        }

                        // Countries follows the four loop fields and takes display order 5.
                        property = findProperty(properties, CUtils.GetPropertyName<CEProduct947>(o => o.ProductCountries));
                        property.DisplayName = "Countries";
                        property.IsRenderVisible = true;
                        property.RenderDisplayOrder = num947DisplayOrder++;
                        // Sets a list-box popup dropdown that stores rows of the product-country
                        // type and picks from countries by Name and CountryID, matching on
                        // CountryID. The data type is converted between the two enum types by its
                        // numeric value.
                        property.RenderDetail.EditorRenderField = CEditorRenderField.InstanceFieldDropdown<CEProductCountry947, CECountry947>
                        (
                            mTitle: "Countries",
                            mPropertyPath: property.Name,
                            propertyPathText: o => o.Name,
                            propertyPathValue: o => o.CountryID,
                            propertyBridgePathValue: x => x.CountryID,
                            dataType: (enCEEditorDataType)enCDataFormat.SelectEfficient,
                            isListBoxPopup: true
                        );
                    }
                    else
                    {
                        // Product Name override
                        property = findProperty(properties, CUtils.GetPropertyName<CEProduct947>(o => o.Name));
                        // In the two edit forms the Name field is shown under the catalogue-number
                        // label, with a 100-character limit and a required rule.
                        property.DisplayName = "Product Catalogue #";
                        property.IsRenderVisible = true;
                        property.RenderDisplayOrder = num947DisplayOrder++;
                        property.SetValidationMaxLength(100);
                        property.Validation.IsRequired = true;

                        property = findProperty(properties, CUtils.GetPropertyName<CEProduct947>(o => o.Specification));
                        property.DisplayName = "Product Specification";
                        property.IsRenderVisible = true;
                        property.RenderDisplayOrder = num947DisplayOrder++;
                        // Specification allows 120 characters here, longer than the 100 allowed
                        // for the name above.
                        property.SetValidationMaxLength(120);
                        property.Validation.IsRequired = true;

                        property = findProperty(properties, CUtils.GetPropertyName<CEProduct947>(o => o.IsCompetitor));
                        property.DisplayName = "Competitor Product";
                        property.IsRenderVisible = true;
                        property.RenderDisplayOrder = num947DisplayOrder++;
                        property.Validation.IsRequired = true;

                        // Category becomes a SelectEfficient lookup and takes order 4, after name,
                        // specification and competitor flag.
                        property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEProduct947>(o => o.ProductCategoryID), enCDataFormat.SelectEfficient);
                        property.DisplayName = "Product Category";
                        property.IsRenderVisible = true;
                        property.RenderDisplayOrder = num947DisplayOrder++;

                        // Only the admin edit key adds the read-only Franchise(s) entry, which
                        // takes order 5 and pushes Countries back by one.
                        if (strParams == "ProductAdminEdit")
                        {
                            property = new CPropertyDetail("_ProductClassifications", enCDataFormat.Empty, readOnly: true)
                            {
                                DisplayName = "Franchise(s)",
                                RenderDisplayOrder = num947DisplayOrder++,
                                IsRenderVisible = true
                            };
                            properties.Add(property);
                        }

                        // Countries is a read-only synthetic entry. It gets order 5 for
                        // ProductEdit and 6 for ProductAdminEdit because of the admin-only entry
                        // above.
                        property = new CPropertyDetail("Countries", enCDataFormat.Empty, readOnly: true)
                        {
                            DisplayName = "Countries",
                            RenderDisplayOrder = num947DisplayOrder++,
                            IsRenderVisible = true
                        };
                        properties.Add(property);
                    }

                    break;

                // Category names allow 120 characters; DisplayOrder is a required entity field,
                // separate from the render order counter used in this method.
                case "ProductCategoryEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEProductCategory947));

                    property = findProperty(properties, CUtils.GetPropertyName<CEProductCategory947>(o => o.Name));
                    property.DisplayName = "Name";
                    property.SetValidationMaxLength(120);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CEProductCategory947>(o => o.DisplayOrder));
                    property.DisplayName = "Display Order";
                    property.Validation.IsRequired = true;

                    break;

                // Both customer keys share one field setup, so a label or limit changed here
                // affects both screens.
                case "CustomerEdit":
                case "SubmoduleSubmissionCustomerEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CECustomer947));

                    property = findProperty(properties, CUtils.GetPropertyName<CECustomer947>(o => o.Name));
                    property.DisplayName = "Name";
                    property.SetValidationMaxLength(30);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CECustomer947>(o => o.CustomerNumber));
                    property.DisplayName = "Customer Number";
                    property.SetValidationMaxLength(30);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CECustomer947>(o => o.Address));
                    property.DisplayName = "Address";
                    property.SetValidationMaxLength(100);
                    property.Validation.IsRequired = true;

                    property = findProperty(properties, CUtils.GetPropertyName<CECustomer947>(o => o.State));
                    property.DisplayName = "State / Province";
                    property.SetValidationMaxLength(50);
                    property.Validation.IsRequired = true;

                    // IsTypeDirect is required and labelled as a question, so the form asks for it
                    // on every customer.
                    property = findProperty(properties, CUtils.GetPropertyName<CECustomer947>(o => o.IsTypeDirect));
                    property.DisplayName = "Type Hospital (Direct)?";
                    property.Validation.IsRequired = true;

                    // Country is a required lookup that excludes the numeric default, set the same
                    // way as the other required lookups in this method.
                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CECustomer947>(o => o.CountryID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Country";
                    property.Validation.IsRequired = true;
                    property.Validation.ExcludeLookupNumericDefault = true;

                    break;

                // Currency screens, like department screens, use the generated details with no
                // changes.
                case "CurrencyEdit":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CECurrency947));

                    break;

                // The upload-tool key edits market access tool entries: a required 100-character
                // name and a required Type lookup.
                case "SubmoduleSmepUploadMarketAccessTool":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEMarketAccessTool947));

                    property = findProperty(properties, CUtils.GetPropertyName<CEMarketAccessTool947>(o => o.Name));
                    property.DisplayName = "Name";
                    property.SetValidationMaxLength(100);
                    property.Validation.IsRequired = true;

                    property = setPropertyDataType(ref properties, CUtils.GetPropertyName<CEMarketAccessTool947>(o => o.TypeID), enCDataFormat.SelectEfficient);
                    property.DisplayName = "Type";
                    property.Validation.IsRequired = true;
                    property.Validation.ExcludeLookupNumericDefault = true;

                    break;

                // The submission key shows twelve listed columns, one derived duration column and
                // a products editor, numbered in array order.
                case ENTITY_METADATA_PARAM_SUBMISSION:
                    properties = CUtils.GetPropertyDetailListForType(typeof(CESubmission947));

                    // Array position sets display order. Trace when every property exists: type 1,
                    // tender owner 2, country 3, currency 4, product type 5, status 6, submission
                    // date 7, new customer 8, contract start 9, contract end 10, duration 11,
                    // expected decision 12, recurring 13.
                    var submissionDropdownEnums = new[]
                    {
                        enColSubmission947.SubmissionTypeID,
                        enColSubmission947.TenderOwnerUserID,
                        enColSubmission947.CountryID,
                        enColSubmission947.CurrencyID,
                        enColSubmission947.ProductTypeID,
                        enColSubmission947.StatusID,
                        enColSubmission947.SubmissionDateOriginator,
                        enColSubmission947.NewCustomer,
                        enColSubmission947.ContractPeriodStartDate,
                        enColSubmission947.ContractPeriodEndDate,
                        enColSubmission947.ExpectedDecisionDateOriginator,
                        enColSubmission947.RecurringTender,
                    };

                    // Restarts numbering at 1 for this branch, independent of any earlier counter
                    // use.
                    num947DisplayOrder = 1;

                    foreach (var submissionDropdownEnum in submissionDropdownEnums)
                    {
                        // Unlike the product loop, this lookup is checked for null below.
                        property = findProperty(properties, submissionDropdownEnum.ToString());

                        // A member with no matching property is skipped without using up a
                        // display-order number, so the fields after it move up by one.
                        if (property != null)
                        {
                            property.RenderDisplayOrder = num947DisplayOrder++;
                            property.IsRenderVisible = true;

                            // This switch sets labels for lookup and flag members. Members not
                            // named here, such as the date fields, get their labels from the
                            // second switch or keep the generated ones.
                            switch (submissionDropdownEnum)
                            {
                                case enColSubmission947.TenderOwnerUserID:
                                    property.DisplayName = "Tender owner";
                                    break;

                                case enColSubmission947.SubmissionTypeID:
                                    property.DisplayName = "Submission type";
                                    break;

                                case enColSubmission947.CountryID:
                                    property.DisplayName = "Country";
                                    break;

                                case enColSubmission947.ProductTypeID:
                                    property.DisplayName = "Product Type";
                                    break;

                                case enColSubmission947.StatusID:
                                    property.DisplayName = "Status";
                                    break;

                                case enColSubmission947.ExpectedDecisionDateOriginator:
                                    property.DisplayName = "Expected decision date";
                                    break;

                                case enColSubmission947.NewCustomer:
                                    property.DisplayName = "New account?";
                                    break;

                                case enColSubmission947.RecurringTender:
                                    property.DisplayName = "Recurring tender?";
                                    break;

                                case enColSubmission947.CurrencyID:
                                    property.DisplayName = "Currency";
                                    break;
                            }

                            // A second switch handles the date fields. The contract end date also
                            // appends the derived duration entry, so that entry always directly
                            // follows it in the numbering.
                            switch(submissionDropdownEnum)
                            {
                                case enColSubmission947.ContractPeriodEndDate:
                                    property.DisplayName = "Contract Period (End Date)";
                                    // Adds a writable Count-format entry for ContractDurationDays.
                                    // It is built after the end date took its number, so with all
                                    // fields present the end date gets 10 and the duration 11.
                                    properties.Add(new CPropertyDetail(
                                        CLibraryUtils.GetPropertyPath<CESubmission947>(o => o.ContractDurationDays), enCDataFormat.Count, readOnly: false)
                                    {
                                        DisplayName = "Contract duration",
                                        IsRenderVisible = true,
                                        RenderDisplayOrder = num947DisplayOrder++,
                                    });
                                    break;

                                case enColSubmission947.ContractPeriodStartDate:
                                    property.DisplayName = "Contract Period (Start Date)";
                                    break;

                                case enColSubmission947.SubmissionDateOriginator:
                                    property.DisplayName = "What is the submission date?";
                                    break;
                            }
                        }
                    }

                    // The products field comes after the loop and its added duration entry, so it
                    // takes the next number (14 when all loop fields exist). It is used without a
                    // null check.
                    property = findProperty(properties, CUtils.GetPropertyName<CESubmission947>(o => o.SubmissionProducts));
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.IsRenderVisible = true;
                    // Renders the products field through a named user control passed in the
                    // options object rather than a standard editor type.
                    property.RenderDetail.EditorRenderField = CEditorRenderField.InstanceFromField(
                        "Products", 
                        property.Name, 
                        enCEEditorDataType.Editor, 
                        mOptions: new { UserControl = "CSubmissionProductSummaryUserControl947" }
                    );

                    break;

                // Both stakeholder keys share the country, engagement type and category badge
                // fields. Only the map key adds documents, and only the engagement plan key adds
                // the engagement and demographic fields.
                case "StakeholderMap":
                case ENTITY_METADATA_PARAM_STAKEHOLDER_ENGAGEMENT_PLAN:
                    properties = CUtils.GetPropertyDetailListForType(typeof(CEStakeholder947));

                    // The list holds both enum members and plain property-path strings, so the
                    // loop below has to check each element's runtime type.
                    var fieldDropdownEnums = new List<object>();

                    // The badge and file collections are named by property path, not by enum
                    // member. These strings are also used below to recognize those entries in the
                    // default case.
                    var fieldBadgeMap = CLibraryUtils.GetPropertyPath<CEStakeholder947>(o => o.StakeholderCategoryBadges);
                    var fieldFileMap = CLibraryUtils.GetPropertyPath<CEStakeholder947>(o => o.StakeholderFiles);

                    // For the map key: country 1, engagement type 2, category 3, documents 4. For
                    // the engagement plan key, category is followed by engaging 4 through value
                    // message needs 9.
                    fieldDropdownEnums.AddRange(new object[] { enColStakeholder947.CountryID, enColStakeholder947.EngagementTypeID, fieldBadgeMap });

                    if (strParams == "StakeholderMap")
                    {
                        fieldDropdownEnums.Add(fieldFileMap);
                    }

                    if (strParams == ENTITY_METADATA_PARAM_STAKEHOLDER_ENGAGEMENT_PLAN)
                    {
                        fieldDropdownEnums.AddRange(new object[]
                        {
                            enColStakeholder947.EngagingID,
                            enColStakeholder947.ShouldEngageID,
                            enColStakeholder947.DemographicsRoleDescription,
                            enColStakeholder947.DemographicsBrandImportance,
                            enColStakeholder947.DemographicsValueMessage,
                            enColStakeholder947.DemographicsValueMessageNeeds
                        });
                    }

                    // Restarts numbering at 1 for this branch.
                    num947DisplayOrder = 1;

                    foreach (var fieldDropdownEnum in fieldDropdownEnums)
                    {
                        // searchProperty holds the name to look up and enumName holds the member
                        // for the switch; a string entry leaves enumName null.
                        string searchProperty = null;
                        var enumName = default(Nullable<enColStakeholder947>);

                        // A path string is used directly as the lookup name and leaves enumName
                        // unset, which sends it to the default case below.
                        if (fieldDropdownEnum is string)
                        {
                            searchProperty = (string)fieldDropdownEnum;
                        }
                        else if (fieldDropdownEnum is enColStakeholder947)
                        {
                            // An enum element sets both the switch value and its member name as
                            // the lookup name.
                            enumName = (enColStakeholder947)fieldDropdownEnum;
                            searchProperty = enumName.ToString();
                        }

                        // If an element were neither a string nor this enum type, searchProperty
                        // would stay null; the list built above holds only those two kinds.
                        property = findProperty(properties, searchProperty);

                        // Missing properties are skipped without taking a display-order number,
                        // the same rule as the submission loop.
                        if (property != null)
                        {
                            property.RenderDisplayOrder = num947DisplayOrder++;
                            property.IsRenderVisible = true;

                            // Set only by the four demographics cases; the length override after
                            // the switch depends on it.
                            var isLongText = false;

                            // Switching on a nullable enum: a case matches only when enumName
                            // holds that member, so a null value from a string entry goes to
                            // default.
                            switch (enumName)
                            {
                                case enColStakeholder947.CountryID:
                                    property.DisplayName = "Country";
                                    // Country is required and set to the Empty format, while
                                    // engagement type becomes a SelectEfficient lookup.
                                    property.DataType = enCDataFormat.Empty;
                                    property.Validation.IsRequired = true;
                                    break;

                                case enColStakeholder947.EngagementTypeID:
                                    property.DisplayName = "Payer / Channel Type";
                                    property.DataType = enCDataFormat.SelectEfficient;
                                    property.Validation.IsRequired = true;
                                    break;

                                case enColStakeholder947.EngagingID:
                                    property.DisplayName = "Are we engaging?";
                                    break;

                                case enColStakeholder947.ShouldEngageID:
                                    property.DisplayName = "If not, are we ready?";
                                    break;

                                case enColStakeholder947.DemographicsRoleDescription:
                                    property.DisplayName = "Role / Responsibilities / Power";
                                    isLongText = true;
                                    break;

                                case enColStakeholder947.DemographicsBrandImportance:
                                    property.DisplayName = "What does the stakeholder care about?";
                                    isLongText = true;
                                    break;

                                case enColStakeholder947.DemographicsValueMessage:
                                    // This label includes the handler's company name at run time,
                                    // so it changes with that value.
                                    property.DisplayName = string.Format("{0} value proposition / message", ProjectHandler.CompanyName);
                                    isLongText = true;
                                    break;

                                case enColStakeholder947.DemographicsValueMessageNeeds:
                                    property.DisplayName = "Tools / evidence / materials needed to support value prop & resources";
                                    isLongText = true;
                                    break;

                                // String entries land here and are told apart by comparing with
                                // the saved paths. Both are set to the Empty format; a path
                                // matching neither keeps its generated label.
                                default:
                                    if (searchProperty == fieldBadgeMap)
                                    {
                                        property.DisplayName = "Category";
                                        property.DataType = enCDataFormat.Empty;
                                    }
                                    else if (searchProperty == fieldFileMap)
                                    {
                                        property.DisplayName = "Documents";
                                        property.DataType = enCDataFormat.Empty;
                                    }

                                    break;
                            }

                            // Runs after the switch, so for the four long-text fields it sets
                            // Text50 and a 1000-character limit regardless of what the switch did.
                            if (isLongText)
                            {
                                property.DataType = enCDataFormat.Text50;
                                property.SetValidationMaxLength(1000);
                            }
                        }
                    }

                    break;

                // Both study keys build the same field list. The export key adds only a
                // field-disabling option to the two name fields.
                case "EditorStudy":
                case "EditorStudyExportMode":
                    // Read in two places below to attach the disabling options to the full and
                    // abbreviated name fields.
                    var isExportMode = (strParams == "EditorStudyExportMode");

                    properties = CUtils.GetPropertyDetailListForType(typeof(CEStudy947));

                    // Fields under Detail are nested paths, so they are added with
                    // addPropertyFromPath instead of being looked up among the top-level generated
                    // details.
                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.FullName);
                    property.DisplayName = "Full Study Name";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    if (isExportMode)
                    {
                        // The nested Options object carries a setting that disables the fields; it
                        // replaces any editor field on this entry.
                        property.RenderDetail.EditorRenderField = new CEditorRenderField()
                        {
                            Options = new { Options = new { Settings = new { IsDisableFields = true } } }
                        };
                    }

                    // This overload takes the lambda directly instead of a name string; the
                    // abbreviated name is the first required field in this branch.
                    property = findProperty<CEStudy947>(properties, o => o.Name);
                    property.DisplayName = "Abbreviated Study Name";
                    property.IsRenderVisible = true;
                    property.Validation.IsRequired = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    if (isExportMode)
                    {
                        property.RenderDetail.EditorRenderField = new CEditorRenderField()
                        {
                            Options = new { Options = new { Settings = new { IsDisableFields = true } } }
                        };
                    }

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.AuthorInvestigatorFirstName);
                    property.DisplayName = "Author / Investigator First Name";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    // Of the two author name fields, only the last name is marked required.
                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.AuthorInvestigatorLastName);
                    property.DisplayName = "Author / Investigator Last Name";
                    property.IsRenderVisible = true;
                    property.Validation.IsRequired = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    // KOL is a multi-select, searchable list box that stores key opinion leaders
                    // through the link-table type named in DestinationTableName.
                    property = findProperty<CEStudy947>(properties, o => o.StudyKeyOpinionLeaders);
                    property.DisplayName = "KOL";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    // The add-new and empty messages include DisplayName, so they follow the KOL
                    // label set just above; changing that label changes these texts.
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            UserControl = "CListBoxUserControlBase",
                            Options = new
                            {
                                StateLayout = "StateLayoutMinimal",
                                IsMultipleSelect = true,
                                ViewName = "kol",
                                Controllers = new[] { "KeyOpinionLeaderController" },
                                IsSearchable = true,
                                TextPropertyPath = CUtils.GetPropertyName<CEKeyOpinionLeader>(o => o.Name),
                                ValuePropertyPath = CUtils.GetPropertyName<CEKeyOpinionLeader>(o => o.KeyOpinionLeaderID),
                                DestinationTableName = typeof(CEKeyOpinionLeaderStudy).Name,
                                DestinationPropertyPath = CUtils.GetPropertyName<CEKeyOpinionLeaderStudy>(o => o.KeyOpinionLeaderID),
                                DestinationPropertyPathName = CUtils.GetPropertyName<CEKeyOpinionLeaderStudy>(o => o.KeyOpinionLeaderIDName),
                                Links = new object[]
                                {
                                    new
                                    {
                                        // Each link entry gives a link type and the property path
                                        // its text comes from, here the leader's display name on
                                        // the link row.
                                        LinkType = "kol_profile",
                                        PropertyPath = CUtils.GetPropertyName<CEKeyOpinionLeaderStudy>(o => o.KeyOpinionLeaderIDName)
                                    }
                                },
                                QuickSearch = new
                                {
                                    EditorName = "EditorKeyOpinionLeaderSearch",
                                    ViewName = "kol",
                                    IsAllowAdd = true,
                                    AddNewMessage = string.Format("There are no records found matching the search criteria. Would you like to add a new {0}?", property.DisplayName),
                                    Title = property.DisplayName,
                                    AddNewTitle = property.DisplayName,
                                    ValuePropertyPath = CUtils.GetPropertyName<CEKeyOpinionLeader>(o => o.KeyOpinionLeaderID),
                                    ActionName = "KeyOpinionLeaderGetByForeignKey",
                                    EnumTypeName = typeof(enColKeyOpinionLeader).Name
                                },
                                EmptyMessage = string.Format("There are no {0} available.", property.DisplayName)
                            }
                        }
                    };

                    // The countries field uses the country input control with multiple selection
                    // and is marked required at the editor level.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyCountries));
                    property.DisplayName = "Country(s) where study occurred";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        IsRequired = true,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            UserControl = "CInputCountryUserControl947",
                            IsMultipleSelect = true
                        }
                    };

                    // Free-text detail fields in this branch use the Text50 format, the same
                    // format this method gives to long stakeholder answers.
                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Facility);
                    property.DisplayName = "Study Facility(s)";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    // Study types load their options from the EvidenceStudyTypes data source and
                    // save selections to the study-type link rows.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyEvidenceStudyTypes));
                    property.DisplayName = "Study Type";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            UserControl = "CListBoxUserControlBase",
                            Options = new
                            {
                                DataSource = EvidenceStudyTypes,
                                TextPropertyPath = CUtils.GetPropertyName<CEEvidenceStudyType947>(o => o.Name),
                                ValuePropertyPath = CUtils.GetPropertyName<CEEvidenceStudyType947>(o => o.EvidenceStudyTypeID),
                                DestinationTableName = typeof(CEStudyEvidenceStudyType947).Name,
                                DestinationPropertyPath = CUtils.GetPropertyName<CEStudyEvidenceStudyType947>(o => o.EvidenceStudyTypeID),
                                DestinationPropertyPathName = CUtils.GetPropertyName<CEStudyEvidenceStudyType947>(o => o.EvidenceStudyTypeIDName)
                            }
                        }
                    };

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Design);
                    property.DisplayName = "Study Design";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Population);
                    property.DisplayName = "Study Population";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.StudySize);
                    property.DisplayName = "Study Size";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.AlignmentBusinessStrategy);
                    property.DisplayName = "Alignment with Business Strategy";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Cost);
                    property.DisplayName = "Cost($)";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyPlatforms));
                    // Demo mode changes this label and the matching owner label further down.
                    property.DisplayName = IsDemoMode ? "Product(s)" : "Platform(s)";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    // EnableWhenNoneSelected points at the IsPlatformUnspecified flag under
                    // Detail, tying the platform list to that flag when nothing is selected.
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        IsRequired = true,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            UserControl = "CListBoxUserControlBase",
                            Options = new
                            {
                                ValuePropertyPath = CUtils.GetPropertyName<CEStudyPlatform>(o => o.PlatformID),
                                TextPropertyPath = CUtils.GetPropertyName<CEStudyPlatform>(o => o.PlatformLabelName),
                                EnableWhenNoneSelected = new
                                {
                                    IsEnabled = true,
                                    PropertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.Detail.IsPlatformUnspecified)
                                }
                            }
                        }
                    };

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.ProductService);
                    property.DisplayName = "Product(s) / Service(s)";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.ValueMessagesSupported);
                    property.DisplayName = "Value Messages Supported";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Purpose);
                    property.DisplayName = "Study Purpose";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.PrimaryEndpoints);
                    property.DisplayName = "Primary Endpoints";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.SecondaryEndpoints);
                    property.DisplayName = "Secondary Endpoints";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.ExploratoryEndpoints);
                    property.DisplayName = "Exploratory Endpoints";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.HypothesisOutcomesExpected);
                    property.DisplayName = "Study Hypothesis / Outcomes Expected";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Results);
                    property.DisplayName = "Results";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.Conclusion);
                    property.DisplayName = "Conclusion";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyUsers));
                    // Outside demo mode the owner label is prefixed with the company name.
                    property.DisplayName = IsDemoMode ? "Owner" : string.Format("{0} Owner", ProjectHandler.CompanyName);
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    // This must be set before the editor field below is built, because that field
                    // copies IsRequired from Validation.
                    property.Validation.IsRequired = true;

                    // Maps link-row paths on the study user to the quick-search result paths used
                    // to fill them when a user is picked.
                    var dictionaryUserQuickSearchMap = new Dictionary<string, object>();

                    dictionaryUserQuickSearchMap.Add(CLibraryUtils.GetPropertyPath<CEStudyUser947>(o => (o.UserUsername)), CLibraryUtils.GetPropertyPath<CUserSummarySearch947>(o => (o.Username)));
                    // The display name maps to an array of first and last name paths, so one link
                    // field draws on two search fields. Dictionary.Add throws on a repeated key,
                    // so each source path may appear once.
                    dictionaryUserQuickSearchMap.Add(CLibraryUtils.GetPropertyPath<CEStudyUser947>(o => (o.UserDisplayName)), new[] { CLibraryUtils.GetPropertyPath<CUserSummarySearch947>(o => o.FirstName), CLibraryUtils.GetPropertyPath<CUserSummarySearch947>(o => o.LastName) });
                    dictionaryUserQuickSearchMap.Add(CLibraryUtils.GetPropertyPath<CEStudyUser947>(o => (o.PhoneNo)), CLibraryUtils.GetPropertyPath<CUserSummarySearch947>(o => (o.PhoneNo)));
                    dictionaryUserQuickSearchMap.Add(CLibraryUtils.GetPropertyPath<CEStudyUser947>(o => (o.Title)), CLibraryUtils.GetPropertyPath<CUserSummarySearch947>(o => (o.Title)));

                    // Owners are a multi-select list that is not searchable; new owners are added
                    // through the quick-search editor that uses the map above.
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        IsRequired = property.Validation.IsRequired,
                        Options = new
                        {
                            UserControl = "CListBoxUserControlBase",
                            Options = new
                            {
                                IsMultipleSelect = true,
                                IsSearchable = false,
                                TextPropertyPath = CUtils.GetPropertyName<CEUser>(o => o.Username),
                                ValuePropertyPath = CUtils.GetPropertyName<CEUser>(o => o.UserID),
                                DestinationTableName = typeof(CEStudyUser947).Name,
                                DestinationPropertyPath = CUtils.GetPropertyName<CEStudyUser947>(o => o.UserID),
                                DestinationPropertyPathName = CUtils.GetPropertyName<CEStudyUser947>(o => o.UserDisplayName),
                                Details = new object[]
                                {
                                    new
                                    {
                                        // Each detail entry names an icon or label and the
                                        // property path shown beside it; the email entry also sets
                                        // a link type.
                                        Icon = "account_circle",
                                        PropertyPath = CUtils.GetPropertyName<CEStudyUser947>(o => o.UserDisplayName)
                                    },
                                    new
                                    {
                                        Icon = "email",
                                        PropertyPath = CUtils.GetPropertyName<CEStudyUser947>(o => o.UserUsername),
                                        LinkType = "email"
                                    },
                                    new
                                    {
                                        IsLabel = true,
                                        Label = "Title:",
                                        PropertyPath = CUtils.GetPropertyName<CEStudyUser947>(o => o.Title)
                                    },
                                    new
                                    {
                                        IsLabel = true,
                                        Label = "Phone Number:",
                                        PropertyPath = CUtils.GetPropertyName<CEStudyUser947>(o => o.PhoneNo)
                                    }
                                },
                                // Quick Search
                                QuickSearch = new
                                {
                                    EditorName = "EditorCompanyUserSearch",
                                    Title = property.DisplayName,
                                    ValuePropertyPath = CUtils.GetPropertyName<CUserSummarySearch947>(o => o.UserID),
                                    ActionName = "UserCompanySearch",
                                    EnumTypeName = typeof(enColCUserSummarySearch947).Name,
                                    PropertyMap = dictionaryUserQuickSearchMap
                                },
                                EmptyMessage = string.Format("{0} is not available.", property.DisplayName)
                            }
                        }
                    };

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.OtherRegionalGlobalOwner);
                    property.DisplayName = "Other Regional / Global Owner";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    // Milestone progress is a required lookup that excludes the numeric default.
                    // Its options come from EvidenceMilestoneProgressList with name as text and ID
                    // as value.
                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.EvidenceMilestoneProgressID);
                    property.DisplayName = "Milestone Progress";
                    property.DataType = enCDataFormat.SelectEfficient;
                    property.IsRenderVisible = true;
                    property.Validation.IsRequired = true;
                    property.Validation.ExcludeLookupNumericDefault = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new
                    {
                        SourceTable = EvidenceMilestoneProgressList,
                        PropertyPathText = CUtils.GetPropertyName<CEEvidenceMilestoneProgress947>(o => o.Name),
                        PropertyPathValue = CUtils.GetPropertyName<CEEvidenceMilestoneProgress947>(o => o.EvidenceMilestoneProgressID)
                    };

                    // The full-date flag path and the month-selection attribute are passed to the
                    // editor, so the flag property records whether a full date was entered.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StartDate));
                    property.DisplayName = "Start Date";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new
                    {
                        FullDatePropertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.IsFullStartDate),
                        Attributes = CEditorRenderField.GetAttributes(
                            "data-datepicker-has-month-selection", "1"
                        )
                    };

                    // The end date is labelled as the anticipated publication date and, unlike the
                    // start date, is required.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.EndDate));
                    property.DisplayName = "Anticipated Publication Date";
                    property.IsRenderVisible = true;
                    property.Validation.IsRequired = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new
                    {
                        FullDatePropertyPath = CLibraryUtils.GetPropertyPath<CEStudy947>(o => o.IsFullEndDate),
                        Attributes = CEditorRenderField.GetAttributes(
                            "data-datepicker-has-month-selection", "1"
                        )
                    };

                    // Publication types use the PublicationTypes data source and save to the study
                    // publication-type link rows.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyPublicationTypes));
                    property.DisplayName = "Publication Type";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            UserControl = "CListBoxUserControlBase",
                            Options = new
                            {
                                DataSource = PublicationTypes,
                                TextPropertyPath = CUtils.GetPropertyName<CEPublicationType947>(o => (o.Name)),
                                ValuePropertyPath = CUtils.GetPropertyName<CEPublicationType947>(o => (o.PublicationTypeID)),
                                DestinationTableName = typeof(CEStudyPublicationType947).Name,
                                DestinationPropertyPath = CUtils.GetPropertyName<CEStudyPublicationType947>(o => (o.PublicationTypeID)),
                                DestinationPropertyPathName = CUtils.GetPropertyName<CEStudyPublicationType947>(o => (o.PublicationTypeIDName))
                            }
                        }
                    };


                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.JournalConference);
                    property.DisplayName = "Journal / Conference";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    property = addPropertyFromPath<CEStudy947>(ref properties, o => o.Detail.UpdateProgressNotes);
                    property.DisplayName = "Study Update / Progress Notes";
                    property.DataType = enCDataFormat.Text50;
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;

                    // The plugin editor controller provides the repository document types, which
                    // both document fields below filter.
                    var controllerPluginEditorController = GetController<CPluginEditorController>("PluginEditor", false);
                    // The as cast gives null when the result is not this type.
                    var documentTypes = controllerPluginEditorController.RepositoryDocumentTypes() as CERepositoryDocumentTypes;
                    // A missing result becomes an empty collection, so the filters below return no
                    // types instead of failing on null.
                    if (documentTypes == null) documentTypes = new CERepositoryDocumentTypes();

                    // The key includes strParams, so the two study keys keep separate cache
                    // entries for the same component name.
                    var cachePublicationComponentKey = string.Format("_{0}_ComponentEvidenceCompendium", strParams);
                    // A cached value skips the component lookup below.
                    var cachePublicationComponentValue = CCacheManager.GetCacheItem(cachePublicationComponentKey) as string;

                    // On a cache miss the component is loaded by its enum key; if it is not found,
                    // nothing is cached and the lookup runs again on the next call.
                    if (cachePublicationComponentValue == null)
                    {
                        var publicationComponent = CSCComponent.Instance().GetByPrimaryKey((int)enColComponent.EvidenceCompendium);

                        if (publicationComponent != null)
                        {
                            // The component's DisplayName is used when it is not empty; otherwise
                            // its Name is used.
                            if (CLibraryUtils.ForceString(publicationComponent.DisplayName) != "")
                            {
                                cachePublicationComponentValue = publicationComponent.DisplayName;
                            }
                            else
                            {
                                cachePublicationComponentValue = publicationComponent.Name;
                            }

                            // The chosen text is normalized before being cached, so the value
                            // stored matches the value put into the description.
                            cachePublicationComponentValue = CLibraryUtils.ForceString(cachePublicationComponentValue);

                            // Stored with the absolute-expiry cache call.
                            CCacheManager.SetAbsoluteCacheItem(cachePublicationComponentKey, cachePublicationComponentValue);
                        }
                    }

                    // The publication document takes a single resource; its description names the
                    // component found above.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudyResource));
                    property.DisplayName = "Publication Document";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    // The Where filter is deferred, so the document types are filtered when the
                    // options are enumerated, not when this object is built.
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            ViewName = "ModeExpanded",
                            Description = string.Format("This document will be made available in the {0}.", cachePublicationComponentValue),
                            UserControl = "CRepositoryResourceInputUserControlBase",
                            Options = new
                            {
                                IsMultipleSelect = true,
                                IsSingleResource = true,
                                DestinationTableName = typeof(CERepositoryResourceStudy).Name,
                                DestinationPropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceStudy>(o => o.ResourceID),
                                DestinationPropertyPathName = CLibraryUtils.GetPropertyPath<CERepositoryResourceStudy>(o => o.ResourceIDName),
                                DestinationPropertyPathRefer = CLibraryUtils.GetPropertyPath<CERepositoryResourceStudy>(o => o.RepositoryResourceFileID),
                                DestinationPropertyPathReferName = CLibraryUtils.GetPropertyPath<CERepositoryResourceStudy>(o => o.RepositoryResourceFileDisplayName),
                                DestinationPropertyPathReferExt = CLibraryUtils.GetPropertyPath<CERepositoryResourceStudy>(o => o.RepositoryResourceFileExtension),
                                DocumentTypes = documentTypes.Where(o => o.DocumentTypeID == (int)enColDocumentType.Publications)
                            }
                        }
                    };

                    // Other documents allow multiple resources, keep a display order on each link
                    // row and accept five supporting document types.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.StudySupportDocuments));
                    property.DisplayName = "Other Documents";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Multiple,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            ViewName = "ModeExpanded",
                            UserControl = "CRepositoryResourceInputUserControlBase",
                            Options = new
                            {
                                IsMultipleSelect = true,
                                DestinationTableName = typeof(CEStudySupportDocument947).Name,
                                DestinationPropertyPath = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.ResourceID),
                                DestinationPropertyPathName = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.ResourceIDName),
                                DestinationPropertyDisplayOrder = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.DisplayOrder),
                                DestinationPropertyPathRefer = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.RepositoryResourceFileID),
                                DestinationPropertyPathReferName = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.RepositoryResourceFileDisplayName),
                                DestinationPropertyPathReferExt = CLibraryUtils.GetPropertyPath<CEStudySupportDocument947>(o => o.RepositoryResourceFileExtension),
                                DocumentTypes = documentTypes.Where(o => o.DocumentTypeID == (int)enColDocumentType.SupportingDocuments
                                    || o.DocumentTypeID == (int)enColDocumentType.CaseReportForms
                                    || o.DocumentTypeID == (int)enColDocumentType.InformedConsent
                                    || o.DocumentTypeID == (int)enColDocumentType.InvestigatorsReport
                                    || o.DocumentTypeID == (int)enColDocumentType.PatientRecordModifications)
                            }
                        }
                    };

                    // Added On only gets a label; its visibility and display order are left as
                    // generated.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.DateAdded));
                    property.DisplayName = "Added On";

                    // Last Modified is shown as a read-only datetime label with the Time editor
                    // type and takes the last number in this branch.
                    property = findProperty(properties, CUtils.GetPropertyName<CEStudy947>(o => o.DateModified));
                    property.DisplayName = "Last Modified";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderField = new CEditorRenderField()
                    {
                        EditorDataTypeID = (int)enCDataFormat.Time,
                        Title = property.DisplayName,
                        PropertyPath = property.Name,
                        Options = new
                        {
                            ViewName = "ModeExpanded",
                            EditorDataTypeID = 8,
                            DisplayLabel = true,
                            Attributes = CEditorRenderField.GetAttributes(
                                "data-render-label-type", "datetime"
                            )
                        }
                    };

                    break;

                // The user search lists five columns in order, each with its own sort expression
                // built from the matching search enum member.
                case "EditorCompanyUserSearch":
                    properties = CUtils.GetPropertyDetailListForType(typeof(CUserSummarySearch947));

                    property = findProperty<CUserSummarySearch947>(properties, o => o.Username);
                    property.DisplayName = "Username";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new { SortExpression = CEditorRenderField.SortEnum<enColCUserSummarySearch947>(enColCUserSummarySearch947.Username) };

                    property = findProperty<CUserSummarySearch947>(properties, o => o.FirstName);
                    property.DisplayName = "First Name";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new { SortExpression = CEditorRenderField.SortEnum<enColCUserSummarySearch947>(enColCUserSummarySearch947.FirstName) };

                    property = findProperty<CUserSummarySearch947>(properties, o => o.LastName);
                    property.DisplayName = "Last Name";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new { SortExpression = CEditorRenderField.SortEnum<enColCUserSummarySearch947>(enColCUserSummarySearch947.LastName) };

                    property = findProperty<CUserSummarySearch947>(properties, o => o.Title);
                    property.DisplayName = "Title";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new { SortExpression = CEditorRenderField.SortEnum<enColCUserSummarySearch947>(enColCUserSummarySearch947.Title) };

                    property = findProperty<CUserSummarySearch947>(properties, o => o.PhoneNo);
                    property.DisplayName = "Phone Number";
                    property.IsRenderVisible = true;
                    property.RenderDisplayOrder = num947DisplayOrder++;
                    property.RenderDetail.EditorRenderFieldOptions = new { SortExpression = CEditorRenderField.SortEnum<enColCUserSummarySearch947>(enColCUserSummarySearch947.PhoneNo) };

                    // Removes every detail not marked visible, so only visible entries remain in
                    // the returned list.
                    properties.RemoveAll(o => { return !o.IsRenderVisible; });

                    break;

                // Any key not named above is handled by the base class after the switch.
                default:
                    isSet = false;
                    break;
            }

            if (!isSet)
            {
                // The base handler builds the whole list for unmatched keys.
                properties = base.GetEntityMetadata(moduleID, strParams);

                // Only for this dynamic module key are the base labels renamed; the three lookups
                // are dereferenced directly, so the base list must include those properties.
                if (IsDynamicModuleParam(strParams, 1202, "AdminEditRole"))
                {
                    findProperty<CEClassificationPlatformRole>(properties, o => o.ClassificationID).DisplayName = "Franchise";
                    // In demo mode the platform label is the same constant used as a product case
                    // key above; otherwise it reads "Platform".
                    findProperty<CEClassificationPlatformRole>(properties, o => o.PlatformID).DisplayName = (IsDemoMode ? ENTITY_METADATA_PARAM_PRODUCT : "Platform");
                    findProperty<CEClassificationPlatformRole>(properties, o => o.Name).DisplayName = "User Role Name";
                }
            }

            // The list returned is either a branch's edited list or the base result.
            return properties;
        }
    }
}
