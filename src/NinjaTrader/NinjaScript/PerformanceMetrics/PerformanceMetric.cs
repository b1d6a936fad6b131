#region Using declarations
using System.ComponentModel.DataAnnotations;
using NinjaTrader.Cbi;
#endregion

//This namespace holds Performance Metric classes in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	public class PerformanceMetric : PerformanceMetricBase
	{
		/// <summary>
		/// Adds no setup; only the implicit base constructor call runs here.
		/// </summary>
		public PerformanceMetric()
		{

		}
	}
}
