// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Set by Quit; the player's loop ends when it is.
        /// </summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;

        /// <summary>
        /// The language of the machine's UI culture, read at each call.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }
    }

    public enum SystemLanguage { English, German, French, Spanish, Portuguese, Italian, Russian, Slovak, Unknown }

    /// <summary>
    /// The Android bridge: there is no Java VM here, so it throws, as on a desktop.
    /// </summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject() => throw new NotSupportedException("No Java VM here.");
        public T Call<T>(string method, params object[] args) => throw new NotSupportedException();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T CallStatic<T>(string method, params object[] args) => throw new NotSupportedException();
        public T GetStatic<T>(string field) => throw new NotSupportedException();
    }
}
