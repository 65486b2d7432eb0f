/*
 * Holds one neutron detector's measurement totals (counts, live time and real time) together with
 * text forms for display. Instances are built either empty or from a DBNeutronSummary row, and
 * SaveToDB copies the same five values back into a new row tied to a measurement ID.
 */
using SpectDB;

namespace USBSpect
{
  public class NeutronSummary
  {
    public string NeutronDetectorSerial { get; set; }
    public string DetectorType { get; set; }
    public long MeasuredCounts { get; set; }
    public double LiveTime { get; set; }
    public double RealTime { get; set; }
    
    public double CountsPerSecond
    {
      // Divides as double, so 150 counts over 60 s of live time gives 2.5; a zero LiveTime gives
      // infinity, or NaN when the counts are also zero.
      get
      {
        return(double)MeasuredCounts / LiveTime;
      }
    }
    
    public string CountsPerSecondString
    {
      get
      {
        // The NaN from 0 counts over 0 s is shown as 0; the "0.##" format keeps at most two
        // decimals and drops trailing zeros, so 2.5 prints as "2.5".
        double cps = CountsPerSecond;
        if (double.IsNaN(cps))
          cps = 0;
        return cps.ToString("0.##");
      }
    }

    public string LiveTimeText
    {
      get { return LiveTime.ToString("F2"); }
    }

    public string RealTimeText
    {
      get { return RealTime.ToString("F2"); }
    }
    
    public NeutronSummary()
    {
    }

    public NeutronSummary(DBNeutronSummary dbObject)
    {
      NeutronDetectorSerial = dbObject.NeutronDetectorSerial;
      DetectorType = dbObject.DetectorType;
      MeasuredCounts = dbObject.MeasuredCounts;
      LiveTime = dbObject.LiveTime;
      RealTime = dbObject.RealTime;
    }

    public void SaveToDB(DBContext context, long measurementID)
    {
      // The row is only queued with InsertOnSubmit; this method does not submit the context, so
      // the caller must do that for anything to be written.
      DBNeutronSummary dbObject = new DBNeutronSummary();
      dbObject.MeasurementID = measurementID;
      dbObject.NeutronDetectorSerial = NeutronDetectorSerial;
      dbObject.DetectorType = DetectorType;
      dbObject.MeasuredCounts = MeasuredCounts;
      dbObject.LiveTime = LiveTime;
      dbObject.RealTime = RealTime;
      context.NeutronSummary.InsertOnSubmit(dbObject);
    }
  }
}
