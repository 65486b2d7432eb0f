namespace USBSpect
{
    /// <summary>
    /// Kept by DBMgr beside the capture devices; nothing reads it yet.
    /// </summary>
    public class FluenceDataCollection
    {
    }
}
