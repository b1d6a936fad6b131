/*
 * Two-state indicator switch; Off is 0, the default when unset.
 */
namespace CaltaDex {
	public enum BrivovikPrivateLabelRelRiskInd
	{
		Off, On
	}
}
