namespace System
{
    /// <summary>
    /// A process-wide random number source that is safe to use from several threads.
    /// </summary>
    public static class RandomGenerator
    {
        public static Random Default => Random.Shared;
    }
}
