using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Web;

namespace LANNONOR.LOGic.ImportLoTW
{
    /// <summary>
    /// Import QSO's from LoTW
    /// </summary>
    public class Import
    {
        /// <summary>
        /// Create the import object
        /// </summary>
        /// <param name="downloadFName">filename with full path to the downloaded ADIF file</param>
        public Import(string downloadFName)
        {
            // A null file name throws here, because Trim is called on it directly.
            DownloadFileName = downloadFName.Trim();
        }

        #region Public Properties

        private string? _URL;

        /// <summary>
        /// URL used to download the file or null if not yet downloaded
        /// </summary>
        public string? URL
        {
            get { return _URL; }
        }

        /// <summary>
        /// address of the LoTW report that GetURL builds its query on
        /// </summary>
        public string ReportURL { get; set; } = "https://lotw.arrl.org/lotwuser/lotwreport.adi";

        /// <summary>
        /// filename with full path to the downloaded ADIF file.  File will be overwritten if it exists.
        /// </summary>
        public string DownloadFileName
        {
            get;
            set;
        }
        /// <summary>
        /// message on error or null if successful
        /// </summary>
        public string? ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// ErrorResponse from Http request
        /// </summary>
        public string? ErrorResponse
        {
            get;
            set;
        }
        #endregion

        #region Download
        /// <summary>
        /// Retrieve the ADIF data download from LoTW
        /// </summary>
        /// <param name="User">Username, callsign</param>
        /// <param name="Pass">password</param>
        /// <param name="Call">optionally limited to this callsign used</param>
        /// <param name="StartDate">Date of oldest new QSO to retrieve</param>
        /// <param name="AllQSOs">default false which limits retrieval to new QSO's since start date.  Set to true to get all QSOs since specified start date.</param>
        /// <returns>ADIF QSO data, or null if the request failed</returns>
        public string? Download(string User, string Pass, string? Call = null, DateTime? StartDate = null, bool AllQSOs = false)
        {
            string URL = GetURL(User, Pass, Call, StartDate, AllQSOs);
            // These ServicePointManager settings are process-wide, so they also apply to every
            // other request made in this application domain after this call.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The callback accepts a server certificate only when it has no policy errors, so a
            // mismatched or untrusted certificate makes GetResponse throw and ends up in
            // ErrorResponse.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);

            WebRequest request = WebRequest.Create(URL);
            // Setting Proxy to null sends the request directly and ignores any system proxy
            // settings.
            request.Proxy = null;
            Stream? stream = null;
            HttpWebResponse? response = null;
            // Cleared first, so an earlier failed request does not fail this one.
            ErrorResponse = null;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
                stream = response.GetResponseStream();
            }
            catch (WebException GetWEx)
            {
                // An HTTP error status still carries a body, which is kept so the server's own
                // error text can be shown instead of the generic exception message.
                if (GetWEx.Response != null)
                {
                    using (StreamReader? stRdr = new StreamReader(GetWEx.Response.GetResponseStream()))
                        ErrorResponse = stRdr.ReadToEnd();
                }
                else
                {
                    ErrorResponse = GetWEx.Message;
                }
            }
            catch (Exception GetEx)
            {
                ErrorResponse = GetEx.Message;
            }
            // Any text in ErrorResponse makes the method return null, even when a stream was
            // opened.
            if (ErrorResponse != null)
            {
                if (stream != null) { stream.Close(); stream.Dispose(); }
                if (response != null) { response.Close(); response.Dispose(); }
                return null;
            }

            using (StreamReader reader = new StreamReader(stream))
            {
                string results = reader.ReadToEnd();
                reader.Close();
                stream.Close();
                stream.Dispose();
                response.Close();
                response.Dispose();

                // The text is returned even when it is not ADIF. Callers must check ErrorMessage
                // to know whether it is usable.
                ErrorMessage = AdifError(results);
                return results;
            }
        }

        /// <summary>
        /// Retrieve the ADIF data from LoTW and save it to the specified file
        /// </summary>
        /// <param name="User">Username, callsign</param>
        /// <param name="Pass">password</param>
        /// <param name="Call">optionally limited to this callsign used</param>
        /// <param name="StartDate">Date of oldest new QSO to retrieve</param>
        /// <param name="AllQSOs">default false which limits retrieval to new QSO's since start date.  Set to true to get all QSOs since specified start date.</param>
        /// <returns>ADIF data or null if no data</returns>
        public string? DownloadToFile(string User, string Pass, string? Call = null, DateTime? StartDate = null, bool AllQSOs = false)
        {
            // The URL built here contains the password in plain text and is also stored in the URL
            // property.
            string URL = GetURL(User, Pass, Call, StartDate, AllQSOs);
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);

            WebRequest request = WebRequest.Create(URL);
            request.Proxy = null;
            Stream? stream = null;
            HttpWebResponse? response = null;
            // Cleared first, so an earlier failed request does not fail this one.
            ErrorResponse = null;

            try
            {
                response = (HttpWebResponse)request.GetResponse();
                stream = response.GetResponseStream();
            }
            catch (WebException GetWEx)
            {
                if (GetWEx.Response != null)
                {
                    using (StreamReader? stRdr = new StreamReader(GetWEx.Response.GetResponseStream()))
                        ErrorResponse = stRdr.ReadToEnd();
                }
                else
                {
                    ErrorResponse = GetWEx.Message;
                }
            }
            catch (Exception GetEx)
            {
                ErrorResponse = GetEx.Message;
            }

            if (ErrorResponse != null)
            {
                if (stream != null) { stream.Close(); stream.Dispose(); }
                if (response != null) { response.Close(); response.Dispose(); }
                return null;
            }

            using (StreamReader GetReader = new StreamReader(stream))
            {
                // An existing file is removed first, so a failed copy cannot leave old ADIF data
                // mixed with new bytes.
                if (File.Exists(DownloadFileName))
                {
                    File.Delete(DownloadFileName);
                }
                using (FileStream fileStream = File.Create(DownloadFileName))
                {
                    // Copying from the raw stream works only because GetReader has not read
                    // anything yet. Reading through the reader first would buffer bytes that
                    // CopyTo then skips.
                    stream.CopyTo(fileStream);

                    GetReader.Close();
                    stream.Close();
                    stream.Dispose();
                    fileStream.Close();

                    //check for correct ADIF - their error message will be in the header
                    string adif = "";
                    try
                    {
                        // At most 8192 characters are read. A larger download is fully saved to
                        // the file, but only its first 8192 characters are returned and checked.
                        using (StreamReader adiFile = new StreamReader(DownloadFileName))          //limit read size in case it IS an HTML file with no <CR>
                        {
                            char[] cBuff = new char[8192];
                            int iRead = adiFile.Read(cBuff, 0, cBuff.Length);
                            adif = new string(cBuff, 0, iRead);
                            ErrorMessage = AdifError(adif);
                        }
                    }
                    catch (Exception adifEx)
                    {
                        // On a read failure, whatever was read so far is still returned, possibly
                        // an empty string.
                        ErrorMessage = "Error validating ADIF: " + adifEx.Message;
                        return adif;
                    }
                    return adif;
                }
            }
        }


        /// <summary>
        /// return the URL for download from LoTW
        /// </summary>
        /// <param name="User">Username, callsign</param>
        /// <param name="Pass">password</param>
        /// <param name="Call">optionally limited to this callsign used</param>
        /// <param name="StartDate">Date of oldest new QSO to retrieve</param>
        /// <param name="AllQSOs">default false which limits retrieval to new QSO's since start date.  Set to true to get all QSOs since specified start date.</param>
        /// <returns>the download URL</returns>
        public string GetURL(string User, string Pass, string? Call = null, DateTime? StartDate = null, bool AllQSOs = false)
        {
            // User and password are URL-encoded, but Call is only trimmed. qso_qsl=yes limits the
            // reply to confirmed QSOs; AllQSOs sends "no" to get every QSO.
            string URL = ReportURL + "?login=" + HttpUtility.UrlEncode(User) + "&password=" + HttpUtility.UrlEncode(Pass) +
                "&qso_query=1&qso_withown=yes&qso_qsl=" + (AllQSOs ? "no" : "yes") +
                "&qso_qsldetail=yes" +
                "&qso_owncall=" + (Call ?? "").Trim();
            if (!StartDate.HasValue)
            {
                // With no start date, 1900-01-01 is used so the query covers the whole log.
                StartDate = new DateTime(1900, 1, 1);
            }
            if (AllQSOs)
            {
                // With AllQSOs the date filters on QSO date. Otherwise it filters on when the
                // confirmation arrived, via qso_qslsince. Both use zero-padded yyyy-MM-dd.
                URL += string.Format("&qso_startdate={0:yyyy-MM-dd}", StartDate);
            }
            else
            {
                URL += string.Format("&qso_qslsince={0:yyyy-MM-dd}", StartDate);
            }
            _URL = URL;
            return URL;
        }

        /// <summary>
        /// validates the server certificate of the HTTPS connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certification"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns>true if the certificate has no policy errors</returns>
        public bool AcceptAllCertifications(object sender, X509Certificate? certification, X509Chain? chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// validate correct and identify errors in the returned ADIF file
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public string? AdifError(string result)
        {
            // Upper-casing lets the "<EOH>" and "<PROGRAMID:4>LOTW" checks match tags in any case.
            // The login text check uses OrdinalIgnoreCase, so its lower-case pattern still matches
            // after this.
            result = result.ToUpper();
            bool usernamePasswordIncorrect = result.IndexOf("username/password incorrect", StringComparison.OrdinalIgnoreCase) > -1;

            //missing header identifier or no corresponding program ID
            if (result.IndexOf("<EOH>") <= -1 || result.IndexOf("<PROGRAMID:4>LOTW") <= -1)
            {
                // The login failure message is only reported when the reply is not ADIF, so an
                // ADIF file that happens to contain that phrase still passes.
                if (usernamePasswordIncorrect)
                {
                    return "Username/password incorrect.";
                }
                return "Returned results are not ADIF.  Check the returned HTML for error messages.";
            }

            // This runs after the header check, which already fails for empty or whitespace text,
            // so empty results are reported as not ADIF.
            if (String.IsNullOrWhiteSpace(result))
            {
                return "Empty results returned";
            }
            return null;
        }
        #endregion

    }
}
