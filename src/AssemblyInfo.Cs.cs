/*
 * Exposes internal types to the DocumentTranslation.Tests assembly; the empty class has no
 * behavior.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DocumentTranslation.Tests")]

namespace DeepL.Rpc.DocumentTranslation
{
    internal class AssemblyInfo
    {
    }
}
