using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LANNONOR.ComPort;
using LANNONOR.Internet;
using LANNONOR.LOGic;
using LANNONOR.UtilFunctions.HamFunctions;
using LANNONORSoundUI;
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
                Console.WriteLine("jobs: controls [wav...] | unzip <archive> <entry> <output> | grid <lat> <lon> | fromgrid <locator>\n" +
                    "  | closest <lat> <lon> <comment> | callsign <text> | iota <file.xml>\n" +
                    "  | eqsl <adif file> <user> <password> [address] | band <data file> <MHz> | mode <data file> <mode>\n" +
                    "  | prefix <data file> <dxcc prefix> | download [url] [save-as file] | ptt <port> <DTR|RTS|NONE> <wav>...\n" +
                    "  | mail <server:port> <user> <password> <from> <to list> <subject> [attachment] | spots [limit] [host]\n" +
                    "  | lotw <user> <password> [own call] [since yyyy-mm-dd] [all] [save-as file.adi] [address]");
                return 1;
            }
            try
            {
                switch (args[0])
                {
                    case "controls": Controls(args.Skip(1).ToArray()); break;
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
                    case "ptt": Ptt(args[1], (SerialLines)Enum.Parse(typeof(SerialLines), args[2], true), args.Skip(3).ToArray()); break;
                    case "mail": Mail(args[1], args[2], args[3], args[4], args[5], args[6], args.Length > 7 ? args[7] : null); break;
                    case "spots": Spots(args.Length > 1 ? int.Parse(args[1]) : 25, args.Length > 2 ? args[2] : null); break;
                    case "lotw": LoTW(args[1], args[2], args.Skip(3).ToArray()); break;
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
        /// One form showing the controls; ValueChanged values and the SoundControls' status are
        /// printed. The wav files are queued on the sound queue that SoundControls drives.
        /// </summary>
        static void Controls(string[] wavs)
        {
            var form = new Form { Text = "Back end controls", ClientSize = new Size(720, 540) };
            var spinner = new TrackBarSpinner { Location = new Point(40, 10) };
            spinner.LabelPercent = true;
            spinner.Minimum = 0;
            spinner.Maximum = 100;
            spinner.Value = 70;
            spinner.ValueChanged += (sender, value) => Console.WriteLine("ValueChanged " + value);
            var label = new VerticalLabel { Location = new Point(8, 10), Size = new Size(24, 120), Text = "Vertical" };
            var download = new DownloadControl { Location = new Point(10, 140), ConfigSection = "Example", URL = "http://127.0.0.1:8000/" };
            var queue = new LANNONOR.LOGic.Sound.PlayQueue();
            var sound = new SoundControls { Location = new Point(10, 310), configFileName = "SoundControls.config", ConfigSection = "Example" };
            sound.StatusChanged += status => Console.WriteLine("SoundControls " + status);
            form.Controls.Add(spinner);
            form.Controls.Add(label);
            form.Controls.Add(download);
            form.Controls.Add(sound);
            download.init();
            sound.init();
            sound.SetLANNONORSoundObj(queue);
            form.Shown += (sender, e) => Array.ForEach(wavs, queue.Add);
            Application.Run(form);
            queue.Dispose();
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

        /// <summary>
        /// Plays the wav files on a queue that keys PTT on a line of the port, and prints PTT and
        /// the port's lines, seen through a second hold on the same port, as they change.
        /// </summary>
        static void Ptt(string port, SerialLines line, string[] wavs)
        {
            var observer = new Pool();
            observer.Setup(port, 0, 0, "Example", false, false, false, false);
            var queue = new LANNONOR.LOGic.Sound.PlayQueue();
            Action<string> print = when => Console.WriteLine(when + ": PTT " + queue.PTT + " on " + queue.pttPort + " " + queue.pttLine +
                "; " + port + " DTR " + observer.Library.Port.DtrEnable + ", RTS " + observer.Library.Port.RtsEnable);
            queue.Setup(port, line);
            var done = new ManualResetEvent(false);
            queue.OnStartPlaying += () => print("playing");
            queue.OnStopPlaying += () => print("stopped");
            queue.OnQueueDone += () => done.Set();
            print("before");
            foreach (string wav in wavs)
                queue.Add(wav);
            done.WaitOne();
            queue.Dispose();
            print("after Dispose");
            observer.Dispose();
        }

        static void Mail(string server, string user, string password, string from, string to, string subject, string attachment)
        {
            var mail = new MailKitCOMWrapper.MimeKit();
            Console.WriteLine("IsValidEmailAddress from: " + mail.IsValidEmailAddress(from) + ", to: " + mail.IsValidEmailAddress(to));
            mail.AddFromAddress(from);
            mail.AddToAddress(to);
            mail.Message.Subject = subject;
            mail.TextBody = "Sent by the back end's Example.";
            if (attachment != null)
                mail.AddAttachment(attachment);
            mail.Connect(server);
            bool authenticated = mail.Authenticate(user, password);
            Console.WriteLine("Authenticate: " + authenticated + (authenticated ? "" : ": " + mail.AuthenticateErrorMessage));
            bool sent = mail.Send(mail.Message);
            Console.WriteLine("Send: " + sent + ": " + (sent ? mail.SendResults : mail.SendErrorMessage));
            mail.Disconnect();
        }

        /// <summary>
        /// Requests the spots twice, five seconds apart: the second time only new ones come.
        /// </summary>
        static void Spots(int limit, string host)
        {
            using (var summit = new LANNONOR.Spots.DXSummit { Limit = limit })
            {
                if (host != null)
                    summit.Host = host;
                for (int i = 0; i < 2; i++)
                {
                    if (i > 0)
                        Thread.Sleep(5000);
                    LANNONOR.Spots.Spot[] spots = summit.Request();
                    if (spots == null)
                    {
                        Console.WriteLine("failed: " + summit.StatusCode + " " + summit.StatusMessage);
                        continue;
                    }
                    foreach (LANNONOR.Spots.Spot spot in spots)
                        Console.WriteLine(spot.Call + " " + spot.Freq + " MHz by " + spot.Spot_by + " at " + spot.Spot_datet.ToString("HH:mm") + ": " + spot.Comment +
                            " | QSL via " + string.Join(", ", spot.QSLVia) + " (source " + spot.QSLSource + ")");
                    Console.WriteLine(summit.StatusText);
                }
            }
        }

        /// <summary>
        /// The optional arguments are told apart by their form: a date, "all", a file name ending
        /// in .adi, an address with "://"; anything else is the own call.
        /// </summary>
        static void LoTW(string user, string password, string[] options)
        {
            string date = options.FirstOrDefault(o => Regex.IsMatch(o, @"^\d{4}-\d{2}-\d{2}$"));
            string file = options.FirstOrDefault(o => o.EndsWith(".adi") && !o.Contains("://"));
            string address = options.FirstOrDefault(o => o.Contains("://"));
            string call = options.Except(new[] { date, file, address, "all" }).FirstOrDefault();
            bool all = options.Contains("all");
            DateTime? since = date == null ? (DateTime?)null : DateTime.Parse(date);

            var import = new LANNONOR.LOGic.ImportLoTW.Import(file ?? "");
            if (address != null)
                import.ReportURL = address;
            string adif = file == null ? import.Download(user, password, call, since, all) : import.DownloadToFile(user, password, call, since, all);
            Console.WriteLine("URL: " + import.URL);
            if (file != null && File.Exists(file))
                Console.WriteLine(file + ": " + new FileInfo(file).Length + " bytes");
            Console.WriteLine(adif ?? "(no ADIF)");
            Console.WriteLine("ErrorMessage: " + import.ErrorMessage);
            Console.WriteLine("ErrorResponse: " + import.ErrorResponse);
        }
    }
}
