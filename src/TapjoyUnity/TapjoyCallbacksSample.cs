/*
 * Overrides the runtime callbacks so the user ID query returns an empty string.
 */
namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {

        public override string GetFyberUserId()
        {
            return string.Empty;
        }

    }
}
