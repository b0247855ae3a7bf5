namespace Common
{
    /// <summary>
    /// Debug output: what is written goes to the debugger's output, not to the player.
    /// </summary>
    public static class MyDebug
    {
        public static void WriteLine(object value)
        {
            System.Diagnostics.Debug.WriteLine(value);
        }
    }
}
