/*
 * Holds one scheduled playback entry: either a Song for looping music or a SoundEffect with the
 * instance created when it starts. It also carries start and end game times, a volume, and the
 * IsPlaying flag that SoundEngine sets.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace Brarovan
{
    public class PlaylistItem
    {
        public SoundEffect Sound { get; set; }
        public Song Song { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public bool Loop { get; set; }
        public bool IsPlaying { get; set; }
        public float Volume { get; set; }
        public SoundEffectInstance SoundInstance { get; set; }

        public PlaylistItem()
        {
            IsPlaying = false;          
        }
    }
}
