/*
 * Four message kinds, each with a fixed integer value starting at zero.
 */
namespace com.quaretra.project.client.model.type
{
	public enum MessageType
	{
		CARD = 0,
		NOTICE = 1,
		EVENT = 2,
		GIFT = 3
	}
}
