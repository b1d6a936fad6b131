// Does NinjaTrader's part with an indicator, and no more: reads bars from a CSV file (time, open,
// high, low, close, one a line), moves the named indicator through its states, hands it the bars
// one by one and prints what it drew and plotted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;

/// <summary>
/// Runs one of two indicators over bars from a CSV file and prints what it drew and plotted. Main
/// checks both arguments and parses every line before it creates any indicator, so a bad file stops
/// the run with exit code 1 and nothing is computed. The indicator is then stepped through
/// SetDefaults, Configure and DataLoaded. Historical is set only after those succeed, and the bars
/// are handed over in file order.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 2 || (args[0] != "CynoRa" && args[0] != "BrivovikRiskOfRuin"))
        {
            Console.Error.WriteLine("usage: Example <CynoRa|BrivovikRiskOfRuin> <bars.csv>");
            return 2;
        }

        List<double[]> bars = new List<double[]>();
        List<DateTime> times = new List<DateTime>();
        int lineNumber = 0;
        foreach (string line in File.ReadLines(args[1]))
        {
            lineNumber++;
            string[] fields = line.Split(',');
            double[] prices = new double[4];
            DateTime time = default(DateTime);
            // A line needs exactly five comma-separated fields, parsed with the invariant culture,
            // so a header line, a decimal comma or a quoted field fails here and stops the whole
            // run.
            bool good = fields.Length == 5 && DateTime.TryParse(fields[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
            for (int i = 0; good && i < 4; i++)
                good = double.TryParse(fields[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out prices[i]);
            if (!good)
            {
                Console.Error.WriteLine(args[1] + ": line " + lineNumber + " is not a bar (time,open,high,low,close): " + line);
                return 1;
            }
            times.Add(time);
            bars.Add(prices);
        }

        Indicator indicator = args[0] == "CynoRa"
            ? new NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa()
            : new NinjaTrader.NinjaScript.Indicators.CynoRa.BrivovikRiskOfRuin();
        // Only these three calls are guarded: an UnauthorizedAccessException, which a refused
        // licence throws, is reported and gives exit code 1. Any other exception ends the program
        // unhandled.
        try
        {
            indicator.SetState(State.SetDefaults);
            indicator.SetState(State.Configure);
            indicator.SetState(State.DataLoaded);
        }
        catch (UnauthorizedAccessException refused)
        {
            Console.WriteLine(refused.Message);
            return 1;
        }

        indicator.SetState(State.Historical);
        for (int i = 0; i < bars.Count; i++)
            indicator.AddBar(times[i], bars[i][0], bars[i][1], bars[i][2], bars[i][3]);

        // Draw keeps one object per tag, so a tag drawn on several bars prints only its last
        // drawing.
        foreach (DrawObject drawn in indicator.DrawObjects.Values)
            Console.WriteLine("drew " + drawn.Kind + " " + drawn.Tag + " on bar " + drawn.Bar + " at " + drawn.Price + " " + drawn.Text);
        // Index 0 is the newest bar, so each plot prints only the value it has on the last bar.
        for (int i = 0; i < indicator.Plots.Count; i++)
            Console.WriteLine("plot " + indicator.Plots[i].Name + ": " + indicator.Values[i][0]);
        return 0;
    }
}
