/*
 * Fetches a small XML index over HTTP and returns the base URLs listed under
 * Pyrometer/Firmware/Links. Get downloads the index through DownloadFileWithRedirect and
 * deserializes it into DownloadLinks. Any failure becomes an empty array, which the updater
 * reports as no internet.
 */
namespace CompactPlusConnect.FirmwareUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Xml.Serialization;


    [Serializable]
    public class DownloadLinks
    {
        public PyrometerSection Pyrometer;

        /// <summary>
        /// A non-HTTP URL makes DownloadFileWithRedirect return null. The MemoryStream constructor
        /// then throws, and the catch turns that into the empty array too.
        /// </summary>
        public static string[] Get(string dowloadLinksUrl)
        {
            try
            {
                // This setting is process-wide, and it replaces the enabled protocols rather than
                // adding to them.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                MemoryStream stream = new MemoryStream(DownloadFileWithRedirect(dowloadLinksUrl));

                XmlSerializer serializer = new XmlSerializer(typeof(DownloadLinks));
                DownloadLinks returnValue = (DownloadLinks)serializer.Deserialize(stream);
                stream.Close();
                return returnValue.Pyrometer.Firmware.Links;
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
        
        /// <summary>
        /// Follows redirects and buffers the whole response body in memory. An HTTP error status
        /// surfaces as a WebException from GetResponse.
        /// </summary>
        public static byte[] DownloadFileWithRedirect(string url)
        {
            var request = WebRequest.Create(url);
            if (request is HttpWebRequest)
            {
                HttpWebRequest httpRequest = (HttpWebRequest)request;

                httpRequest.AllowAutoRedirect = true;
                httpRequest.Method = "GET";

                using (HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }
            }
            return null;
        }

        [Serializable]
        public class PyrometerSection
        {
            public FirmwareSection Firmware;
        }

        [Serializable]
        public class FirmwareSection
        {
            public string[] Links;
        }
    }
}
