/*
 * Names the two modes the quotient parser reads a value in.
 */
namespace MuseLibrary.EncodingHelpers
{
    public enum BitEncoding
    {
        Unary,
        Elias
    }
}
