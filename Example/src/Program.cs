using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LANNONOR.Internet;
using LANNONOR.LOGic;
using LANNONOR.UtilFunctions.HamFunctions;
using LANNONORWindowsControls;
using LOGicModel;
using LOGicModel.HamObjects;

namespace Example
{
    /// <summary>
    /// Does the host program's part: creates the back end's classes for one job and prints what
    /// comes back. Usage: Example.exe &lt;job&gt; [arguments]
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("jobs: controls | unzip <archive> <entry> <output> | grid <lat> <lon> | fromgrid <locator>\n" +
                    "  | closest <lat> <lon> <comment> | callsign <text> | iota <file.xml>\n" +
                    "  | eqsl <adif file> <user> <password> [address] | band <data file> <MHz> | mode <data file> <mode>\n" +
                    "  | prefix <data file> <dxcc prefix> | download [url] [save-as file]");
                return 1;
            }
            try
            {
                switch (args[0])
                {
                    case "controls": Controls(); break;
                    case "unzip": Unzip(args[1], args[2], args[3]); break;
                    case "grid": Console.WriteLine(GridSquares.ToGrid(new LatLon(double.Parse(args[1]), double.Parse(args[2])))); break;
                    case "fromgrid": FromGrid(args[1]); break;
                    case "closest": Closest(double.Parse(args[1]), double.Parse(args[2]), args[3]); break;
                    case "callsign": Console.WriteLine(HamFunctions.IsCallsign(args[1])); break;
                    case "iota": Console.WriteLine(new ImportIOTA().Import(File.ReadAllText(args[1]))); break;
                    case "eqsl": EQSL(args[1], args[2], args[3], args.Length > 4 ? args[4] : null); break;
                    case "band": Band(args[1], double.Parse(args[2])); break;
                    case "mode": Mode(args[1], args[2]); break;
                    case "prefix": Prefix(args[1], args[2]); break;
                    case "download": Download(args.FirstOrDefault(a => a.Contains("://")), args.Skip(1).FirstOrDefault(a => !a.Contains("://"))); break;
                    default: Console.WriteLine("unknown job " + args[0]); return 1;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: " + ex.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// One form showing the controls; ValueChanged values are printed.
        /// </summary>
        static void Controls()
        {
            var form = new Form { Text = "Back end controls", ClientSize = new Size(720, 320) };
            var spinner = new TrackBarSpinner { Location = new Point(40, 10) };
            spinner.LabelPercent = true;
            spinner.Minimum = 0;
            spinner.Maximum = 100;
            spinner.Value = 70;
            spinner.ValueChanged += (sender, value) => Console.WriteLine("ValueChanged " + value);
            var label = new VerticalLabel { Location = new Point(8, 10), Size = new Size(24, 120), Text = "Vertical" };
            var download = new DownloadControl { Location = new Point(10, 140), ConfigSection = "Example", URL = "http://127.0.0.1:8000/" };
            form.Controls.Add(spinner);
            form.Controls.Add(label);
            form.Controls.Add(download);
            download.init();
            Application.Run(form);
        }

        static void Unzip(string archive, string entry, string output)
        {
            new LANNONOR.Zip.Zip().UnzipEntryToFile(archive, entry, output);
            Console.WriteLine(output + ": " + new FileInfo(output).Length + " bytes");
        }

        static void FromGrid(string locator)
        {
            LatLon latLon = GridSquares.FromGrid(locator);
            Console.WriteLine(latLon == null ? "not a locator" : latLon.Lat + " " + latLon.Lon);
        }

        static void Closest(double lat, double lon, string comment)
        {
            ClosestGridSquare closest = new GridSquares().ClosestGridSquareFromComment(lat, lon, comment);
            if (closest == null)
                Console.WriteLine("the comment holds fewer than two locators");
            else
                Console.WriteLine("closest " + closest.GridSquareClosest + " " + Math.Round(closest.DXKMClosest) + " km, farthest " +
                    closest.GridSquareFarthest + " " + Math.Round(closest.DXKMFarthest) + " km");
        }

        static void EQSL(string adifFile, string user, string password, string address)
        {
            var upload = new LANNONOR.LOGic.UploadeQSL.UploadeQSL();
            if (address != null)
                upload.URL = address;
            upload.Send(adifFile, user, password);
            Console.WriteLine("Result: " + upload.Result);
            Console.WriteLine("RecordsAdded: " + upload.RecordsAdded);
            foreach (LANNONOR.LOGic.UploadeQSL.WarningRec warning in upload.Warnings)
                Console.WriteLine("Warning: " + warning.Date?.ToString("yyyy-MM-dd") + " " + warning.CallSign + " " + warning.Message);
        }

        static void Band(string dataFile, double frequency)
        {
            var bands = new Bands { DataSource = dataFile };
            Bandmstr band = bands.GetBand(frequency);
            Console.WriteLine("band: \"" + bands.GetBandName(frequency) + "\"" + (band == null ? "" : " (" + band.Freq_L + " - " + band.Freq_H + " MHz)"));
        }

        static void Mode(string dataFile, string mode)
        {
            var modes = new Modes { DataSource = dataFile };
            Console.WriteLine("rig mode: " + modes.GetRigModeFromActualMode(mode) + ", base mode: " + new ModeComparable(mode).BaseMode);
        }

        static void Prefix(string dataFile, string dxccPrefix)
        {
            using (var logic = new LOGicEntities(GetConnectionString.DataSource(dataFile)))
            {
                Prefix prefix = logic.Prefixes.ToList().First(p => p.Dxcc_Pfx == dxccPrefix);
                Prefix copy = prefix.Clone();
                copy.BlankNullStringFields();
                Console.WriteLine("Source: " + prefix.Source + " / " + prefix.SourceText);
                Console.WriteLine("DxccProper: " + prefix.DxccProper);
                Console.WriteLine("LocationUnique: " + prefix.LocationUnique + " / " + prefix.LocationUniqueProper);
                Console.WriteLine("TimezoneDisplay: \"" + prefix.TimezoneDisplay() + "\"");
                Console.WriteLine("Comment after BlankNullStringFields on a clone: \"" + copy.Comment + "\" (row: " + (prefix.Comment ?? "null") + ")");
                Console.WriteLine("VFPSQLQuote: " + prefix.Dxcc.VFPSQLQuote());
            }
        }

        /// <summary>
        /// Without a URL, the one kept in the control's config file (URLs.config, section Example)
        /// is taken; closing the form writes it back.
        /// </summary>
        static void Download(string url, string saveAs)
        {
            var form = new Form { Text = "Download", ClientSize = new Size(720, 170) };
            var download = new DownloadControl { ConfigSection = "Example", SaveAsFilename = saveAs };
            form.Controls.Add(download);
            form.Show();
            download.init();
            if (url != null)
                download.URL = url;
            download.DownloadWait();
            Console.WriteLine(download.URL + ": " + download.Controls["lblStatus"].Text);
            if (saveAs == null)
                Console.WriteLine("Results: " + download.Results.Length + " characters");
            else
                Console.WriteLine(saveAs + ": " + (File.Exists(saveAs) ? new FileInfo(saveAs).Length + " bytes" : "none"));
            form.Close();
        }
    }
}
