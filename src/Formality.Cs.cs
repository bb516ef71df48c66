/*
 * Converts the model's formality setting into the gRPC Formality enum used in translation
 * requests. Default and any value not listed map to the wire Default, so the method never throws.
 */
namespace DeepL.Rpc.DocumentTranslation
{
    using DeepL.Models.DocumentTranslation.Formality;
    using DeepL.PB.DocumentTranslation.Common;
    using GrpcFormality = DeepL.PB.DocumentTranslation.Common.Formality;
    using DeepL.Models.DocumentTranslation;
    public class FormalityMapper
    {
        public GrpcFormality Map(DocTransFormality formality)
        {
            switch (formality)
            {
                case DocTransFormality.MoreFormal:
                    return GrpcFormality.MoreFormal;
                case DocTransFormality.MoreCasual:
                    return GrpcFormality.MoreCasual;
                case DocTransFormality.Neutral:
                    return GrpcFormality.Neutral;
                case DocTransFormality.Default:
                default:
                    return GrpcFormality.Default;
            }
        }
    }
}
