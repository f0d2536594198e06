/*
 * Enforces component role permissions for controller calls and fills marked method parameters with
 * values from the resolved editor group. Authenticate reads an editor group ID from the request
 * arguments under the name that GetProperty yields. It resolves that ID to a classification,
 * platform and component through the cache or, on a miss, the database, and throws
 * UnauthorizedAccessException when there is no authenticated user or the group does not resolve.
 * It then loads the user's platform access lookup, checks the listed components through
 * HasRoleAccess, and sets parameters tagged with CAttributePopulateParameter. The lookups of
 * editor groups, user access and per-method parameter names are cached through CCacheManager.
 */
namespace Controller
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Base.Business.Entities;
    using Base.Service.Client;
    using Welravia.Base;
    using Welravia.Library;
    using Welravia.Library.Utils;

    /// <summary>
    /// Attribute settings are public properties. When ComponentListID is null, Authenticate skips
    /// the component checks and parameter population and runs only the base authentication.
    /// </summary>
    public class CAttributeEditorComponentUserRole : CAttributeControllerBase
    {
        /// <summary>
        /// Components the user must hold a role for. With IsContextComponentAccess set, the editor
        /// group's own component must be in this array, and only that component is checked.
        /// </summary>
        public Int32[] ComponentListID;
        private CERoles m_roles;

        public CAttributeEditorComponentUserRole()
        {
        }

        /// <summary>
        /// Sets the property type, so GetProperty can derive the argument name when PropertyName is
        /// left empty.
        /// </summary>
        public CAttributeEditorComponentUserRole(enCAttributeEditorComponentUserRoleProperty propType, params Int32[] arrComponentIDs)
        {
            ComponentListID = arrComponentIDs;
            PropertyType = propType;
        }

        /// <summary>
        /// A non-empty argument name given here is used by GetProperty ahead of any PropertyType.
        /// </summary>
        public CAttributeEditorComponentUserRole(String propName, params Int32[] arrComponentIDs)
        {
            PropertyName = propName;
            ComponentListID = arrComponentIDs;
        }

        public Nullable<enCAttributeEditorComponentUserRoleProperty> PropertyType { get; set; }
        public String PropertyName { get; set; }
        /// <summary>
        /// Tri-state admin requirement passed to HasRoleAccess for each listed component.
        /// NO_VALUE_SELECTED accepts any role, YES needs an administrator-base role and NO needs a
        /// non-administrator one.
        /// </summary>
        public enCETriState IsAdministratorBase { get; set; }
        public Boolean IsContextComponentAccess { get; set; }

        /// <summary>
        /// Loaded on first use from the project's role manager and kept in m_roles for the life of
        /// this instance. If the manager has none it falls back to an empty CERoles, and every
        /// admin-state check in HasRoleAccess then fails.
        /// </summary>
        private CERoles Roles
        {
            get
            {
                if ( m_roles == null )
                {
                    // Roles from the manager.
                    m_roles = CAppManager.ProjectHandler.RoleManager.RolesList;

                    // If NULL new object.
                    if ( m_roles == null )
                    {
                        m_roles = new CERoles();
                    }
                }

                return m_roles;
            }
        }

        /// <summary>
        /// Returns the attribute to its unset state: no argument name or type, no components, no
        /// admin requirement and no context-component check.
        /// </summary>
        public override void Init()
        {
            base.Init();

            PropertyType = null;
            PropertyName = "";
            ComponentListID = null;
            IsAdministratorBase = enCETriState.NO_VALUE_SELECTED;
            IsContextComponentAccess = false;
        }

        /// <summary>
        /// Returns PropertyName when it is non-empty, and otherwise maps PropertyType EditorGroupID
        /// to "_EditorGroupID". Any other case yields an empty string, which makes Authenticate
        /// skip the editor group lookup and then reject the call.
        /// </summary>
        public String GetProperty()
        {
            String propName = CLibraryUtils.ForceString( PropertyName );

            if ( propName == "" )
            {
                if ( PropertyType.HasValue )
                {
                    if ( PropertyType.HasValue )
                    {
                        if ( PropertyType.HasValue )
                        {
                            if ( PropertyType.Value == enCAttributeEditorComponentUserRoleProperty.EditorGroupID )
                            {
                                propName = "_EditorGroupID";
                            }
                        }
                    }
                }
            }

            return propName;
        }

        // Authenticate Editor.
        public override void Authenticate(CControllerAttributeParam param)
        {
            // Base authentication runs first, and everything below applies only when a component
            // list is set.
            base.Authenticate( param );

            // Valid Component List.
            if ( ComponentListID != null )
            {
                // A missing controller or an AuthUserID of 0 marks the request as unauthenticated.
                // No lookups are made and the call is rejected further down.
                CControllerBase cb = param.ControllerInstance;
                Boolean isValid = true;
                CEditorGroupCacheDetail obj = null;

                // Valid Controller.
                if ( cb == null
                || cb.AuthUserID == 0 )
                {
                    isValid = false;
                }

                // Lookup the Editor Group via ID
                if ( isValid && param.Arguments != null && GetProperty() != "" )
                {
                    Newtonsoft.Json.Linq.JToken value = null;

                    if ( param.Arguments.TryGetValue( GetProperty(), out value ) )
                    {
                        // The JSON value is converted to Int32. An ID of 0 skips the lookup and
                        // leaves obj null, which fails validation.
                        Int32 editorGroupID = CLibraryUtils.ForceInt( value.ToObject( typeof( Int32 ) ), 0 );

                        // Editor group details are cached under "_" plus the ID, for example "_42"
                        // for group 42.
                        if ( editorGroupID != 0 )
                        {
                            // Lookup via CacheManager
                            obj = CCacheManager.GetCacheItemEntity<CEditorGroupCacheDetail>( String.Concat( "_", editorGroupID ) );

                            // If not Cached / Set then lookup via DB
                            if ( obj == null )
                            {
                                var editorGroup = ( CSCEditorGroup.Instance() as CSCEditorGroup ).GetByPrimaryKey( editorGroupID );

                                // The detail is created before the lookups, so a missing group, or
                                // one without a classification platform, is still cached with zero
                                // IDs. Later requests for that ID then fail validation without
                                // going to the database.
                                obj = new CEditorGroupCacheDetail();

                                // Editor Group Found - Update Cached Object
                                if ( editorGroup != null
                                && editorGroup.EditorGroupID != 0
                                && editorGroup.ClassificationPlatformID != 0 )
                                {
                                    // The classification and platform come from the group's
                                    // classification platform record, and the component comes from
                                    // the group itself. All three stay 0 if that record is
                                    // missing.
                                    var classPlatform = ( CSCClassificationPlatform.Instance() as CSCClassificationPlatform ).GetByPrimaryKey( editorGroup.ClassificationPlatformID );
                                    if ( classPlatform != null
                                    && classPlatform.ID != 0 )
                                    {
                                        obj.ClassificationID = classPlatform.ClassificationID;
                                        obj.PlatformID = classPlatform.PlatformID;
                                        obj.ComponentID = editorGroup.ComponentID;
                                    }
                                }

                                // Store in Cache Manager
                                CCacheManager.SetAbsoluteCacheItemEntity<CEditorGroupCacheDetail>( obj, String.Concat( "_", editorGroupID ) );
                            }
                        }
                    }
                }

                // Valid Editor Group
                if ( isValid )
                {
                    // A detail with a zero classification or platform counts as unresolved,
                    // whether it came from the cache or was just built.
                    if ( obj == null
                    || obj.ClassificationID == 0
                    || obj.PlatformID == 0 )
                    {
                        isValid = false;
                    }
                }

                // Throw Invalid Exception
                if ( !isValid )
                {
                    throw new UnauthorizedAccessException();
                }

                // Past the throw above, obj is non-null and has non-zero classification and
                // platform IDs.
                Int32 validClassificationID = obj.ClassificationID;
                Int32 validPlatformID = obj.PlatformID;

                // Get lookup for the user
                String lookupKey = String.Format( "CLASS_PLATFORM_ROLE_User_{0}_{1}_{2}", cb.AuthUserID, validClassificationID, validPlatformID ) + "_{0}";
                // Access is cached per user, classification and platform. For user 7,
                // classification 3 and platform 12 the key is
                // "CLASS_PLATFORM_ROLE_User_7_3_12_{0}"; the trailing placeholder stays literal
                // because it is appended after formatting.
                var userPlatformAccess = CCacheManager.GetCacheItemEntity<CLookupUserPlatformAccess>( lookupKey );

                // Validate Class and Platform ID found for logged in user.
                if ( userPlatformAccess == null )
                {
                    // On a cache miss, a new lookup is built for the user, classification and
                    // platform and cached under the same key.
                    userPlatformAccess = new CLookupUserPlatformAccess( cb.AuthUserID, validClassificationID, validPlatformID );

                    // Store in Cache Manager
                    CCacheManager.SetAbsoluteCacheItemEntity<CLookupUserPlatformAccess>( userPlatformAccess, lookupKey );
                }

                // Context Component must be one of the listed components.
                if ( IsContextComponentAccess
                && !ComponentListID.Contains( obj.ComponentID ) )
                {
                    // With IsContextComponentAccess, a group whose component is not listed is
                    // rejected before any role check.
                    throw new UnauthorizedAccessException();
                }

                // Check each component ID.
                foreach ( Int32 componentID in ComponentListID )
                {
                    // If enabled and is a Context Component - validate the component param == current requested component.
                    if ( !IsContextComponentAccess
                    || ( IsContextComponentAccess && componentID == obj.ComponentID ) )
                    {
                        // Every listed component must pass, or only the group's component when
                        // IsContextComponentAccess is set; the first failure throws. For example,
                        // the list {2, 5} without context access checks both 2 and 5.
                        var ok = HasRoleAccess( validPlatformID, componentID, userPlatformAccess, IsAdministratorBase );

                        if ( !ok )
                        {
                            throw new UnauthorizedAccessException();
                        }
                    }
                }

                // method arguments.
                if ( param.Method != null )
                {
                    ParameterInfo[] methodParams = param.Method.GetParameters();

                    // Names of parameters that carry CAttributePopulateParameter are cached per
                    // declaring type full name and method name, joined by "|". The first call
                    // scans all parameters and records the marked ones, and later calls skip any
                    // parameter not in that list.
                    String lookupParamForMethodKey = param.Method.DeclaringType.FullName + "|" + param.Method.Name;
                    List<String> lookupParamForMethod = CCacheManager.GetCacheItemEntity<List<String>>( lookupParamForMethodKey );

                    // Lookup Params For Method
                    Boolean isAddMethodParams = ( lookupParamForMethod == null );
                    // isAddMethodParams is true only on a cache miss, and it is checked again at
                    // the end to store the newly built list.
                    if ( isAddMethodParams )
                    {
                        lookupParamForMethod = new List<String>();
                    }

                    foreach ( ParameterInfo methodParam in methodParams )
                    {
                        if ( !isAddMethodParams )
                        {
                            if ( !lookupParamForMethod.Any( o => o.Equals( methodParam.Name ) ) )
                            {
                                continue;
                            }
                        }

                        // Check to see if the method param has the attribute
                        Object[] methodParamAttrs = methodParam.GetCustomAttributes( typeof( CAttributePopulateParameter ), false );

                        if ( methodParamAttrs != null
                        && methodParamAttrs.Any() )
                        {
                            if ( isAddMethodParams )
                            {
                                lookupParamForMethod.Add( methodParam.Name );
                            }

                            foreach ( Object methodParamAttr in methodParamAttrs )
                            {
                                var attr = ( CAttributePopulateParameter )methodParamAttr;
                                Object value = null;

                                // Get Componenet ID to use
                                Int32 useComponentID = attr.ComponentID;
                                // A component ID of 0 on the attribute falls back to the only
                                // listed component. With ComponentListID {5} it becomes 5; with
                                // two or more entries it stays 0.
                                if ( useComponentID == 0
                                && ComponentListID != null
                                && ComponentListID.Length == 1 )
                                {
                                    useComponentID = ComponentListID.First();
                                }

                                // Get correct Value
                                switch ( attr.ParamType )
                                {
                                    // CanAdmin reports whether the user's role for useComponentID
                                    // is an administrator-base role, regardless of
                                    // IsAdministratorBase. The other types copy IDs from the
                                    // resolved editor group, and any other ParamType passes null
                                    // to Apply.
                                    case enCAttributeEditorComponentParamType.CanAdmin:
                                        value = HasRoleAccess( validPlatformID, useComponentID, userPlatformAccess, enCETriState.YES );
                                        break;
                                    case enCAttributeEditorComponentParamType.EditorGroupClassificationID:
                                        value = obj.ClassificationID;
                                        break;
                                    case enCAttributeEditorComponentParamType.EditorGroupComponentID:
                                        value = obj.ComponentID;
                                        break;
                                    case enCAttributeEditorComponentParamType.EditorGroupPlatformID:
                                        value = obj.PlatformID;
                                        break;
                                }

                                // Set Param Value
                                attr.Apply( param, methodParam, value );
                            }
                        }
                    }

                    // Cache lookup param for method
                    if ( isAddMethodParams )
                    {
                        // Stored only after every parameter has been inspected, so the cached list
                        // covers the whole method.
                        CCacheManager.SetAbsoluteCacheItemEntity<List<String>>( lookupParamForMethod, lookupParamForMethodKey );
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the user's entry for the platform and component. No entry or a null UserRoleID
        /// denies access, and NO_VALUE_SELECTED accepts any role. YES or NO requires a role in
        /// Roles with that RoleID whose IsAdministratorBase matches the requested state; for
        /// example, role 9 with IsAdministratorBase false passes for NO and fails for YES.
        /// </summary>
        protected Boolean HasRoleAccess(Int32 platformID, Int32 componentID, CLookupUserPlatformAccess lookupAccess, enCETriState isAdminBase)
        {
            var cpcur = lookupAccess.HasEntry( platformID, componentID ) ? lookupAccess.GetEntry( platformID, componentID ) : null;

            var ok = true;

            if ( cpcur == null )
            {
                ok = false;
            }
            else if ( cpcur.UserRoleID == null )
            {
                ok = false;
            }
            else
            {
                // Check admin
                if ( isAdminBase != enCETriState.NO_VALUE_SELECTED )
                {
                    var searchRoleID = cpcur.UserRoleID.Value;
                    var isAdmin = ( isAdminBase == enCETriState.YES );

                    // Role IDs and roles are available; make sure the correct state matches.
                    if ( !this.Roles.Any( o => o.IsAdministratorBase == isAdmin
                                          && o.RoleID == searchRoleID ) )
                    {
                        // Default fail
                        ok = false;
                    }
                }
            }

            return ok;
        }
    }
}
