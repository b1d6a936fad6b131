/*
 * Alert choices numbered 0–7, so combinations equal ORed parts: Text_Email=5=Text(1)|Email(4).
 */
namespace CaltaDex {
	public enum BrivovikPrivateLabelAlertEnum
	{
		Off, Text, Sound, Text_Sound, Email, Text_Email, Sound_Email, All
	}
}
