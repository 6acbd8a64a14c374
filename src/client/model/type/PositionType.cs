/*
 * Three position kinds, numbered zero through two in declared order.
 */
namespace com.quaretra.project.client.model.type
{
	public enum PositionType
	{
		VOCAL = 0,
		DANCE = 1,
		RHYTHM = 2
	}
}
