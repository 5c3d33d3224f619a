/*
 * Stat modifier made of a flat Value and a percentage bonus. The Add, AddValue, AddPercentage and
 * Mul methods change it in place and return it for chaining, and Calculate applies it to a base
 * value.
 */
using System;

namespace Race
{
	[Serializable]
	public class Parameter
	{
		public float Value;
		public float AddingPercentage;

		public Parameter()
		{
			Value = 0;
			AddingPercentage = 0;
		}

		public Parameter(float val, float percentage)
		{
			Value = val;
			AddingPercentage = percentage;
		}

		public Parameter AddValue(float val)
		{
			Value += val;
			return this;
		}

		public Parameter AddPercentage(float percentage)
		{
			AddingPercentage += percentage;
			return this;
		}

		public Parameter Add(Parameter param)
		{
			Value += param.Value;
			AddingPercentage += param.AddingPercentage;
			return this;
		}

		public Parameter Mul(float percent)
		{
			Value *= (100f + percent) * 0.01f;
			AddingPercentage *= (100f + percent) * 0.01f;
			return this;
		}

		public float Calculate(float val)
		{
			// Base 200 with 10 percent and Value 5 gives 200 * 1.1 + 5 = 225.
			return val * (100f + AddingPercentage) * 0.01f + Value;
		}
	}
}
