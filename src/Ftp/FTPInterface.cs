namespace AlvoDor.Ftp
{
    /// <summary>
    /// BOTH names a mode showing the local and remote sides together.
    /// </summary>
    public enum FtpFormFormat
    {
        LOCAL,
        REMOTE,
        BOTH,
    }
    /// <summary>
    /// Represents a method that returns nothing no parameters.
    /// </summary>
    public interface Runnable
    {
        /// <summary>
        /// The function to run.
        /// </summary>
        void Run();
    }
}
