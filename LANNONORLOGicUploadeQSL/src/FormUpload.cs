using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace LANNONOR.FormUpload
{
    /// <summary>
    /// Posts form fields and files as multipart/form-data.
    /// </summary>
    public static class FormUpload
    {
        /// <summary>
        /// A file field: its bytes, the file name sent for it and its content type.
        /// </summary>
        public class FileParameter
        {
            public FileParameter(byte[] data, string fileName, string contentType)
            {
                Data = data;
                FileName = fileName;
                ContentType = contentType;
            }

            public byte[] Data { get; }
            public string FileName { get; }
            public string ContentType { get; }
        }

        /// <summary>
        /// Posts each parameter as one part: a FileParameter as a file, anything else as its text.
        /// </summary>
        public static HttpWebResponse MultipartFormDataPost(string uri, string userAgent, Dictionary<string, object> postParameters)
        {
            string boundary = "----------" + Guid.NewGuid().ToString("N");
            byte[] body = GetMultipartFormData(postParameters, boundary);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.UserAgent = userAgent;
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return (HttpWebResponse)request.GetResponse();
        }

        static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            Encoding encoding = Encoding.UTF8;
            using (MemoryStream body = new MemoryStream())
            {
                foreach (KeyValuePair<string, object> parameter in postParameters)
                {
                    string header = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + parameter.Key + "\"";
                    FileParameter file = parameter.Value as FileParameter;
                    byte[] data;
                    if (file != null)
                    {
                        header += "; filename=\"" + file.FileName + "\"\r\nContent-Type: " + file.ContentType;
                        data = file.Data;
                    }
                    else
                    {
                        data = encoding.GetBytes(Convert.ToString(parameter.Value));
                    }
                    byte[] head = encoding.GetBytes(header + "\r\n\r\n");
                    body.Write(head, 0, head.Length);
                    body.Write(data, 0, data.Length);
                    body.Write(encoding.GetBytes("\r\n"), 0, 2);
                }
                byte[] tail = encoding.GetBytes("--" + boundary + "--\r\n");
                body.Write(tail, 0, tail.Length);
                return body.ToArray();
            }
        }
    }
}
