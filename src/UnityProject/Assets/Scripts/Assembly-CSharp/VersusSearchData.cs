/*
 * Serializable search settings: a rating range, two draw ranges with their counts, and a content
 * draw count.
 */
using System;
using UnityEngine;

[Serializable]
public class VersusSearchData
{
	public IntRange ratingRange;

	public IntRange firstDrawRange;

	public int firstDrawCount;

	public IntRange secondDrawRange;

	public int secondDrawCount;

	public int contentDrawCount;

	public override string ToString()
	{
		// Formats every field into a single tag-like string, where each range uses IntRange's own
		// ToString.
		return string.Format("<VersusSearchData RatingRange: {0}, FirstDrawRange: {1}, FirstDrawCount: {2}, SecondDrawRange: {3}, SecondDrawCount: {4}, ContentDrawCount: {5}>", this.ratingRange, this.firstDrawRange, this.firstDrawCount, this.secondDrawRange, this.secondDrawCount, this.contentDrawCount);
	}
}
