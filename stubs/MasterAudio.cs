// Stand-in for the Master Audio sound plug-in (DarkTonic.MasterAudio.MasterAudio): there is no sound
// device, so playing a sound prints "sound: NAME" at the time it would be heard.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            if (delaySoundTime > 0) Host.After(delaySoundTime, null, () => Host.Print("sound: " + sType));
            else Host.Print("sound: " + sType);
        }
    }
}
