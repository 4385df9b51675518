/*
 * Delivery states of a payment message, from not sent through billed or failed.
 */
namespace mp
{
	public enum MessageStatus
	{
		NotSent = 0,
		Pending = 1,
		Billed = 2,
		Failed = 3
	}
}
