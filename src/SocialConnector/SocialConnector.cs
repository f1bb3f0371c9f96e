/*
 * Static share entry points: the shorter overloads pass null for the missing url and image path,
 * and every overload ends in _Share.
 */
using UnityEngine;

namespace SocialConnector
{
    public class SocialConnector
    {
        static void _Share(string text, string url, string textureUrl)
        {
        }

        public static void Share(string text)
        {
            Share(text, null, null);
        }

        public static void Share(string text, string url)
        {
            Share(text, url, null);
        }

        public static void Share(string text, string url, string textureUrl)
        {
            _Share(text, url, textureUrl);
        }
    }
}
