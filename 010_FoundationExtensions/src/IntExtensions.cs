/*
 * Wraps an integer into 0 to modulo-1 for positive modulo, so -1 modulo 3 gives (-1 + 3) % 3 = 2.
 */
namespace Foundation.Extensions
{
    public static class IntExtensions
    {
        public static int Modulo(this int integer, int modulo)
        {
            return (integer % modulo + modulo) % modulo;
        }
    }

}
