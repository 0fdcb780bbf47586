/*
 * Holds the sound control settings (volume, pan and output device GUID) and sets their starting
 * values after the base configuration constructor runs with true.
 */
using System;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using LANNONOR.Config;

namespace LANNONORSoundUI
{
    public class SoundControlsConfig : LANNONORConfig
    {
        public int Volume;
        public int Pan;
        public Guid DeviceGUID;
        public SoundControlsConfig() : base(true)
        {
            Volume = 70;
            Pan = 0;
            DeviceGUID = Guid.Empty;
        }
    }
}
