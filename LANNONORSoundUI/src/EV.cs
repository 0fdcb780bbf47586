/*
 * Forwards queue and playback callbacks to the SoundControls in oControl. Four of them call its
 * Invoke with a SoundEventHandler for SoundEvent and a fixed upper-case code such as
 * "ONQUEUEDONE"; the add and file-start callbacks do nothing.
 */
using LANNONOR.Sound;

namespace LANNONORSoundUI
{
    public class EV : IwwLANNONORDirectSoundEvents
    {
        /// <summary>
        /// Must be set before callbacks arrive; while it is null, every callback returns without
        /// reporting anything.
        /// </summary>
        public SoundControls oControl;

        public void OnAdd()
        {
        }

        public void OnFileStart()
        {
        }

        public void OnQueueDone()
        {
            if (oControl != null)
            {
                oControl.Invoke(new SoundControls.SoundEventHandler(oControl.SoundEvent), new object[] { "ONQUEUEDONE" });
            }
        }

        public void OnQueueStart()
        {
            if (oControl != null)
            {
                oControl.Invoke(new SoundControls.SoundEventHandler(oControl.SoundEvent), new object[] { "ONQUEUESTART" });
            }
        }

        public void OnStartPlaying()
        {
            if (oControl != null)
            {
                oControl.Invoke(new SoundControls.SoundEventHandler(oControl.SoundEvent), new object[] { "ONSTARTPLAYING" });
            }
        }

        public void OnStopPlaying()
        {
            if (oControl != null)
            {
                oControl.Invoke(new SoundControls.SoundEventHandler(oControl.SoundEvent), new object[] { "ONSTOPPLAYING" });
            }
        }
    }
}
