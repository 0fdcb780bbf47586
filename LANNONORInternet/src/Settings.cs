/*
 * Settings object holding a URL and the UTC time of the last download.
 */
using System;

namespace LANNONOR.Internet
{
    public class Settings : LANNONOR.Config.LANNONORConfig
    {
        public string URL;
        public DateTime LastDownloadedUTC;

        public Settings() : base(true) { }

    }
}
