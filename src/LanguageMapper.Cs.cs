/*
 * Converts between CultureInfo values and the wire TranslationLanguage in both directions, using
 * one static table. The forward direction supplies target and source languages for requests, and
 * the reverse turns a detected language from a status back into a culture. An unmatched value
 * throws DocumentTranslationException with UnsupportedSourceLanguage in either direction.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DeepL.Models.DocumentTranslation;
    using DeepL.Models.Localization;
    using DeepL.PB.DocumentTranslation.Common;
    using DeepL.Utilities;
    using T = DeepL.PB.DocumentTranslation.Common.TranslationLanguage;

    /// <summary>
    /// Maps between gRPC language codes and cultures
    /// </summary>
    internal sealed class LanguageMapper : Mapper<CultureInfo, TranslationLanguage>
    {
        /// <summary>
        /// Keys compare by CultureInfo equality and must all be distinct, otherwise the initializer
        /// throws ArgumentException when the type is first used; every value is also distinct,
        /// which the reverse lookup relies on.
        /// </summary>
        private static readonly IReadOnlyDictionary<CultureInfo, T> dict =
            new Dictionary<CultureInfo, T>
            {
                { CultureInfos.Bulgarian, T.Bulgarian },
                { CultureInfos.English, T.English },
                { CultureInfos.French, T.French},
                { CultureInfos.German, T.German },
                { CultureInfos.Japanese, T.Japanese},
                { CultureInfos.Italian, T.Italian },
                { CultureInfos.Spanish, T.Spanish },
                { CultureInfos.Portuguese, T.Portuguese },
                { CultureInfos.PortugueseBr, T.PortugueseBrazilian },
                { CultureInfos.PortuguesePt, T.PortuguesePortugal },
                { CultureInfos.Chinese, T.Chinese },
                { CultureInfos.Polish, T.Polish },
                { CultureInfos.Dutch, T.Dutch},
                { CultureInfos.Russian, T.Russian},
                { CultureInfos.EnglishUs, T.EnglishUs},
                { CultureInfos.EnglishGb, T.EnglishBritish},
                { CultureInfos.Czech, T.Czech},
                { CultureInfos.Danish, T.Danish},
                { CultureInfos.Greek, T.Greek},
                { CultureInfos.Estonian, T.Estonian},
                { CultureInfos.Finnish, T.Finnish},
                { CultureInfos.Hungarian, T.Hungarian},
                { CultureInfos.Lithuanian, T.Lithuanian},
                { CultureInfos.Latvian, T.Latvian},
                { CultureInfos.Romanian, T.Romanian},
                { CultureInfos.Slovak, T.Slovak},
                { CultureInfos.Slovenian, T.Slovenian},
                { CultureInfos.Swedish, T.Swedish}
            };

        #region Overrides of Mapper<CultureInfo,TranslationLanguage>

        public override TranslationLanguage Map(CultureInfo value)
        {
            // An exact match wins, so a listed regional culture keeps its own entry instead of its
            // parent's.
            if (dict.TryGetValue(value, out var original))
            {
                return original;
            }

            // The fallback goes up one level only: an unlisted specific culture uses its parent's
            // entry, while a neutral culture, whose parent is the invariant culture, skips this
            // step and throws.
            if (!value.IsNeutralCulture && dict.TryGetValue(value.Parent, out var neutral))
            {
                return neutral;
            }

            throw new DocumentTranslationException(DocumentErrorKind.UnsupportedSourceLanguage);
        }

        /// <summary>
        /// Linear search for the first key with this value. Since each value appears once the
        /// result is unique, and an unlisted value gives null and throws.
        /// </summary>
        public CultureInfo Map(T value)
        {
            return dict
                  .Where(pair => pair.Value == value)
                  .Select(pair => pair.Key)
                  .FirstOrDefault() ??
                   throw new DocumentTranslationException(DocumentErrorKind.UnsupportedSourceLanguage);
        }

        #endregion
    }
}
