namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the notification types (NotificationType947 rows).
    /// </summary>
    public enum enCENotificationType947
    {
        None = 0,
        ProductUpdate = 1,
        NewProduct = 2
    }
}
