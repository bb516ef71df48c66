/*
 * Shared CultureInfo values for 28 languages, each fetched by name when the class is first used.
 * GetCultureInfo returns cached read-only cultures, so a culture fetched elsewhere by the same
 * name, such as Program's GetCultureInfo("de"), equals German.
 */
namespace DeepL.Models.Localization
{
    using System.Globalization;

    /// <summary>
    /// The cultures of the languages that documents can be translated from and to.
    /// </summary>
    public static class CultureInfos
    {
        /// <summary>
        /// All fields are set in the static initializer, so a name the runtime does not know would
        /// throw CultureNotFoundException there, and every later use of the class would fail with
        /// TypeInitializationException.
        /// </summary>
        public static readonly CultureInfo Bulgarian = CultureInfo.GetCultureInfo("bg");
        public static readonly CultureInfo English = CultureInfo.GetCultureInfo("en");
        public static readonly CultureInfo French = CultureInfo.GetCultureInfo("fr");
        public static readonly CultureInfo German = CultureInfo.GetCultureInfo("de");
        public static readonly CultureInfo Japanese = CultureInfo.GetCultureInfo("ja");
        public static readonly CultureInfo Italian = CultureInfo.GetCultureInfo("it");
        public static readonly CultureInfo Spanish = CultureInfo.GetCultureInfo("es");
        /// <summary>
        /// Portuguese comes both as a neutral culture and as regional ones: "pt" is the Parent of
        /// "pt-BR" and "pt-PT", yet the three compare unequal, so code matching a target against
        /// these fields must pick the form it means.
        /// </summary>
        public static readonly CultureInfo Portuguese = CultureInfo.GetCultureInfo("pt");
        public static readonly CultureInfo PortugueseBr = CultureInfo.GetCultureInfo("pt-BR");
        public static readonly CultureInfo PortuguesePt = CultureInfo.GetCultureInfo("pt-PT");
        public static readonly CultureInfo Chinese = CultureInfo.GetCultureInfo("zh");
        public static readonly CultureInfo Polish = CultureInfo.GetCultureInfo("pl");
        public static readonly CultureInfo Dutch = CultureInfo.GetCultureInfo("nl");
        public static readonly CultureInfo Russian = CultureInfo.GetCultureInfo("ru");
        /// <summary>
        /// Likewise, "en" (English above) is the Parent of "en-US" and "en-GB", and neither of them
        /// equals it.
        /// </summary>
        public static readonly CultureInfo EnglishUs = CultureInfo.GetCultureInfo("en-US");
        public static readonly CultureInfo EnglishGb = CultureInfo.GetCultureInfo("en-GB");
        public static readonly CultureInfo Czech = CultureInfo.GetCultureInfo("cs");
        public static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da");
        public static readonly CultureInfo Greek = CultureInfo.GetCultureInfo("el");
        public static readonly CultureInfo Estonian = CultureInfo.GetCultureInfo("et");
        public static readonly CultureInfo Finnish = CultureInfo.GetCultureInfo("fi");
        public static readonly CultureInfo Hungarian = CultureInfo.GetCultureInfo("hu");
        public static readonly CultureInfo Lithuanian = CultureInfo.GetCultureInfo("lt");
        public static readonly CultureInfo Latvian = CultureInfo.GetCultureInfo("lv");
        public static readonly CultureInfo Romanian = CultureInfo.GetCultureInfo("ro");
        public static readonly CultureInfo Slovak = CultureInfo.GetCultureInfo("sk");
        public static readonly CultureInfo Slovenian = CultureInfo.GetCultureInfo("sl");
        public static readonly CultureInfo Swedish = CultureInfo.GetCultureInfo("sv");
    }
}
