namespace Project947.Business.Entities
{
    /// <summary>
    /// Columns of the NotificationType947 rows.
    /// </summary>
    public enum enColNotificationType947
    {
        None,
        NotificationTypeID,
        Name
    }
}
