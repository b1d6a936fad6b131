/*
 * Three dot choices; Last_Ten is 0 and thus the default value.
 */
namespace CaltaDex {
	public enum BrivovikPrivateLabelDotsOption
	{
		Last_Ten, All, Off
	}
}
