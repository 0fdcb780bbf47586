/*
 * Polls a DX spot web API for JSON spot rows and turns only the rows not seen before into Spot
 * objects. Request fetches URL, which ConstructURL rebuilds whenever Host or Limit changes, then
 * deserializes the rows and filters them against ProcessedIDs. ProcessedIDs is shared between
 * Request and a timer callback that runs on a thread-pool thread, so both lock on it. The timer
 * drops IDs older than the cleanup interval, and Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;

namespace LANNONOR.Spots
{
  public class DXSummit : IDisposable
  {
    private Timer Timer;
    private bool disposed;
    /// <summary>
    /// 1200000 ms is 20 minutes, used both as the timer period and as the age limit for remembered
    /// IDs.
    /// </summary>
    private const int CleanupInterval = 1200000;

    private int _LastDownloadCount;
    private DateTime? _LastDownloadedUTC;
    private int _Limit = 25;

    /// <summary>
    /// Maps each spot ID already returned by Request to the local time it was first seen; both
    /// internal users lock on this dictionary.
    /// </summary>
    public Dictionary<int, DateTime> ProcessedIDs = new Dictionary<int, DateTime>();

    public int ProcessedListCount
    {
      get { return ProcessedIDs.Count; }
    }

    public int LastDownloadCount
    {
      get { return _LastDownloadCount; }
    }

    public string StatusText
    {
      get
      {
        // Any count other than one, including zero, uses the plural form; before the first
        // download the time part is empty because the nullable date is null.
        if (_LastDownloadCount != 1)
          return string.Format("{0} spots at {1:HH:mm:ss}", _LastDownloadCount, _LastDownloadedUTC);

        return string.Format("1 spot at {1:HH:mm:ss}", _LastDownloadCount, _LastDownloadedUTC);
      }
    }

    public DateTime? LastDownloadedUTC
    {
      get { return _LastDownloadedUTC; }
    }

    public string URL { get; private set; }

    private string _Host = "new.dxsummit.fi";

    /// <summary>
    /// The host (and port) the spots are downloaded from.
    /// </summary>
    public string Host
    {
      get { return _Host; }
      set
      {
        _Host = value;
        ConstructURL();
      }
    }

    public int Limit
    {
      get { return _Limit; }
      set
      {
        _Limit = value;
        ConstructURL();
      }
    }

    public string StatusCode { get; private set; }

    public string StatusMessage { get; private set; }

    public DXSummit()
    {
      ConstructURL();
      // The first cleanup runs 20 minutes after construction, then every 20 minutes.
      Timer = new Timer(TimerCallback, null, CleanupInterval, CleanupInterval);
    }

    ~DXSummit()
    {
      Dispose();
    }

    public void ConstructURL()
    {
      URL = string.Format("http://{0}/api/v1/spots?content_type=json&limit={1}", _Host, _Limit);
    }

    private void TimerCallback(object state)
    {
      lock (ProcessedIDs)
      {
        // An ID added just after a sweep is still under 20 minutes old at the next sweep, so it is
        // removed one sweep later; IDs are kept for 20 to about 40 minutes.
        DateTime cutoff = DateTime.Now.AddMilliseconds(-CleanupInterval);

        foreach (int expired in ProcessedIDs.Where(x => x.Value < cutoff).Select(x => x.Key).ToList())
          ProcessedIDs.Remove(expired);
      }
    }

    public Spot[] Request()
    {
      List<DXSummitRow> rows;
      // Cleared first, so a success does not report an earlier failure.
      StatusCode = null;
      StatusMessage = null;

      try
      {
        HttpWebRequest request = WebRequest.Create(URL) as HttpWebRequest;

        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
        {
          if (response.StatusCode != HttpStatusCode.OK)
          {
            StatusCode = response.StatusCode.ToString();
            StatusMessage = response.StatusDescription;
            return null;
          }

          DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(DXSummitRow[]));
          rows = ((DXSummitRow[])serializer.ReadObject(response.GetResponseStream())).ToList();
        }
      }
      catch (Exception ex)
      {
        // An empty code, unlike null, marks a failure that threw rather than a non-OK reply.
        StatusCode = "";
        StatusMessage = ex.Message;
        return null;
      }

      List<Spot> spots = new List<Spot>();

      lock (ProcessedIDs)
      {
        foreach (DXSummitRow row in rows)
        {
          // Rows returned by an earlier call, or repeated within this reply, are skipped, because
          // each ID is added before the next row is checked.
          if (ProcessedIDs.ContainsKey(row.id))
            continue;

          ProcessedIDs.Add(row.id, DateTime.Now);
          // Frequency is divided by 1000, so 14025.5 becomes 14.0255; a null info becomes an empty
          // comment.
          spots.Add(new Spot
          {
            Spot_by = row.de_call,
            Call = row.dx_call,
            Comment = row.info ?? "",
            Freq = row.frequency / 1000d,
            Spot_datet = row.Spot_datet,
            ID = row.id
          });
        }
      }

      // Counts only new spots, so a reply of 25 rows that were all seen before sets the count to
      // zero.
      _LastDownloadCount = spots.Count;
      _LastDownloadedUTC = DateTime.UtcNow;

      return spots.ToArray();
    }

    public void Dispose()
    {
      if (!disposed)
        Timer.Dispose();

      disposed = true;
    }
  }
}
