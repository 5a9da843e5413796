/*
 * Plays a capture sound. The static constructor looks for Audios/Capture.wav under the application
 * base directory once, and AudioDisplay plays it asynchronously if it was found.
 */
using CmCaptureService.Model;
using System;
using System.Media;
using System.IO;

namespace CmCaptureService
{
    public class CaptureAudioDisplay : ICaptureAudioDisplay
    {
        static CaptureAudioDisplay()
        {
            _capturePlayer = null;
            var capturePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Audios", "Capture.wav");
            if (File.Exists(capturePath))
            {
                _capturePlayer = new SoundPlayer(capturePath);
            }
        }
        /// <summary>
        /// Returns true whether or not a sound was loaded; a missing file just makes the call
        /// silent.
        /// </summary>
        public bool AudioDisplay()
        {
            if (_capturePlayer != null)
            {
                _capturePlayer.Play();
            }
            return true;
        }

        private static SoundPlayer _capturePlayer;
    }
}
