/*
 * Lesson kinds. NONE is zero, so the default value means no lesson.
 */
namespace Briletec
{
	public enum LessonType
	{
		NONE,
		FIRST_SPOT,
		UPGRADE_FISH,
		SECOND_SPOT,
		TACKLE_BOX,
		THIRD_SPOT,
		SHIP,
		BOOSTER_SONAR,
		BOOSTER_DYNAMITE,
		BOOSTER_SUPERPULL,
		BOOSTER_SLOWMO,
		OPTIONAL_UPGRADE
	}
}
