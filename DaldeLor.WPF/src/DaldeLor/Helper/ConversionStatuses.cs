/*
 * Stages of one conversion, including failure and a pending cancel.
 */
namespace DaldeLor.Helper
{
    public enum ConversionStatuses
    {
        Queued,
        Converting,
        Completed,
        Failed,
        Cancelling
    }
}
