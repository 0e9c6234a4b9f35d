/*
 * Pairs an integer version with a signature string, both as public mutable fields.
 */
namespace MIVEFEN.F260.Cryptography
{
    public struct SignedVersion
    {
        public int    v;
        public string sig;
    }
}
