// Stand-in for the SocialConnector sharing plug-in: there is no share sheet, so a share prints what
// would be sent (text, link and the image file with its size).
using System.IO;
using UnityEngine;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            string image = File.Exists(textureUrl) ? textureUrl + " (" + new FileInfo(textureUrl).Length + " bytes)" : "none";
            Host.Print("share: " + text + " " + string.Join(" ", url.Split('\n', System.StringSplitOptions.RemoveEmptyEntries)) + " image: " + image);
        }
    }
}
