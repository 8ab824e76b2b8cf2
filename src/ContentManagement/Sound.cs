/*
 * A static sound cache. Load fills soundEffects with the background music tracks. PlaySound plays
 * a one-shot by key, and PlaySoundFromCollection picks a random key from a named list and plays
 * that. GetSoundEffectInstance creates a separate instance, looped by default, that the caller can
 * control.
 */
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Xna.Framework.Content;

namespace CrashCourse.Shared.ContentManagement
{
    internal static class Sound
    {
        private static Random random = new Random();

        private static IDictionary<string, SoundEffect> soundEffects = new Dictionary<string, SoundEffect>();
        private static IDictionary<string, List<string>> soundEffectCollections = new Dictionary<string, List<string>>();

        public static void Load(ContentManager content)
        {
            soundEffects.Add("BGM-Future-Bass", content.Load<SoundEffect>(@"Sound/BGM-Future-Bass"));
            soundEffects.Add("BGM-Chorus", content.Load<SoundEffect>(@"Sound/BGM-Chorus"));

        }

        public static bool PlaySound(string key, bool isLooping=false)
        {
            // An unknown key logs a warning and returns false instead of throwing.
            if (!soundEffects.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the soundeffect collection");
                return false;
            }

            soundEffects[key].Play();

            return true;
        }

        public static bool PlaySoundFromCollection(string key)
        {
            if (!soundEffectCollections.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the soundeffectCollection collection");
                return false;
            }

            // Next(Count) returns a value from 0 to Count − 1, so each key in the list is equally
            // likely. An empty list gives index 0, and the lookup that follows throws.
            int randomIndex = random.Next(soundEffectCollections[key].Count);
            return PlaySound(soundEffectCollections[key][randomIndex]);
        }

        public static SoundEffectInstance GetSoundEffectInstance(string key, bool playImmediately = false, bool isLooped=true)
        {
            if (!soundEffects.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the soundeffect collection");
                return null;
            }

            // Each call creates a new instance and keeps no reference to it, so the caller
            // controls its playback and lifetime.
            SoundEffectInstance soundEffectInstance = soundEffects[key].CreateInstance();
            soundEffectInstance.IsLooped = isLooped;

            if(playImmediately) { soundEffectInstance.Play(); }

            return soundEffectInstance;
        }
    }
}
