/*
 * Holds one platform's key and secret for XML serialization, with each field written as an
 * attribute. The parameterless constructor, which XmlSerializer needs to create instances,
 * defaults to Android with empty strings. The other constructor sets all three fields as given.
 */
using System;
using System.Xml.Serialization;

namespace DTDEditor
{
    [Serializable]
    public class DTDCredentials
    {
        [XmlAttribute("platform")]
        public DTDPlatform Platform;

        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("secret")]
        public string Secret;

        public DTDCredentials()
        {
            Platform = DTDPlatform.Android;
            Key = string.Empty;
            Secret = string.Empty;
        }

        public DTDCredentials(DTDPlatform platform, string key, string secret)
        {
            Platform = platform;
            Key = key;
            Secret = secret;
        }
    }
}
