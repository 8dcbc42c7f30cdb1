/*
 * Picks a value at random, weighting each candidate by its proportion. Create builds a pair, and
 * ChooseByRandom walks the pairs in order against one shared random draw.
 */
using System;
using System.Collections.Generic;

public class ProportionValue<T>
{
	public double Proportion { get; set; }
	public T Value { get; set; }
}

public static class ProportionValue
{
	private static Random random = new Random();

	public static ProportionValue<T> Create<T>(double proportion, T value)
	{
		return new ProportionValue<T>
		{
			Proportion = proportion,
			Value = value,
		};
	}

	public static T ChooseByRandom<T>(this IEnumerable<ProportionValue<T>> collection)
	{
		// Worked example: with proportions 0.2, 0.5 and 0.3 and a draw of 0.6, the first item
		// fails (0.6 ≥ 0.2), the remainder becomes 0.4, and the second item is chosen (0.4 < 0.5).
		var rnd = random.NextDouble();

		foreach (var item in collection)
		{
			if (rnd < item.Proportion)
				return item.Value;
			rnd -= item.Proportion;
		}
		throw new InvalidOperationException(
			"The proportions in the collection do not add up to 1.");
	}
}
