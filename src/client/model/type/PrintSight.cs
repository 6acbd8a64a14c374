/*
 * Six screen identifiers, numbered zero through five with explicit values.
 */
namespace com.quaretra.project.client.model.type
{
	public enum PrintSight
	{
		LOBBY = 0,
		SELECT_MUSIC = 1,
		INGAME = 2,
		RESULT = 3,
		INVENTORY = 4,
		CARD_BOOK = 5
	}
}
