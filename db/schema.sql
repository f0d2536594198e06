-- Tables of the stored entities (PostgreSQL 15): one per entity, the columns the code uses; quoted names keep the class's case.

-- Tables of entitiesA (Base.Business.Entities, stems A-L); PostgreSQL 15

CREATE TABLE IF NOT EXISTS "Activity" (
    "ActivityID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "UserID" integer,
    "ActivityDate" timestamp,
    "UpdatedTimestamp" timestamp
);

CREATE TABLE IF NOT EXISTS "ActivityEvent" (
    "ActivityEventID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0,
    "ActivityIDName" text,
    "EventID" integer NOT NULL DEFAULT 0,
    "EventIDName" text
);

CREATE TABLE IF NOT EXISTS "ActivityPlatform" (
    "ActivityPlatformID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "Badge" (
    "BadgeID" serial PRIMARY KEY,
    "Name" text,
    "IsClaimGroup" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Claim" (
    "ClaimID" serial PRIMARY KEY,
    "ClaimTypeID" integer NOT NULL DEFAULT 0,
    "BadgeID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "UserFullName" text
);

CREATE TABLE IF NOT EXISTS "ClaimPlatform" (
    "ClaimPlatformID" serial PRIMARY KEY,
    "ClaimID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "ClaimType" (
    "ClaimTypeID" serial PRIMARY KEY,
    "ClaimTypeCode" text,
    "Name" text,
    "IsRestrictedAccess" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Classification" (
    "ClassificationID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "OptionJSON" text
);

CREATE TABLE IF NOT EXISTS "ClassificationLayoutContent" (
    "ClassificationLayoutContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "LayoutTypeID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "LayoutContentLocationPath" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatform" (
    "ID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformLabelName" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformComponent" (
    "ClassificationPlatformComponentID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "ComponentLabelName" text,
    "HasMultipleEditorGroups" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformRole" (
    "RoleID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformRoleComponent" (
    "RoleComponentID" serial PRIMARY KEY,
    "RoleID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "UserRoleID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Component" (
    "ComponentID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "TYPE_ID" integer NOT NULL DEFAULT 0,
    "LinkEditorForeignTypeID" integer,
    "OptionJSON" text
);

CREATE TABLE IF NOT EXISTS "Configuration" (
    "ConfigurationID" serial PRIMARY KEY,
    "Name" text,
    "Version" text
);

CREATE TABLE IF NOT EXISTS "Content" (
    "ContentID" serial PRIMARY KEY,
    "ContentTypeID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ParentContentID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorAnnouncement" (
    "AnnouncementID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "VersionID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "HeadingTitle" text,
    "Name" text,
    "GroupName" text,
    "ForeignItemName" text,
    "ExpirationDate" timestamp,
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "EditorCriteria" (
    "EditorCriteriaID" serial PRIMARY KEY,
    "EditorForeignTypeID" integer,
    "Name" text,
    "IsEditable" boolean NOT NULL DEFAULT false,
    "CanDelete" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaFile" (
    "EditorCriteriaFileID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "FileID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaPlatform" (
    "EditorCriteriaPlatformID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaValueMessage" (
    "EditorCriteriaValueMessageID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorGroup" (
    "EditorGroupID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "EditorForeignTypeID" integer,
    "EditorGroupName" text
);

CREATE TABLE IF NOT EXISTS "EditorGroupContent" (
    "EditorGroupContentID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "ParentContentID" integer NOT NULL DEFAULT 0,
    "ContentStateID" integer NOT NULL DEFAULT 0,
    "ContentTypeID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "Weight" integer NOT NULL DEFAULT 0,
    "Subject" text
);

CREATE TABLE IF NOT EXISTS "EditorGroupCriteria" (
    "EditorGroupCriteriaID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "EditorForeignTypeID" integer,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorGroupForeignPermission" (
    "EditorGroupForeignPermissionID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorRationale" (
    "RationaleID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SituationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "RationaleSeqNo" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorRationalePlatform" (
    "RationalePlatformID" serial PRIMARY KEY,
    "RationaleID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SituationID" integer NOT NULL DEFAULT 0,
    "PlatformOrder" integer NOT NULL DEFAULT 0,
    "RationaleOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResource" (
    "ResourceID" serial PRIMARY KEY,
    "RepositoryResourceID" integer,
    "FileID" integer,
    "ThumbnailFileID" integer,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategory" (
    "CategoryID" serial PRIMARY KEY,
    "CategoryCode" text,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategoryComponent" (
    "CategoryComponentID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategoryFile" (
    "CategoryFileID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "FileID" integer NOT NULL DEFAULT 0,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourcePlatform" (
    "ResourcePlatformID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResourceRole" (
    "ResourceRoleID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioCategory" (
    "CategoryID" serial PRIMARY KEY,
    "ReferenceComponentID" integer,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroup" (
    "GroupID" serial PRIMARY KEY,
    "CategoryID" integer,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroupContent" (
    "GroupContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroupSectionContent" (
    "GroupSectionContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorScenarioSection" (
    "SectionID" serial PRIMARY KEY,
    "Name" text,
    "IsEditable" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorSituation" (
    "SituationID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text,
    "TransactionID" text,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "EditorSituationRationale" (
    "SituationRationaleID" serial PRIMARY KEY,
    "SituationID" integer NOT NULL DEFAULT 0,
    "RationaleID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorTempUserFilterValue" (
    "TempUserFilterValueID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "FilterID" text,
    "EntityTypeID" integer NOT NULL DEFAULT 0,
    "ItemID" integer NOT NULL DEFAULT 0,
    "FilterValueNumeric" integer,
    "FilterValueText" text
);

CREATE TABLE IF NOT EXISTS "Event" (
    "EventID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "UserID" integer,
    "EventDate" timestamp,
    "UpdatedTimestamp" timestamp
);

CREATE TABLE IF NOT EXISTS "EventPlatform" (
    "EventPlatformID" serial PRIMARY KEY,
    "EventID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "ExternalPresentation" (
    "PresentationID" serial PRIMARY KEY,
    "Name" text,
    "IsActive" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ExternalPresentationVersion" (
    "VersionID" serial PRIMARY KEY,
    "PresentationID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "SourceReference" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "AllowExternalUse" boolean NOT NULL DEFAULT false,
    "TransactionDateTime" timestamp
);

CREATE TABLE IF NOT EXISTS "ExternalSection" (
    "SectionID" serial PRIMARY KEY,
    "PresentationVersionID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "OrderNo" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ExternalSectionSubsection" (
    "SectionSubsectionID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "SubsectionID" integer NOT NULL DEFAULT 0,
    "SubsectionTypeID" integer NOT NULL DEFAULT 0,
    "PresentationVersionID" integer NOT NULL DEFAULT 0,
    "OrderNo" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsVisible" boolean NOT NULL DEFAULT false,
    "DefaultHide" boolean NOT NULL DEFAULT false,
    "SubsectionDisplayName" text,
    "SubsectionContent" text
);

CREATE TABLE IF NOT EXISTS "ExternalSubsection" (
    "SubsectionID" serial PRIMARY KEY,
    "ProjectModuleID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayName" text,
    "Content" text,
    "TransactionID" text
);

CREATE TABLE IF NOT EXISTS "ExternalSubsectionType" (
    "SubsectionTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ExternalToken" (
    "TokenID" serial PRIMARY KEY,
    "TokenTypeID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentJSON" text,
    "ContentText" text
);

CREATE TABLE IF NOT EXISTS "ExternalTokenType" (
    "TokenTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "File" (
    "FileID" serial PRIMARY KEY,
    "Name" text,
    "Extension" text,
    "FileMD5" text,
    "IsExternal" boolean NOT NULL DEFAULT false,
    "ExternalLink" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeader" (
    "KeyOpinionLeaderID" serial PRIMARY KEY,
    "Name" text,
    "Title" text,
    "Organization" text,
    "Description" text,
    "IsPublished" boolean NOT NULL DEFAULT false,
    "CompanyUserID" integer,
    "HasDevelopmentPlan" boolean NOT NULL DEFAULT false,
    "UpdatedTimestamp" timestamp
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderActivity" (
    "KeyOpinionLeaderActivityID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderIDName" text,
    "ActivityID" integer NOT NULL DEFAULT 0,
    "ActivityIDName" text,
    "ActivityDate" timestamp,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderComment" (
    "CommentID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "Comment" text,
    "PostedOn" timestamp
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderEvent" (
    "KeyOpinionLeaderEventID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderIDName" text,
    "EventID" integer NOT NULL DEFAULT 0,
    "EventIDName" text,
    "EventDate" timestamp,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderPlatform" (
    "KeyOpinionLeaderPlatformID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderStudy" (
    "KeyOpinionLeaderStudyID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "StudyID" integer NOT NULL DEFAULT 0
);

-- Tables of the entities of entitiesB (Base.Business.Entities, stems M-Z).
CREATE TABLE "ModelContentType" (
    "ModelContentTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "ModelEntityType" (
    "ModelEntityTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "ModelProperty" (
    "ModelPropertyID" serial PRIMARY KEY,
    "ModelID" text,
    "Name" text,
    "ReferenceRangeStart" integer,
    "ReferenceRangeEnd" integer
);
CREATE TABLE "ModelReferenceScenario" (
    "ScenarioID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ShareTypeID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "Tag" text,
    "Name" text,
    "IsCurrent" boolean NOT NULL DEFAULT false,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "VersionNo" integer NOT NULL DEFAULT 0,
    "ScenarioBinaryText" text
);
CREATE TABLE "ModelScenario" (
    "ScenarioID" serial PRIMARY KEY,
    "ApplicationID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "ShareTypeID" smallint NOT NULL DEFAULT 0,
    "Name" text,
    "ScenarioJSON" text,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "TransactionID" integer NOT NULL DEFAULT 0,
    "DateAdded" timestamp,
    "DateModified" timestamp
);
CREATE TABLE "ModelScenarioContent" (
    "ModelScenarioContentID" serial PRIMARY KEY,
    "ModelContentTypeID" integer NOT NULL DEFAULT 0,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "Name" text,
    "Value" text
);
CREATE TABLE "ModelScenarioTemp" (
    "ModelScenarioTempID" serial PRIMARY KEY,
    "ModelID" text,
    "Tag" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "ScenarioID" integer,
    "ScenarioText" text
);
CREATE TABLE "Module" (
    "ModuleID" serial PRIMARY KEY,
    "ModuleTypeID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayName" text,
    "ModuleSettingsClass" text,
    "Arguments" text,
    "ArgumentsJSON" text
);
CREATE TABLE "ModuleType" (
    "ModuleTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "OfflineSyncToken" (
    "TokenID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "NumSelection" integer NOT NULL DEFAULT 0,
    "NumAvailable" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Platform" (
    "PlatformID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "OptionJSON" text,
    "PlatformTypeHierarchy" integer NOT NULL DEFAULT 0
);
CREATE TABLE "PlatformDefaultRequestRole" (
    "PlatformDefaultRequestRoleID" serial PRIMARY KEY,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryCategory" (
    "CategoryID" serial PRIMARY KEY,
    "Name" text,
    "ContextDocumentTypeID" integer
);
CREATE TABLE "RepositoryCategoryField" (
    "CategoryFieldID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "FieldID" integer NOT NULL DEFAULT 0,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "IsVisible" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryDocumentType" (
    "DocumentTypeID" serial PRIMARY KEY,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryField" (
    "FieldID" serial PRIMARY KEY,
    "Name" text,
    "CanSearch" boolean NOT NULL DEFAULT false,
    "ClassPropertyPath" text,
    "ColumnSQL" text,
    "FromSQL" text,
    "EditorDataTypeID" integer NOT NULL DEFAULT 0,
    "FilterEntityTypeID" integer,
    "FilterIsNumericField" boolean,
    "FilterQuerySQL" text,
    "FilterClauseSQL" text,
    "IsScalarColumn" boolean NOT NULL DEFAULT false
);
CREATE TABLE "RepositoryResource" (
    "ResourceID" serial PRIMARY KEY,
    "DocumentTypeID" integer,
    "FileID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "title" text,
    "FileName" text,
    "ExternalMD5" text,
    "IsExternalLink" boolean NOT NULL DEFAULT false
);
CREATE TABLE "RepositoryResourceActivity" (
    "RepositoryResourceActivityID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "ActivityID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "ActivityDate" timestamp
);
CREATE TABLE "RepositoryResourceEvent" (
    "RepositoryResourceEventID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "EventID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "EventDate" timestamp
);
CREATE TABLE "RepositoryResourceKeyOpinionLeader" (
    "RepositoryResourceKeyOpinionLeaderID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "FullName" text
);
CREATE TABLE "RepositoryResourceStudy" (
    "RepositoryResourceStudyID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "StudyID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text
);
CREATE TABLE "RepositoryResourceUserFavorite" (
    "RepositoryResourceUserFavoriteID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Role" (
    "RoleID" serial PRIMARY KEY,
    "Name" text,
    "IsAdministratorBase" boolean NOT NULL DEFAULT false,
    "IsActive" boolean NOT NULL DEFAULT true,
    "SortIndex" integer NOT NULL DEFAULT 0
);
CREATE TABLE "ShareType" (
    "ShareTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "Statement" (
    "StatementID" serial PRIMARY KEY,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "StatementContent" (
    "StatementContentID" serial PRIMARY KEY,
    "StatementID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Study" (
    "StudyID" serial PRIMARY KEY,
    "Name" text,
    "Status" integer NOT NULL DEFAULT 0,
    "IsCompleted" boolean NOT NULL DEFAULT false,
    "DueDate" timestamp,
    "IntroSplashMediaFile" text,
    "EditorGroupID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "StudyField" (
    "StudyFieldID" serial PRIMARY KEY,
    "EditorDataTypeID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "StudyPlatform" (
    "StudyPlatformID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "StudyUser" (
    "StudyUserID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "User" (
    "UserID" serial PRIMARY KEY,
    "Username" text,
    "Email" text,
    "FirstName" text,
    "LastName" text,
    "PasswordEncrypted" text,
    "ResetCode" text,
    "IsDeleted" boolean NOT NULL DEFAULT false,
    "IsLocked" boolean NOT NULL DEFAULT false,
    "IsPreApproved" boolean NOT NULL DEFAULT false,
    "IsEmailRequest" boolean NOT NULL DEFAULT false,
    "LastLogin" timestamp,
    "LoginNum" integer NOT NULL DEFAULT 0,
    "UserRolesStr" text
);
CREATE TABLE "UserAccountHistory" (
    "UserAccountHistoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "NumFailedLogin" integer NOT NULL DEFAULT 0,
    "IsAccountLocked" boolean NOT NULL DEFAULT false,
    "LockedOn" timestamp,
    "LastPasswordReset" timestamp
);
CREATE TABLE "UserActiveDirectory" (
    "UserActiveDirectoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "Domain" text,
    "Username" text,
    "IsEmailRequest" boolean NOT NULL DEFAULT false
);
CREATE TABLE "UserClassificationComponentSetting" (
    "UserClassificationComponentSettingID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "JSON" text
);
CREATE TABLE "UserClassificationPlatformRole" (
    "UserClassificationPlatformRoleID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserContentExport" (
    "UserContentExportID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsValid" boolean NOT NULL DEFAULT true,
    "TransactionID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserEditorAnnouncement" (
    "UserEditorAnnouncementID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "AnnouncementID" integer NOT NULL DEFAULT 0,
    "IsViewed" boolean NOT NULL DEFAULT false
);
CREATE TABLE "UserPresentationBuilderDetail" (
    "UserPresentationBuilderDetailID" serial PRIMARY KEY,
    "MappingUserID" text,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserRole" (
    "UserRoleID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "ValueMessage" (
    "ValueMessageID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "ValueMessageStatement" (
    "ValueMessageStatementID" serial PRIMARY KEY,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE UNIQUE INDEX ON "UserContentExport" ("ClassificationPlatformID", "UserID", "EditorGroupID", "ContentID", "ValueMessageID", "StatementID");

-- Data layer (id data); PostgreSQL 15. Goes after entitiesA's part (it alters "EditorTempUserFilterValue").
-- CPluginEditorController.RepositoryResourceUserViewList (job 18) builds a filter subquery in SQL Server naming:
-- euf.[User_ID], [Filter_ID], [Entity_Type_ID], [Filter_Value_Numeric], [Filter_Value_Text]; CSCDynamicSQL turns the
-- brackets into quotes, and these generated columns give those names to the entity's columns.
ALTER TABLE "EditorTempUserFilterValue"
    ADD COLUMN IF NOT EXISTS "User_ID" integer GENERATED ALWAYS AS ("UserID") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_ID" text GENERATED ALWAYS AS ("FilterID") STORED,
    ADD COLUMN IF NOT EXISTS "Entity_Type_ID" integer GENERATED ALWAYS AS ("EntityTypeID") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_Value_Numeric" integer GENERATED ALWAYS AS ("FilterValueNumeric") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_Value_Text" text GENERATED ALWAYS AS ("FilterValueText") STORED;
