using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using System;
using System.Linq;

namespace MailKitCOMWrapper
{
    /// <summary>
    /// Extension helpers for MimeKit address types.
    /// </summary>
    static class Extensions
    {
        /// <summary>
        /// Helper to combine the Name and the Address of a MailboxAddress into one string.
        /// </summary>
        /// <returns>The name followed by the address in angle brackets, or just the address if the name is empty.</returns>
        public static string NameAndAddress(this MailboxAddress address)
        {
            if (string.IsNullOrEmpty(address.Name))
            {
                return address.Address;
            }
            return address.Name + " <" + address.Address + ">";
        }

        /// <summary>
        /// Add a list of addresses to a list of addresses.
        /// Parses <paramref name="Addresses"/> in case there are more addresses separated by semi-colon.
        /// </summary>
        /// <param name="L">The list to add the addresses to.</param>
        /// <param name="Addresses">One or many addresses to add to the list.</param>
        public static void AddAddresses(this InternetAddressList L, string Addresses)
        {
            foreach (string s in Addresses.Split(';'))
            {
                // Parse throws on text it cannot read, so addresses already added from the same
                // string stay in the list.
                L.Add(MailboxAddress.Parse(s));
            }
        }
    }

    /// <summary>
    /// This class is a wrapper around MIME for .NET SMTP client. https://github.com/jstedfast/MailKit
    /// </summary>
    public class MimeKit
    {
        /// <summary>
        /// The message we are building.
        /// 
        /// The following parts are put into this messages:
        /// Header: To, From, Reply-To, Cc, Bcc
        /// 
        /// when sending a message:
        /// Body =Message (BodyBuilder)
        /// </summary>
        public MimeMessage Message { get; set; }

        /// <summary>
        /// Text and HTML Body of the message.
        /// </summary>
        public BodyBuilder BodyBuilder { get; private set; }

        /// <summary>
        /// Handle any access to the SMTP client.
        /// </summary>
        public SmtpClient SmtpClient { get; set; }

        /// <summary>
        /// Secure socket options of the SMTP client.
        /// </summary>
        public SecureSocketOptions SecureSocketOptions { get; private set; }

        /// <summary>
        /// The text body of the message.
        /// </summary>
        public string TextBody
        {
            get
            {
                return BodyBuilder.TextBody;
            }
            set
            {
                BodyBuilder.TextBody = value;
            }
        }

        /// <summary>
        /// The HTML body of the message.
        /// </summary>
        public string HTMLBody
        {
            get
            {
                return BodyBuilder.HtmlBody;
            }
            set
            {
                BodyBuilder.HtmlBody = value;
            }
        }

        /// <summary>
        /// Initialise the message with an empty message and body.
        /// </summary>
        public MimeKit()
        {
            Message = new MimeMessage();
            BodyBuilder = new BodyBuilder();
            // A timeout of 5000 milliseconds, so a server that does not answer fails after about
            // five seconds.
            SmtpClient = new SmtpClient() { Timeout = 5000 };
            SecureSocketOptions = SecureSocketOptions.None;
        }

        /// <summary>
        /// The To: header split from a MimeMessage to an array of strings (addresses).
        /// </summary>
        public string[] ToArray => Message.To.Cast<MailboxAddress>().Select(x => x.NameAndAddress()).ToArray();

        /// <summary>
        /// To: Header as one string where addresses are separated by a semi-colon.
        /// </summary>
        public string To => string.Join(";", ToArray);

        /// <summary>
        /// The ReplyTo: header split from a MimeMessage to an array of strings (addresses).
        /// </summary>
        public string[] ReplyToArray => Message.ReplyTo.Cast<MailboxAddress>().Select(x => x.NameAndAddress()).ToArray();

        /// <summary>
        /// ReplyTo: Header as one string where addresses are separated by a semi-colon.
        /// </summary>
        public string ReplyTo => string.Join(";", ReplyToArray);

        /// <summary>
        /// The Cc: header split from a MimeMessage to an array of strings (addresses).
        /// </summary>
        public string[] CCArray => Message.Cc.Cast<MailboxAddress>().Select(x => x.NameAndAddress()).ToArray();

        /// <summary>
        /// Cc: Header as one string where addresses are separated by a semi-colon.
        /// </summary>
        public string CC => string.Join(";", CCArray);

        /// <summary>
        /// The Bcc: header split from a MimeMessage to an array of strings (addresses).
        /// </summary>
        public string[] BCCArray => Message.Bcc.Cast<MailboxAddress>().Select(x => x.NameAndAddress()).ToArray();

        /// <summary>
        /// Bcc: Header as one string where addresses are separated by a semi-colon.
        /// </summary>
        public string BCC => string.Join(";", BCCArray);

        /// <summary>
        /// Get the From: address of the message.
        /// </summary>
        public string[] FromArray => Message.From.Cast<MailboxAddress>().Select(x => x.NameAndAddress()).ToArray();

        /// <summary>
        /// From: Header as one string where addresses are separated by a semi-colon.
        /// </summary>
        public string From => string.Join(";", FromArray);

        /// <summary>
        /// Clear the entire message, this clears all addresses and all attachments.
        /// </summary>
        public void Clear()
        {
            // Headers and attachments are cleared, but the text and HTML bodies remain in
            // BodyBuilder and are sent again unless they are overwritten.
            Message.From.Clear();
            Message.To.Clear();
            Message.ReplyTo.Clear();
            Message.Cc.Clear();
            Message.Bcc.Clear();
            BodyBuilder.Attachments.Clear();
        }

        /// <summary>
        /// Add one or more addresses to the From: header.
        /// </summary>
        public void AddFromAddress(string addresses)
        {
            // Null or empty input is ignored, so callers can pass optional header values without
            // checking them first.
            if (!string.IsNullOrEmpty(addresses))
            {
                Message.From.AddAddresses(addresses);
            }
        }

        /// <summary>
        /// Add one or more addresses to the To: header.
        /// </summary>
        public void AddToAddress(string addresses)
        {
            if (!string.IsNullOrEmpty(addresses))
            {
                Message.To.AddAddresses(addresses);
            }
        }

        /// <summary>
        /// Add one or more addresses to the ReplyTo: header.
        /// </summary>
        public void AddReplyToAddress(string addresses)
        {
            if (!string.IsNullOrEmpty(addresses))
            {
                Message.ReplyTo.AddAddresses(addresses);
            }
        }

        /// <summary>
        /// Add one or more addresses to the Cc: header.
        /// </summary>
        public void AddCCAddress(string addresses)
        {
            if (!string.IsNullOrEmpty(addresses))
            {
                Message.Cc.AddAddresses(addresses);
            }
        }

        /// <summary>
        /// Add one or more addresses to the Bcc: header.
        /// </summary>
        public void AddBCCAddress(string addresses)
        {
            if (!string.IsNullOrEmpty(addresses))
            {
                Message.Bcc.AddAddresses(addresses);
            }
        }

        /// <summary>
        /// Connect to the SMTP server.
        /// </summary>
        /// <param name="Server">Server name as IP or DNS resolvable name, or as server:port.</param>
        /// <param name="SecureSocketOption">SecureSocketOptions: None (plain text), Auto, SslOnConnect (SSL or TLS), StartTls, StartTlsWhenAvailable</param>
        /// <param name="Port">If <paramref name="Server"/> contains a ":" then this is ignored. Otherwise the port to connect to.</param>
        public void Connect(string Server, int SecureSocketOption = (int)SecureSocketOptions.Auto, int Port = 25)
        {
            // Trimming first keeps a padded value such as " host:587 " from carrying spaces into
            // the host or the port part.
            Server = Server.Trim();
            // A port given in Server overrides the Port argument, for example
            // "smtp.example.org:587" connects to port 587 whatever Port says.
            if (Server.IndexOf(':') > -1)
            {
                int P;
                // The text after the first colon must be an integer as a whole; "host:" or
                // "host:abc" throws before any connection attempt.
                if (!int.TryParse(Server.Substring(Server.IndexOf(':') + 1), out P))
                {
                    throw new Exception("Port part of " + Server + " is not an integer.");
                }
                Port = P;
                Server = Server.Substring(0, Server.IndexOf(':'));
            }
            // The integer is cast straight to the MailKit enum so COM callers can pass plain
            // numbers.
            SmtpClient.Connect(Server, Port, (SecureSocketOptions)SecureSocketOption);
            SecureSocketOptions = (SecureSocketOptions)SecureSocketOption;
        }

        public string SendErrorMessage { get; private set; }
        public string SendResults { get; private set; }

        /// <summary>
        /// Attaches the shared BodyBuilder's current text, HTML and attachments as the body of the
        /// given message. Any SMTP failure is turned into a false return, and its message is kept
        /// in SendErrorMessage, so a COM caller never sees an exception from this call.
        /// </summary>
        public bool Send(MimeMessage mimeMessage)
        {
            // The body is rebuilt from BodyBuilder on every send, so an earlier body of
            // mimeMessage is replaced, and calling Clear before the next Send drops the
            // attachments from later messages.
            mimeMessage.Body = BodyBuilder.ToMessageBody();
            bool IsSuccess = true;
            // Both results are reset before the attempt, so after a failure SendResults is null
            // and after a success SendErrorMessage is null.
            SendErrorMessage = null;
            SendResults = null;
            try
            {
                SendResults = SmtpClient.Send(mimeMessage);
            }
            catch (Exception X)
            {
                SendErrorMessage = X.Message;
                IsSuccess = false;
            }
            return IsSuccess;
        }

        public string AuthenticateErrorMessage { get; private set; }

        /// <summary>
        /// Authenticate a user at the SMTP server.
        /// </summary>
        /// <param name="User">User name.</param>
        /// <param name="Password">Password.</param>
        /// <returns>True if the user is authenticated at the SMTP server. False otherwise. In case of failure go for <see cref="AuthenticateErrorMessage"/>.</returns>
        public bool Authenticate(string User, string Password)
        {
            // A blank or whitespace user skips authentication and reports success, which lets
            // callers use servers that need no login through the same call sequence.
            if (string.IsNullOrWhiteSpace(User))
            {
                return true;
            }
            bool IsSuccess = true;
            // Reset only after the blank-user check, so when authentication is skipped an error
            // text from an earlier failed attempt stays readable.
            AuthenticateErrorMessage = null;
            try
            {
                // Both values are trimmed, so leading or trailing spaces can never be part of the
                // user or the password.
                SmtpClient.Authenticate(User.Trim(), Password.Trim());
            }
            catch (Exception X)
            {
                AuthenticateErrorMessage = "Authentication failed. Please check your user and password.\r\n\r\n" + X.Message;
                IsSuccess = false;
            }
            return IsSuccess;
        }

        /// <summary>
        /// Disconnect from the SMTP server.
        /// </summary>
        public void Disconnect()
        {
            // Disconnecting only when connected lets dispose run after a failed or absent
            // connection; true sends QUIT to the server first.
            if (SmtpClient.IsConnected)
            {
                SmtpClient.Disconnect(true);
            }
        }

        /// <summary>
        /// Dispose of the message and the SMTP client.
        /// </summary>
        public void _dispose()
        {
            // The order is disconnect, then dispose the client, then the message. Once done, the
            // finalizer has nothing left to clean up.
            Disconnect();
            SmtpClient.Dispose();
            Message.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Check if an email address is valid.
        /// </summary>
        /// <param name="mailAddress">A string containing an email address separated by a semi-colon which are then ALL checked.</param>
        /// <returns>If <paramref name="mailAddress"/> contains an empty address returns false. True if ALL addresses passed to <paramref name="mailAddress"/> are valid.</returns>
        public bool IsValidEmailAddress(string mailAddress)
        {
            // An empty input counts as invalid rather than as an empty list of valid addresses.
            if (string.IsNullOrEmpty(mailAddress))
            {
                return false;
            }
            // One bad piece, including an empty one from ";;" or a trailing semi-colon, makes the
            // whole string invalid.
            foreach (string s in mailAddress.Split(';'))
            {
                if (MailboxAddress.TryParse(s, out var address))
                {
                    if (!EmailValidation.EmailValidator.Validate(address.Address))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Add an attachment to the message.
        /// </summary>
        /// <param name="FileName">Absolute path of the file.</param>
        public void AddAttachment(string FileName)
        {
            BodyBuilder.Attachments.Add(FileName);
        }

        public void Dispose()
        {
            _dispose();
        }
        /// <summary>
        /// The finalizer runs the same cleanup as Dispose when neither Dispose nor _dispose was
        /// called. The client's connection may be finalized already by then, and an exception on
        /// the finalizer thread would end the process, so a failing cleanup is given up.
        /// </summary>
        ~MimeKit()
        {
            try
            {
                _dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
