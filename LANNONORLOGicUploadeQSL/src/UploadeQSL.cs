using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Collections.Generic;

using LANNONOR.StringParser;
using LANNONOR.UtilFunctions.HamFunctions;
using LANNONOR.FormUpload;

namespace LANNONOR.LOGic.UploadeQSL
{
	using StringParser = LANNONOR.StringParser.StringParser;
	using FormUpload = LANNONOR.FormUpload.FormUpload;

	public class WarningRec
	{
		public DateTime? Date { get; set; }
		public string CallSign { get; set; }
		public string Message { get; set; }
		public WarningRec()
		{
		}
	}

	public class UploadeQSL
	{
		/// <summary>
		/// Holds WarningRec items; a fatal error adds one with only Message set. Calling Send again
		/// adds to the same list.
		/// </summary>
		ArrayList _warnings = new ArrayList();
		string _Result;
		int _RecordsAdded;
		public string Result { get { return _Result; } }
		public int RecordsAdded { get { return _RecordsAdded; } }
		public ArrayList Warnings { get { return _warnings; } }
		/// <summary>
		/// The address Send posts the ADIF file to.
		/// </summary>
		public string URL { get; set; } = "https://www.eqsl.cc/qslcard/ImportADIF.cfm";

		public string Send(string ADIFFile, string User, string Password)
		{
			// Cleared first, so a failed upload does not report the result of an earlier one.
			_Result = null;
			_RecordsAdded = 0;
			Dictionary<string, object> post_parameters = new Dictionary<string, object>();
			post_parameters.Add("EQSL_USER", User);
			post_parameters.Add("EQSL_PSWD", Password);

			// add 'upload' file
			using (FileStream fs = new FileStream(ADIFFile, FileMode.Open, FileAccess.Read))
			{
				byte[] data = new byte[fs.Length];
				fs.Read(data, 0, data.Length);
				fs.Close();

				post_parameters.Add("FileName", new FormUpload.FileParameter(data, "eQSLQSOs.adi", "application/octet-stream"));
			}

			post_parameters.Add("AsyncMode", "False");

			string userAgent = "LOGic/LANNONOR .Net Library";
			HttpWebResponse webResponse = FormUpload.MultipartFormDataPost(URL, userAgent, post_parameters);

			// Whole page is read before parsing; the response is closed once it has been read, or
			// when reading it fails.
			string html;
			using (webResponse)
			using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
				html = reader.ReadToEnd();

			// Scan page returned for errors
			StringParser SP = new StringParser(html);
			string message = "";
			// Searched from the end so the last "error:" on the page is used; the message runs to
			// the next newline.
			if (SP.skipToEndOfNoCaseFromEnd("error:"))
			{
				if (SP.extractTo("\n", ref message))
				{
					_warnings.Add(new WarningRec() { Message = message });
					// Return here as errors are fatal
					return html;
				}
			}

			SP.resetPosition();
			if (SP.skipToEndOfNoCaseFromEnd("result:"))
			{
				if (SP.extractTo("<", ref message))
				{
					_Result = message.Trim();
					// Result text is expected to start with the count, e.g. "12 out of 12 records
					// added" gives 12; int.Parse throws if there is no space or the first word is
					// not a number.
					_RecordsAdded = int.Parse(_Result.Substring(0, _Result.IndexOf(' ')));
				}
			}

			SP.resetPosition();
			while (SP.skipToEndOfNoCase("warning:"))
			{
				string warning_message = "";
				if (SP.extractToNoCase("<br", ref warning_message))
				{
					// Extract QSO date & call sign for warning
					StringParser warning = new StringParser(warning_message.Trim());
					WarningRec WR = new WarningRec();
					// Date stays null if any of y=, m= or d= is missing or out of range.
					try
					{
						WR.Date = new DateTime(int.Parse(warning.ExtractBetweenNoCase("y=", " ", true)),
														int.Parse(warning.ExtractBetweenNoCase("m=", " ", true)),
														int.Parse(warning.ExtractBetweenNoCase("d=", " ", true)));
					}
					catch { }

					// Attempt to extract call sign
					string text = warning.extractTo(" ");
					if (HamFunctions.IsCallsign(text))
						WR.CallSign = text;
					else
					{
						// First word was not a call sign, so the message restarts after the d=
						// value instead.
						warning.resetPosition();
						warning.skipToEndOfNoCase("d=");
						warning.skipToEndOf(" ");
					}

					// Without a date the position is unreliable, so the whole warning text is kept
					// as the message.
					if( !WR.Date.HasValue )
				        WR.Message = warning.Content;
					else
						WR.Message = warning.extractToEnd().Trim();

					_warnings.Add(WR);
				}
			}


			return html;
		}

	}
}
