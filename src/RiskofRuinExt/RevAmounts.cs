/*
 * Keeps a running list of OHLC bars and, for each bar, derives a range over the current and
 * previous bars plus that range's rolling mean and standard deviation, then stores these back on
 * the bar. Callers feed each bar through loadData, then call krev with the same bar number, and
 * may then read a band from getVal. Both krev and getVal index the list by barNum-1, so bars are
 * expected to be numbered from 1 with no gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Cbi;

namespace RiskofRuinExt {
	internal class RevAmounts{

		private List<DataBar> data = new List<DataBar>();

		private float prevLow, prevHigh, tempprevLow, tempprevHigh;
		private int prevDate, tempprevDate, numBars, prevBarNum;
		private bool intraday;
		private bool d3NB;
		
		public RevAmounts(int num, bool intra) {
			
			numBars = num;
			intraday = intra;
			prevLow = 0;
			prevHigh = 0;
			prevDate = 0;

			tempprevLow = 0;
			tempprevHigh = 0;
			tempprevDate = 0;
			
			d3NB = false;
			prevBarNum = 0;
		}
		
		~RevAmounts() {
			data = new List<DataBar>();
		}
		
		// Load data
		public bool loadData(float open, float high, float low, float close, int barNum, int date) {
			
			if(barNum == 1 && data.Count < 1) {
				data.Add(new DataBar(open, high, low, close, barNum, date));
				return true;
			}else if(data[data.Count-1].BarNum == barNum) {
				if(data[data.Count-1].Open != open)  data[data.Count-1].Open = open;
				if(data[data.Count-1].High != high)  data[data.Count-1].High = high;
				if(data[data.Count-1].Low != low)    data[data.Count-1].Low = low;
				if(data[data.Count-1].Close != close) data[data.Count-1].Close = close;
				return true;
			}else if(data[data.Count-1].BarNum < barNum) {
				data.Add(new DataBar(open, high, low, close, barNum, date));
				return true;
			}else if(data[data.Count-1].BarNum > barNum) {
				data = new List<DataBar>();
				data.Add(new DataBar(open, high, low, close, barNum, date));
				return true;
			}else{
				return false;
			}
		}
		
		// Main kRev
		public bool krev(int barNum) {
			int i, limit;
			int middata = barNum-1-1;
			int maxdata = barNum-1-2;
			int hidata = barNum-1;
			float min, max, avg, sd;
			min = 0;
			max = 0;
			avg = 0;
			sd = 0;
			bool ret = false;
			
			if(middata == -1) return false;
			
			// If we are looking at a new daily bar record current as PoD
			if(barNum > 1 && barNum > prevBarNum) {
				tempprevLow = data[barNum-2].Low;
				tempprevHigh = data[barNum-2].High;
			}

			if(barNum == 1 || barNum == data[barNum-1].BarNum){
				prevLow = tempprevLow;
				prevHigh = tempprevHigh;
				prevDate = tempprevDate;
			}else{
				middata--;
				maxdata--;
				hidata--;
			}			
			
			if(barNum > 2) {
				// For barNum 5 this spans bar 4's low, bar 5's low and bar 3's close, and the max
				// line below does the same with the highs.
				min = min3(prevLow, data[barNum-1].Low,data[maxdata].Close);
				max = max3(prevHigh, data[barNum-1].High,data[maxdata].Close);
			}else{
				min = data[barNum-1].Low;
				max = data[barNum-1].High;
			}
			
			float dtr = max-min;
			
			// d3 Makes no sense for anything before the numBars
			// We set values to zero to mark bars that are
			// before the numBar period
			if(barNum > 5 && barNum > numBars) {
				
				// Mark this as first of many
				if(barNum > 2*numBars) ret = true;
				
				avg= dtr;
				// With numBars 3 and barNum 10, i runs over indexes 7 and 8, so two stored trd3
				// values plus the current range give the three values that are averaged.
				limit = (hidata)-(numBars-1);
				for(i=limit; i<(hidata); i++){ avg = avg + data[i].trd3; }
				
				avg = avg/numBars;
				
				float x = (float)Math.Pow((dtr - avg), 2);
				limit = (hidata)-(numBars-1);
				for(i=limit; i<(hidata); i++) x = x + (float)Math.Pow((data[i].trd3 - avg), 2);
				// Divides by numBars, giving a population rather than a sample deviation.
				sd = (float)Math.Sqrt(x/numBars);
			}
			
			data[barNum-1].KRev_SET(dtr, avg, sd);
			
			if(barNum == 1){ 
				tempprevLow = data[barNum-1].Low;
				tempprevHigh = data[barNum-1].High; 
			}
			
			tempprevDate = data[barNum-1].Date;
			
			// Lets the next call tell a new bar from a recalculation of the same bar.
			prevBarNum = barNum;

			return ret;	
		}
		
		private float min3(float a, float b, float c) {
			float min = a;
			if(b<a) min = b;
			if(c<min) min = c;
			return min;
		}
		private float max3(float a, float b, float c) {
			float max = a;
			if(b>a) max = b;
			if(c>max) max = c;
			return max;
		}
		
		//#########################################
		//			ATR3 and dTR3					
		//#########################################
		public float getVal(float value, int barNum) {
			int i = barNum-1;
			// With atr3 10, dtr3 2 and value 1.5 this returns 13; a negative value gives a point
			// below atr3.
			return data[i].atr3 + (data[i].dtr3*value);
		}
	}
}
