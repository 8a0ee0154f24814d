// Stand-in for Mono.Android's Android.Media.ToneGenerator: the beep sounds on the device.
using StandIn;

namespace Android.Media
{
    public enum Stream
    {
        Notification = 5
    }

    public enum Tone
    {
        PropBeep = 24
    }

    public class ToneGenerator
    {
        public ToneGenerator(Stream streamType, int volume)
        {
        }

        public bool StartTone(Tone toneType)
        {
            Phone.Report("beep");
            return true;
        }

        public void Release()
        {
        }
    }
}
