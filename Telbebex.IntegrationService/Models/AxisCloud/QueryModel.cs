using System;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

using Telbebex.IntegrationService.Enums.AxisCloud;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Query model data.
    /// </summary>
    public class QueryModel
    {
        /// <summary>
        /// Query model ctor with parameter.
        /// <para>
        /// QueryModel constructor.
        /// </para>
        /// </summary>
        /// <param name="axisCloudQuery">
        /// Query string.
        /// </param>
        public QueryModel(string axisCloudQuery)
        {
            // Anything before the first "Action" is dropped, so a request line or path prefix in
            // front of it is ignored. The match is case-sensitive.
            int index = axisCloudQuery.IndexOf("Action");

            if (index > -1)
            {
                // The placeholder base URI only gives ParseQueryString a valid Uri to parse; its
                // host and path are never used. Values come back URL-decoded.
                NameValueCollection queryNameValueCollection = new Uri("https://service.example/Android/index.php?"
                    + axisCloudQuery.Substring(index)).ParseQueryString();
                // A missing Action key makes Get return null and Replace then throws. Enum.Parse
                // is case-sensitive and throws on any name not in EActionType. Spaces become
                // underscores before the lookup.
                Request = (EActionType)Enum.Parse(typeof(EActionType), queryNameValueCollection.Get("Action").Replace(" ", "_"));
                // The key parameter is used as the user name, and Id as the password.
                UserName = queryNameValueCollection.Get("key");
                Password = queryNameValueCollection.Get("Id");
                // Get returns null for any key that is absent, so OperationData and the serial
                // number may be null.
                OperationData = queryNameValueCollection.Get("OperationData");
                FiscalDeviceSerialNumber = queryNameValueCollection.Get("FiscalDeviceSn");
            }
            else
            {
                // Thrown when the text contains no "Action" at all.
                throw new Exception("Incorrect AxisCloud query!!!");
            }
        }

        /// <summary>
        /// Property for accessing the request from axis cloud app.
        /// <para>
        /// Get method.
        /// </para>
        /// </summary>
        public EActionType Request { get; private set; }

        /// <summary>
        /// Property for accessing the user name from axis cloud app.
        /// <para>
        /// Get method.
        /// </para>
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Property for accessing the password from axis cloud app.
        /// <para>
        /// Get method.
        /// </para>
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Property for accessing the operation data from axis cloud app.
        /// <para>
        /// Get method.
        /// </para>
        /// </summary>
        public string OperationData { get; private set; }

        /// <summary>
        /// Property for accessing the fiscal device serial number.
        /// <para>
        /// Get method.
        /// </para>
        /// </summary>
        public string FiscalDeviceSerialNumber { get; private set; }


        /// <summary>
        /// Method for reading string data from a network stream.
        /// <para>
        /// Returns the the strings converted from the NetworkStream.
        /// </para>
        /// </summary>
        /// <param name="networkStream">
        /// NetworkStream.
        /// </param>
        public string GetStringData(NetworkStream networkStream)
        {
            // Reads in 1024-byte chunks; the message length is not limited by the buffer size.
            byte[] data = new byte[1024];

            using (MemoryStream queryMemoryStream = new MemoryStream())
            {
                int bytesRead;
                do
                {
                    // Read blocks until at least one byte arrives or the connection closes, and
                    // returns 0 at close.
                    bytesRead = networkStream.Read(data, 0, data.Length);
                    queryMemoryStream.Write(data, 0, bytesRead);
                }
                while (bytesRead > 0 && (networkStream.DataAvailable == true || !IsComplete(Encoding.UTF8.GetString(queryMemoryStream.ToArray()))));

                // NUL characters are stripped from the decoded text before it is returned.
                return Encoding.UTF8.GetString(queryMemoryStream.ToArray(), 0, (int)queryMemoryStream.Length).Replace("\0", "");
            }
        }

        /// <summary>
        /// Method for checking that a request read so far is whole.
        /// <para>
        /// Returns true when the HTTP headers have ended and the body holds as many bytes as
        /// their Content-Length names, so a request sent in several TCP segments is read on.
        /// </para>
        /// </summary>
        /// <param name="request">
        /// The request text read so far.
        /// </param>
        internal static bool IsComplete(string request)
        {
            Match headersEnd = Regex.Match(request, @"\r?\n\r?\n");
            if (!headersEnd.Success)
            {
                return false;
            }

            Match contentLength = Regex.Match(request.Substring(0, headersEnd.Index), @"^Content-Length:\s*(\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return !contentLength.Success
                || Encoding.UTF8.GetByteCount(request.Substring(headersEnd.Index + headersEnd.Length)) >= long.Parse(contentLength.Groups[1].Value);
        }
    }
}
