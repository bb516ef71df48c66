namespace DeepL.Rpc.DocumentTranslation
{
    using DeepL.Models.DocumentTranslation.Formality;
    using DeepL.PB.DocumentTranslation.Common;
    using K = DeepL.PB.DocumentTranslation.Common.Formality;
    using DeepL.Models.DocumentTranslation;
    /// <summary>
    /// Converts the model formality to the wire enum.
    /// </summary>
    public class FormalityMapper
    {
        public K Map(DocTransFormality formality)
        {
            switch (formality)
            {
                case DocTransFormality.MoreFormal:
                    return K.MoreFormal;
                case DocTransFormality.MoreCasual:
                    return K.MoreCasual;
                case DocTransFormality.Neutral:
                    return K.Neutral;
                case DocTransFormality.Default:
                // Values outside the known cases fall back to Default instead of failing.
                default:
                    return K.Default;
            }
        }
    }
}
