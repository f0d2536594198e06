namespace Project948.Business.Entities
{
    /// <summary>
    /// Permissions of project 948 (the keys of Permission948 rows).
    /// </summary>
    public enum enCEPermission948
    {
        None = 0
    }

    /// <summary>
    /// Columns of the Permission948 lookup.
    /// </summary>
    public enum enColPermission948
    {
        None,
        PermissionID,
        Name
    }

    /// <summary>
    /// Columns of the Status948 lookup.
    /// </summary>
    public enum enColStatus948
    {
        None,
        StatusID,
        Name
    }

    /// <summary>
    /// Columns of the MarketCostType948 lookup.
    /// </summary>
    public enum enColMarketCostType948
    {
        None,
        MarketCostTypeID,
        Name
    }

    /// <summary>
    /// Columns of the PatientSegmentType948 lookup.
    /// </summary>
    public enum enColPatientSegmentType948
    {
        None,
        PatientSegmentTypeID,
        Name
    }

    /// <summary>
    /// Columns of the UnmetNeedType948 lookup.
    /// </summary>
    public enum enColUnmetNeedType948
    {
        None,
        UnmetNeedTypeID,
        Name
    }

    /// <summary>
    /// Columns of the EvidenceType948 lookup.
    /// </summary>
    public enum enColEvidenceType948
    {
        None,
        EvidenceTypeID,
        Name
    }

    /// <summary>
    /// Columns of the treatments of an article.
    /// </summary>
    public enum enColArticleTreatment948
    {
        None,
        ArticleTreatmentID,
        ArticleID,
        TreatmentID
    }

    /// <summary>
    /// Columns of the topics of an article.
    /// </summary>
    public enum enColArticleTopic948
    {
        None,
        ArticleTopicID,
        ArticleID,
        TopicID
    }

    /// <summary>
    /// Columns of the patient populations of an article.
    /// </summary>
    public enum enColArticlePatientPopulation948
    {
        None,
        ArticlePatientPopulationID,
        ArticleID,
        PatientPopulationID
    }

    /// <summary>
    /// Columns of the study types of an article.
    /// </summary>
    public enum enColArticleStudyType948
    {
        None,
        ArticleStudyTypeID,
        ArticleID,
        StudyTypeID
    }
}
