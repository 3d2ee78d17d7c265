using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds scene ss3, then plays each line of standard input as frames and prints a
/// status line after it. A line holds key names and Horizontal=VALUE, held for the number of frames
/// that ends it (1 where none is given); "wait N" plays N frames with no keys.
/// </summary>
static class Program
{
    static void Main()
    {
        Ss3.Open();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            int frames = 1;
            float horizontal = 0;
            var keys = new List<KeyCode>();
            string unknown = null;
            for (int i = 0; i < words.Length && unknown == null; i++)
            {
                string word = words[i];
                if (i == words.Length - 1 && int.TryParse(word, out int count) && count > 0)
                {
                    frames = count;
                }
                else if (word.StartsWith("Horizontal=") && float.TryParse(word.Substring(11), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    horizontal = value;
                }
                else if (Array.IndexOf(Enum.GetNames<KeyCode>(), word) >= 0)
                {
                    keys.Add(Enum.Parse<KeyCode>(word));
                }
                else if (!(i == 0 && word == "wait" && words.Length == 2))
                {
                    unknown = word;
                }
            }
            if (unknown != null)
            {
                Console.WriteLine("error: unknown word '" + unknown + "', line skipped");
                continue;
            }
            Ss3.Play(frames, horizontal, keys.ToArray());
            Console.WriteLine(Ss3.Status());
        }
    }
}
