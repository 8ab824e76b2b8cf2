/*
 * A static text table. LoadLanguage reads Content/Languages/<language>.txt, one key=value line
 * each, and GetString returns the value of a key in that language. ChangeLanguage switches to the
 * other language. WrapText breaks a text between words so that no line is wider than a width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.ContentManagement
{
    internal static class Text
    {
        public static string DefaultLanguage { get; } = "English";
        private static string otherLanguage = "German";

        public static string CurrentLanguage { get; private set; }

        private static IDictionary<string, string> strings = new Dictionary<string, string>();

        public static void LoadLanguage(string language)
        {
            strings.Clear();
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(Path.Combine("Content", "Languages", language + ".txt"))))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                    }
                }
            }
            CurrentLanguage = language;
        }

        public static string GetString(string key)
        {
            // An unknown key logs a warning and gives the key back, so the screen still draws.
            if (!strings.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the text collection");
                return key;
            }

            return strings[key];
        }

        public static void ChangeLanguage()
        {
            LoadLanguage(CurrentLanguage == DefaultLanguage ? otherLanguage : DefaultLanguage);
        }

        /// <summary>
        /// A single word wider than maxLineWidth keeps a line of its own.
        /// </summary>
        public static string WrapText(SpriteFont font, string text, float maxLineWidth)
        {
            StringBuilder wrapped = new StringBuilder();
            string line = "";
            foreach (string word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string longerLine = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && font.MeasureString(longerLine).X > maxLineWidth)
                {
                    wrapped.Append(line).Append('\n');
                    longerLine = word;
                }
                line = longerLine;
            }
            return wrapped.Append(line).ToString();
        }
    }
}
