-- Repository resources of a user view (PostgreSQL), read by CPluginEditorController.RepositoryResourceUserViewList
-- through CControllerBase.ExecuteTemplateSQL and CSCDynamicSQL.ExecuteParamSQL.
-- The controller replaces the TOKEN_* and MAIN tokens with SQL text and the User_ID, DocumentType_ID, ... tokens with
-- numbers (0, or -1 for the flags, = any); ExecuteParamSQL binds ParamSearch, ParamFilterID, ParamSortAscending,
-- ParamPageSize, ParamPageNum and Auth_User_ID. (Comments here name no token: the text of a token may span lines.)
-- Results: the page of rows (resource columns, "Is_User_Favorite", "Field_n"), then the total before paging.
DROP TABLE IF EXISTS pg_temp.repository_resource_match;

CREATE TEMP TABLE repository_resource_match AS
SELECT %%MAIN%%.*, %%TOKEN_SELECT%%,
    CASE WHEN fav."ResourceID" IS NULL THEN 0 ELSE 1 END AS "Is_User_Favorite",
    %%TOKEN_SORT_COLUMN%% AS "Sort_Value"
FROM "RepositoryResource" %%MAIN%%
    LEFT JOIN "RepositoryResourceUserFavorite" fav ON fav."ResourceID" = %%MAIN%%."ResourceID" AND fav."UserID" = @Auth_User_ID
    %%TOKEN_JOIN%%
WHERE %%TOKEN_WHERE%%
    AND %%TOKEN_CUSTOM_DOCUMENT_TYPE_FILTER%%
    AND (@FilterResource_ID = 0 OR %%MAIN%%."ResourceID" = @FilterResource_ID)
    AND (@Component_ID = 0 OR EXISTS (SELECT 1 FROM "RepositoryDocumentType" dt
        WHERE dt."DocumentTypeID" = %%MAIN%%."DocumentTypeID" AND dt."ComponentID" = @Component_ID))
    AND (@DocumentType_ID = 0 OR %%MAIN%%."DocumentTypeID" = @DocumentType_ID)
    AND (@User_ID = 0 OR %%MAIN%%."UserID" = @User_ID)
    AND (@IsFileExternal = -1 OR %%MAIN%%."IsExternalLink" = (@IsFileExternal = 1))
    AND (@IsUserFavorite = -1 OR (fav."ResourceID" IS NOT NULL) = (@IsUserFavorite = 1));

SELECT * FROM repository_resource_match
ORDER BY
    CASE WHEN @ParamSortAscending THEN "Sort_Value" END ASC,
    CASE WHEN NOT @ParamSortAscending THEN "Sort_Value" END DESC,
    "ResourceID"
LIMIT CASE WHEN @ParamPageSize > 0 THEN @ParamPageSize END
OFFSET CASE WHEN @ParamPageSize > 0 THEN (GREATEST(@ParamPageNum, 1) - 1) * @ParamPageSize ELSE 0 END;

SELECT COUNT(*) FROM repository_resource_match;
