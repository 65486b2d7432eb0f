namespace AutoUpdate
{
    /// <summary>
    /// The result of an update check or download. The ERR_ names are the ones the program uses for the same values.
    /// </summary>
    public enum UpdateErrorCode
    {
        Success,
        SuccessNoUpdates,
        SuccessNoLicence,
        ConnectionError,
        DataCorrupt,
        Unknown,

        ERR_NONE = Success,
        ERR_NO_UPDATE = SuccessNoUpdates,
        ERR_CONNECTION = ConnectionError,
        ERR_INVALID_CHECKSUM = DataCorrupt,
        ERR_UNKNOWN = Unknown,
    }
}
