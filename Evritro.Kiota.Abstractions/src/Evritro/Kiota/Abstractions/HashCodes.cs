namespace Evritro.Kiota.Abstractions
{
    // This class makes it easier to implement compound hash codes.
    // YOU SHOULD NOT USE THIS FOR SECURITY-CRITICAL SCENARIOS. THIS HASHING ALGORITHM IS NOT CRYPTOGRAPHICALLY SECURE.
    public class HashCodes
    {
        /// <summary>
        /// Combines the hash codes for two values.
        /// </summary>
        /// <typeparam name="T1">Type of the first value.</typeparam>
        /// <typeparam name="T2">Type of the second value.</typeparam>
        /// <param name="value1">The first value to combine.</param>
        /// <param name="value2">The second value to combine.</param>
        /// <returns>Hash code combining the hash codes of the two values.</returns>
        public static int Combine<T1, T2>(T1 value1, T2 value2)
        {
            // Multiplying by the odd prime 397 keeps the combination order-sensitive: Combine(a,
            // b) and Combine(b, a) differ unless the hashes are equal. Overflow wraps, because the
            // default arithmetic is unchecked. Null counts as 0.
            int hash1 = (value1 == null ? 0 : value1.GetHashCode()) * 397;
            return hash1 ^ (value2 == null ? 0 : value2.GetHashCode());
        }

        /// <summary>
        /// Combines the hash codes for three values.
        /// </summary>
        /// <typeparam name="T1">Type of the first value.</typeparam>
        /// <typeparam name="T2">Type of the second value.</typeparam>
        /// <typeparam name="T3">Type of the third value.</typeparam>
        /// <param name="value1">The first value to combine.</param>
        /// <param name="value2">The second value to combine.</param>
        /// <param name="value3">The third value to combine.</param>
        /// <returns>Hash code combining the hash codes of the three values.</returns>
        public static int Combine<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
        {
            // Folds left: the running hash becomes the first operand, so it is multiplied by 397
            // again at each step. For four values the result is ((h1*397 ^ h2)*397 ^ h3)*397 ^ h4.
            int hash1 = Combine(value1, value2);
            return Combine(hash1, value3);
        }

        /// <summary>
        /// Combines the hash codes for four values.
        /// </summary>
        /// <typeparam name="T1">Type of the first value.</typeparam>
        /// <typeparam name="T2">Type of the second value.</typeparam>
        /// <typeparam name="T3">Type of the third value.</typeparam>
        /// <typeparam name="T4">Type of the fourth value.</typeparam>
        /// <param name="value1">The first value to combine.</param>
        /// <param name="value2">The second value to combine.</param>
        /// <param name="value3">The third value to combine.</param>
        /// <param name="value4">The fourth value to combine.</param>
        /// <returns>Hash code combining the hash codes of the four values.</returns>
        public static int Combine<T1, T2, T3, T4>(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            int hash1 = Combine(value1, value2, value3);
            return Combine(hash1, value4);
        }
    }
}
