/*
 * Nine grades ordered by difficulty, then stars, valued 0 through 8.
 */
namespace com.quaretra.project.client.model.type
{
	public enum ScoreGrade
	{
		/// <summary>
		/// Minus one lies outside the graded range.
		/// </summary>
		None = -1,
		EASY_ONE_STAR = 0,
		EASY_TWO_STAR = 1,
		EASY_THREE_STAR = 2,
		NORMAL_ONE_STAR = 3,
		NORMAL_TWO_STAR = 4,
		NORMAL_THREE_STAR = 5,
		HARD_ONE_STAR = 6,
		HARD_TWO_STAR = 7,
		HARD_THREE_STAR = 8
	}
}
