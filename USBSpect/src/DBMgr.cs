/*
 * Provides one shared instance that holds the capture device and fluence data collections. The
 * instance is created on first access.
 */
namespace USBSpect
{
    public class DBMgr
    {
        private CaptureDeviceCollection _captureDevices = new CaptureDeviceCollection();
        private FluenceDataCollection _fluenceData = new FluenceDataCollection();

        public CaptureDeviceCollection CaptureDevices => _captureDevices;

        public FluenceDataCollection FluenceData => _fluenceData;

        private static DBMgr _instance;

        public static DBMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The collections are built here with the instance. No code here replaces
                    // them, so callers always share the same collection objects.
                    _instance = new DBMgr();

                }
                return _instance;
            }
        }

        private DBMgr()
        {
        }
    }
}
