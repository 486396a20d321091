namespace TapjoyUnity
{
    /// <summary>
    /// Example class to demonstrate what callbacks ad networks may need at runtime
    /// </summary>
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
