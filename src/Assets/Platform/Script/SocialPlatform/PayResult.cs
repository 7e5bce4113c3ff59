namespace SocialPlatform
{
    public enum PayResultCode
    {
        AMOUNT_COMPLETED,
        AMOUNT_FAILED
    }

    /// <summary>
    /// The answer of a charge: its result and the diamonds saved.
    /// </summary>
    public class PayResult
    {
        public PayResultCode resultCode;
        public int saveNum;
        public int provideState;
    }
}
