-- The condition of one entity-type filter inside csp_RepositoryResource.sql (PostgreSQL), filled by
-- CPluginEditorController.RepositoryResourceUserViewList: the QUERY token (the field's FilterQuerySQL) gives the pairs
-- "ResourceID", "FilterValue"; the FILTER_SUBQUERY token the values the user chose (none = no filter).
NOT EXISTS (%%FILTER_SUBQUERY%%)
OR %%MAIN%%."ResourceID" IN (
    SELECT %%ALIAS%%."ResourceID"
    FROM (%%QUERY%%) %%ALIAS%%
    WHERE %%ALIAS%%."FilterValue" IN (%%FILTER_SUBQUERY%%)
)
