/*
 * Loads songs and sound effects once and plays them on a timeline driven by game time. Init fills
 * three static lists that every SoundEngine instance shares. AddToPlaylist queues an entry with a
 * start and end time, resolving looping entries to a Song and all others to a SoundEffect by name.
 * Update, called with each frame's GameTime, starts the entries that are due and drops expired
 * ones, and StopAll halts running effects. Init must run before AddToPlaylist, which uses Songs
 * and Playlist without checking them for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Brarovan
{
    public class SoundEngine
    {
        /// <summary>
        /// These lists are static, so all instances share them. A second Init call replaces them
        /// and discards anything already queued.
        /// </summary>
        public static List<SoundEffect> SoundEffects;
        public static List<Song> Songs;
        public static List<PlaylistItem> Playlist;
        
        public void Init(ContentManager contentManager)
        {
            // Load all sound effects.
            
            SoundEffects = new List<SoundEffect>();
            // Song order matters because AddToPlaylist maps names to fixed indices 0 to 3.
            // Inserting or reordering a Load here changes which song each name plays.
            Songs = new List<Song>();
            Songs.Add(contentManager.Load<Song>("Sounds\\Story"));
            Songs.Add(contentManager.Load<Song>("Sounds\\nodens-field-song"));
            Songs.Add(contentManager.Load<Song>("Sounds\\heroism"));
            Songs.Add(contentManager.Load<Song>("Sounds\\market"));
            // Each effect's Name is set to the key AddToPlaylist searches for. Names must stay
            // unique, because SingleOrDefault throws when two effects match.
            var aircut = contentManager.Load<SoundEffect>("Sounds\\aircut"); aircut.Name = "aircut";
            SoundEffects.Add(aircut);

            var arrow = contentManager.Load<SoundEffect>("Sounds\\arrow"); arrow.Name = "arrow";
            SoundEffects.Add(arrow);
            var menu3 = contentManager.Load<SoundEffect>("Sounds\\menu3"); menu3.Name = "menu3";
            SoundEffects.Add(menu3);
            var coins = contentManager.Load<SoundEffect>("Sounds\\coins"); coins.Name = "coins";
            SoundEffects.Add(coins);
            var equip = contentManager.Load<SoundEffect>("Sounds\\equip"); equip.Name = "equip";
            SoundEffects.Add(equip);
            var strike1 = contentManager.Load<SoundEffect>("Sounds\\strike1"); strike1.Name = "strike1";
            SoundEffects.Add(strike1);
            var fanfare = contentManager.Load<SoundEffect>("Sounds\\fanfare"); fanfare.Name = "fanfare";
            SoundEffects.Add(fanfare);
            var dog_growl = contentManager.Load<SoundEffect>("Sounds\\dog_growl"); dog_growl.Name = "dog_growl";
            SoundEffects.Add(dog_growl);
            var dog_grunt = contentManager.Load<SoundEffect>("Sounds\\dog_grunt"); dog_grunt.Name = "dog_grunt";
            SoundEffects.Add(dog_grunt);
            var bear = contentManager.Load<SoundEffect>("Sounds\\bear"); bear.Name = "bear";
            SoundEffects.Add(bear);
            var king = contentManager.Load<SoundEffect>("Sounds\\king"); king.Name = "king";
            SoundEffects.Add(king);
            var sheep = contentManager.Load<SoundEffect>("Sounds\\sheep"); sheep.Name = "sheep";
            SoundEffects.Add(sheep);
            var eagle = contentManager.Load<SoundEffect>("Sounds\\Eagle2"); eagle.Name = "Eagle2";
            SoundEffects.Add(eagle);
            var applause = contentManager.Load<SoundEffect>("Sounds\\Applause"); applause.Name = "Applause";
            SoundEffects.Add(applause);
            var rat = contentManager.Load<SoundEffect>("Sounds\\Rat"); rat.Name = "Rat";
            SoundEffects.Add(rat);
            var chest = contentManager.Load<SoundEffect>("Sounds\\Chest"); chest.Name = "Chest";
            SoundEffects.Add(chest);
            var drop = contentManager.Load<SoundEffect>("Sounds\\drop"); drop.Name = "drop";
            SoundEffects.Add(drop);
            Playlist = new List<PlaylistItem>();
        }

        public void AddToPlaylist(string soundName, TimeSpan start, TimeSpan end, bool loop, float volume = 1.0f)
        {
            
            // Strips the folder prefix, so callers may pass either Sounds\coins or coins.
            string rippedName = soundName.Replace("Sounds\\", string.Empty);
            
            PlaylistItem item = new PlaylistItem() { EndTime = end, Loop = loop, StartTime = start};
            
            // Looping entries are treated as music and matched by name to a Song. They are queued
            // without ever consulting SoundEffects.
            if (loop)
            {
                switch (rippedName)
                {
                    case "Story":
                        item.Song = Songs[0];
                        break;
                    case "nodens-field-song":
                        item.Song = Songs[1];
                        break;
                    case "heroism":
                        item.Song = Songs[2];
                        break;
                    case "market":
                        item.Song = Songs[3];
                        break;
                }                
                Playlist.Add(item);
                return;
            }
       
            item.Volume = volume;
           
            // Tries the name as given first, then the stripped name. For Sounds\coins the first
            // lookup finds nothing and the second matches coins. If neither matches, the method
            // returns without queuing anything.
            var sound = SoundEffects.SingleOrDefault(p => p.Name == soundName);
            if (sound == null)
            {
                sound = SoundEffects.SingleOrDefault(p => p.Name == rippedName);
                if (sound == null)
                    return;
            }

            item.Sound = sound;
            
            Playlist.Add(item);

        }

        public void Update(GameTime gametime)
        {
            if (Playlist == null || Playlist.Count == 0)
                return;

            // An entry is due when it is not yet playing and its StartTime is at or before the
            // total game time. ToList takes a snapshot before any entry is changed.
            var startList = Playlist.Where(p => !p.IsPlaying && p.StartTime <= gametime.TotalGameTime).ToList();
            foreach(var entry in startList)
            {
                // A looping entry first stops every running sound-effect instance while keeping
                // the playlist. It then plays its Song through MediaPlayer, which replaces
                // whatever song was playing.
                if (entry.Loop)
                {
                    StopAll(false);
                    MediaPlayer.Play(entry.Song);
                    entry.IsPlaying = true;
                }
                else
                {
                    // Each one-shot gets its own SoundEffectInstance, which is stored on the entry
                    // so StopAll can stop it later. Setting IsPlaying keeps the next Update from
                    // starting it again.
                    SoundEffectInstance instance = entry.Sound.CreateInstance();
                    instance.IsLooped = entry.Loop;
                    instance.Volume = entry.Volume;
                    instance.Play();
                    entry.IsPlaying = true;
                    entry.SoundInstance = instance;
                }
            }

            // Entries that started and whose EndTime has passed are removed: a song stops
            // MediaPlayer and a one-shot's instance is released. The query is copied to a list
            // first because removing from Playlist while enumerating it would throw.
            var endList = Playlist.Where(p => p.IsPlaying && p.EndTime < gametime.TotalGameTime).ToList();
            foreach (var entry in endList)
            {
                if (entry.Loop)
                    MediaPlayer.Stop();
                else
                    entry.SoundInstance.Dispose();
                Playlist.Remove(entry);
            }
        }

        /// <summary>
        /// Stops only the stored SoundEffectInstances and leaves MediaPlayer music running. With
        /// clearAlso false, the entries and their IsPlaying flags remain, so entries that already
        /// started are not restarted.
        /// </summary>
        public void StopAll(bool clearAlso = true)
        {
            if (Playlist == null)
                return;

            foreach (var sound in Playlist)
            {
                if (sound.SoundInstance != null)
                    sound.SoundInstance.Stop();
            }
            if (clearAlso)
                Playlist.Clear();
        }
    }
}
