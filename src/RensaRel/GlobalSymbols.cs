/*
 * Holds SymbolBase, a compile-time string constant for use anywhere in the code.
 */
namespace RensaRel
{
    public static class GlobalSymbols
    {
        public const string SymbolBase = "N";
    }
}
