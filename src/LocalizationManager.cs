/*
 * Loads every translated string from an XML resource into per-language tables and returns text for
 * the active language. Callers pass a Unity language name to init, which rebuilds the tables
 * through initStrings and maps that name to a short code. GetText then looks strings up under that
 * code. GetApplicationSystemLanguage is a separate static helper that reports the device language.
 * The instance is created on first access to i.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class LocalizationManager
{
    public static LocalizationManager instance;

    public static LocalizationManager i
    {
        get
        {
            if (instance == null)
                instance = new LocalizationManager();
            return instance;
        }
    }


    /// <summary>
    /// Outer key is a language code from languages, inner key a string id; it stays null until init
    /// runs.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> localizedContent;
    /// <summary>
    /// Each code must match a field name on XMLLocalizedStringNode, because initStrings reads
    /// fields by these names.
    /// </summary>
    string[] languages = new string[]
    {
            "en","de","fr","es","pt","it","ru"
    };

    /// <summary>
    /// Maps Unity language names to codes; Slovak uses the English texts.
    /// </summary>
    Dictionary<string, string> unityLanguages = new Dictionary<string, string>();

    string _currentLanguage = "en";

    public LocalizationManager()
    {
        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
        unityLanguages.Add("Russian", "ru");
        unityLanguages.Add("Slovak", "en");
    }

    public void initStrings()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));

        Stream stream = new MemoryStream((Resources.Load("localized_texts/LStrings") as TextAsset).bytes, false);

        XMLLocalizedStringContainer container = serializer.Deserialize(stream) as XMLLocalizedStringContainer;
        stream.Close();

        for (int i = 0; i < languages.Length; i++)
        {
            Dictionary<string, string> current = new Dictionary<string, string>();
            string lang = languages[i];
            for (int a = 0; a < container.xmlLocalizedStringNodes.Count; a++)
            {
                // Reads the field named by the code through reflection, so lang "de" reads the
                // node's de field; an id appearing twice makes Add throw.
                object text = container.xmlLocalizedStringNodes[a].GetType().GetField(lang).GetValue(container.xmlLocalizedStringNodes[a]);
                current.Add(container.xmlLocalizedStringNodes[a].id, (string)text);
            }
            localizedContent.Add(lang, current);
        }
    }
    public static SystemLanguage GetApplicationSystemLanguage()
    {
        string systemLanguage = "English";

        // On android do this
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject jo_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject userLocale = cls_Locale.GetStatic<AndroidJavaObject>("US");
            // Asks for the language name written in US English, so a German device yields
            // "German", which matches a SystemLanguage member name.
            systemLanguage = jo_Locale.Call<string>("getDisplayLanguage", userLocale);
        }
        catch // When on PC, do this
        {
            // Any failure of the Java calls falls back to Unity's own detection.
            return Application.systemLanguage;
        }

        SystemLanguage parsedSystemLanguage = SystemLanguage.Unknown;

        try // Convert string to SystemLanguage
        {
            parsedSystemLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), systemLanguage);
        }
        catch
        {
            parsedSystemLanguage = SystemLanguage.Unknown; // If not parsed, language is unknown
        }

        return parsedSystemLanguage;
    }

    public void init(string currentLanguage)
    {
        // A fresh table is needed on each call, since initStrings uses Add and would throw on
        // duplicate language keys.
        localizedContent = new Dictionary<string, Dictionary<string, string>>();
        initStrings();
        string currentLang = "";
        // Unknown names, such as "Chinese", fall back to "en".
        if (unityLanguages.TryGetValue(currentLanguage, out currentLang))
        {
            _currentLanguage = currentLang;
        }
        else
        {
            _currentLanguage = "en";
        }
    }

    public string GetText(string ID)
    {
        try
        {
            // A missing language or a missing id both reach the catch and return an empty string.
            return localizedContent[_currentLanguage][ID];
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            return "";
        }
    }
}
