/*
 * Two-state switch; On is 0, so an unset value means On.
 */
namespace CaltaDex {
	public enum BrivovikPrivateLabelDartsOption
	{
		On, Off
	}
}
