using System.Collections.Generic;
using System.Drawing;

namespace LANNONORSoundUI.My.Resources
{
    /// <summary>
    /// The images of SoundControls, embedded from Resources/*.png (blank placeholders). Each is
    /// loaded once, so a button's image can be told by reference.
    /// </summary>
    internal static class SoundControlResource
    {
        static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

        static Bitmap Get(string name)
        {
            lock (images)
            {
                if (!images.TryGetValue(name, out Bitmap image))
                    images.Add(name, image = new Bitmap(typeof(SoundControlResource).Assembly.GetManifestResourceStream("LANNONORSoundUI.Resources." + name + ".png")));
                return image;
            }
        }

        internal static Bitmap up => Get("up");
        internal static Bitmap down => Get("down");
        internal static Bitmap Speaker18 => Get("Speaker18");
        internal static Bitmap Speaker_mute18 => Get("Speaker_mute18");
        internal static Bitmap vline15 => Get("vline15");
        internal static Bitmap SkipFwd => Get("SkipFwd");
        internal static Bitmap pause => Get("pause");
        internal static Bitmap _stop => Get("_stop");
        internal static Bitmap _NEXT => Get("_NEXT");
    }
}
