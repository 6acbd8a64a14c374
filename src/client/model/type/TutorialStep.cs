/*
 * Two tutorial steps numbered from zero, with NONE set to minus one.
 */
namespace com.quaretra.project.client.model.type
{
	public enum TutorialStep
	{
		NONE = -1,
		AUTOSYNC_PLAY = 0,
		PROFILE_SETTING = 1
	}
}
