/*
 * Three scenario choices; RiskOfRuin is 0 and thus the default.
 */
namespace RiskofRuinExt {
	public enum BrivovikScenarioRR
	{
		RiskOfRuin,
		RiskPerTrade,
		UnitsPerTrade
	}
}
