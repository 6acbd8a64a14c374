/*
 * Four message states, each pinned to an explicit integer from zero to three.
 */
namespace com.quaretra.project.client.model.type
{
	public enum MessageStatus
	{
		UNCONFIRMED = 0,
		OPENED = 1,
		DELETED = 2,
		EXPIRED = 3
	}
}
