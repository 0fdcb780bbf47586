/*
 * Holds one spot and lazily derives its QSL routes and their source from the comment and the
 * spotter call on the first read of either property.
 */
using HamBands;
using System;
using System.Collections.Generic;

namespace LANNONOR.Spots
{
  public class Spot
  {
    public string Spot_by { get; set; }

    public string Call { get; set; }

    public double Freq { get; set; }

    public string Comment { get; set; }

    public DateTime Spot_datet { get; set; }

    public int ID { get; set; }


    string _qslinfo;
    bool _isQSLInfoProcessed = false;

    List<string> _QSLVia = new List<string>();
    string _QSLSource;

    private void ProcessQSLInfo()
    {
      // Set before processing, so a comment that yields no QSL info is not processed again on
      // later reads.
      _isQSLInfoProcessed = true;

      _qslinfo = QSL.Process(Comment);

      if (_qslinfo == null)
        return;

      // Each alternative separated by " OR " can add one route to the list.
      foreach (string qslinfo_split in _qslinfo.Split(new[] { " OR " }, StringSplitOptions.None))
      {
        string via = QSL.GetViaFromQSLInfo(QSL.FindVia(qslinfo_split));

        if (via != null)
        {
          _QSLVia.Add(via);
          // The source comes from the spotter call: "call-@/qrp" becomes "CALL/QRP" after this
          // line and "CALL" once both suffixes are removed.
          _QSLSource = Spot_by.Replace("-@", "").ToUpper();
          _QSLSource = _QSLSource.Replace("/QRP", "");
          _QSLSource = _QSLSource.Replace("/MM", "");
        }
      }
    }

    public List<string> QSLVia
    {
      get
      {
        if (!_isQSLInfoProcessed)
          ProcessQSLInfo();

        return _QSLVia;
      }
    }

    public string QSLSource
    {
      get
      {
        if (!_isQSLInfoProcessed)
          ProcessQSLInfo();

        return _QSLSource;
      }
    }
  }
}
