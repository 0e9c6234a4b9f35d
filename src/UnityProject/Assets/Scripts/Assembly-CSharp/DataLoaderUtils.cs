/*
 * Extension helpers that turn raw strings from loaded table data into ints, floats, ranges, digit
 * arrays, enums and comparison operators, falling back to a default on unparsable input. They also
 * group or split sequences of MIVEFEN.GoogleDriveAccess.TSVData.Row values into blocks. The float
 * helpers share two number formats that the static constructor builds once: one with a comma
 * decimal separator and one with a dot. Small Unity and array utilities for clearing a Transform's
 * children and writing into a growable array sit alongside them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Data.Utils
{
	public static class DataLoaderUtils
	{
		static DataLoaderUtils()
		{
			// InvariantInfo is read-only, so it is cloned to get a copy whose decimal separator
			// can be changed.
			floatFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
			floatFormatInfo.NumberDecimalSeparator = ",";

			altFloatFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
			altFloatFormatInfo.NumberDecimalSeparator = ".";
		}

		private static NumberFormatInfo floatFormatInfo;
		private static NumberFormatInfo altFloatFormatInfo;

		#region DataParsing
		
		public static bool ToBool(this string rawString)
		{
			// Only the exact string "1" is true; "true", "0", empty or null all give false.
			return rawString == "1";
		}

		public static int ToInt(this string rawString)
		{
			int result;

			// "12" gives 12, while "x", empty or null make TryParse fail and give 0.
			if (int.TryParse(rawString, out result))
			{
				return result;
			}
			else
			{
				return 0;
			}
		}

		public static int ToInt(this string rawString, int defaultVal)
		{
			int result;

			if (int.TryParse(rawString, out result))
			{
				return result;
			}
			else
			{
				return defaultVal;
			}
		}

		public static int? ToNullInt(this string rawString)
		{
			int result;

			if (int.TryParse(rawString, out result))
			{
				return result;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// "3;7" gives min 3 and max 7, and "5" sets only min. Extra parts after the second are
		/// ignored, and unparsable parts become 0. For null or empty input, both fields keep their
		/// values from the new IntRange().
		/// </summary>
		public static IntRange ToIntRange(this string rawString, char separator = ';')
		{
			IntRange range = new IntRange();

			if (!rawString.IsNullOrEmpty())
			{
				string[] rawArr = rawString.Split(separator);

				if (rawArr.Length > 0)
				{
					range.min = rawArr[0].ToInt();
				}

				if (rawArr.Length > 1)
				{
					range.max = rawArr[1].ToInt();
				}
			}

			return range;
		}

		/// <summary>
		/// Each character becomes one digit, so "102" gives [1,0,2]. Non-digit characters become 0,
		/// so "1a" gives [1,0].
		/// </summary>
		public static int[] ToIntArray(this string rawString)
		{
			if (rawString.IsNullOrEmpty())
			{
				return new int[0];
			}

			int[] result = new int[rawString.Length];

			for (int i = 0; i < rawString.Length; i++)
			{
				result[i] = CharToDigit(rawString[i]);
			}

			return result;
		}

		/// <summary>
		/// Each separated part goes through ToInt, so "4,x,6" with ',' gives [4,0,6].
		/// </summary>
		public static int[] ToIntArray(this string rawString, char separator)
		{
			if (rawString.IsNullOrEmpty())
			{
				return new int[0];
			}

			string[] rawArr = rawString.Split(separator);
			int[] result = new int[rawArr.Length];

			for (int i = 0; i < rawArr.Length; i++)
			{
				result[i] = rawArr[i].ToInt();
			}

			return result;
		}

		public static FInt ToFInt(this string rawString)
		{
			FInt result;

			if (FInt.TryParse(rawString, out result))
			{
				return result;
			}
			else
			{
				return FInt.ZeroF;
			}
		}

		private static int CharToDigit(char chr)
		{
			// Subtracting 48, the code of '0', turns '0'..'9' into 0..9.
			return chr > '9' || chr < '0' ? 0 : chr - 48;
		}

		/// <summary>
		/// Returns 0 both when the key is missing and when its value does not parse.
		/// </summary>
		public static int GetInt(this MIVEFEN.GoogleDriveAccess.TSVData.Row row, string key)
		{
			string resultStr;

			if (row.TryGetValue(key, out resultStr))
			{
				return resultStr.ToInt();
			}

			return 0;
		}

		public static bool IsFloat(this string rawString)
		{
			float result;
			// The comma format is tried first and the dot format second, so a string is a float if
			// either format accepts it.
			return (Single.TryParse(rawString, NumberStyles.Any, floatFormatInfo, out result) ||
			Single.TryParse(rawString, NumberStyles.Any, altFloatFormatInfo, out result));
		}

		/// <summary>
		/// Uses the same comma-then-dot order as IsFloat and returns 0f when neither format parses.
		/// </summary>
		public static float ToFloat(this string rawString)
		{
			float result;

			if (Single.TryParse(rawString, NumberStyles.Any, floatFormatInfo, out result))
			{
				return result;
			}
			else if (Single.TryParse(rawString, NumberStyles.Any, altFloatFormatInfo, out result))
			{
				return result;
			}

			return 0f;
		}

		public static bool IsNullOrEmpty(this string rawString)
		{
			return string.IsNullOrEmpty(rawString);
		}

		public static bool IsEmptyOrEqual(this string rawString, string equalTo)
		{
			return string.IsNullOrEmpty(rawString) || rawString == equalTo;
		}

		/// <summary>
		/// Enum.Parse is case-sensitive here, and on any exception the first entry of
		/// Enum.GetValues is returned instead.
		/// </summary>
		public static T ToEnum<T>(this string rawString)
		{
			try
			{
				return (T)Enum.Parse(typeof(T), rawString);
			}
			catch (System.Exception)
			{
				return (T)Enum.GetValues(typeof(T)).GetValue(0);
			}
		}

		public static void DestroyAllChildren(this Transform transform)
		{
			// Children are walked from the last index down, because DestroyImmediate removes a
			// child at once and would shift the indices still to be visited. In play mode Destroy
			// is used and removal is deferred; outside play mode DestroyImmediate is needed.
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				if (Application.isPlaying)
				{
					UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(transform.GetChild(i).gameObject);
				}
			}
		}

		/// <summary>
		/// Rows keep their input order within each group, and a key's list is created the first
		/// time that key is seen.
		/// </summary>
		public static Dictionary<T, List<MIVEFEN.GoogleDriveAccess.TSVData.Row>> GetGroupedRows<T>(this IEnumerable<MIVEFEN.GoogleDriveAccess.TSVData.Row> rows, Func<MIVEFEN.GoogleDriveAccess.TSVData.Row, T> keySelector)
		{
			var result = new Dictionary<T, List<MIVEFEN.GoogleDriveAccess.TSVData.Row>>();

			foreach (var row in rows)
			{
				List<MIVEFEN.GoogleDriveAccess.TSVData.Row> rowList;
				var key = keySelector.Invoke(row);

				if (!result.TryGetValue(key, out rowList))
				{
					rowList = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
					result.Add(key, rowList);
				}

				rowList.Add(row);
			}

			return result;
		}

		/// <summary>
		/// Consecutive rows form one group, and a row with an empty key joins the current group.
		/// For keys "A","","B","" the result is A:[r0,r1] and B:[r2,r3]. A later block with an
		/// already used key replaces the earlier list, and leading empty-key rows are stored under
		/// that empty key.
		/// </summary>
		public static Dictionary<string, List<MIVEFEN.GoogleDriveAccess.TSVData.Row>> GetGroupedRowsWithEmpty(this IEnumerable<MIVEFEN.GoogleDriveAccess.TSVData.Row> rows, Func<MIVEFEN.GoogleDriveAccess.TSVData.Row, string> keySelector)
		{
			var result = new Dictionary<string, List<MIVEFEN.GoogleDriveAccess.TSVData.Row>>();
			List<MIVEFEN.GoogleDriveAccess.TSVData.Row> currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
			string key = string.Empty;

			foreach (var row in rows)
			{
				var rowKey = keySelector.Invoke(row);

				// A new block starts only when the key is non-empty and differs from the block's
				// key.
				if (currRows.Count > 0 && rowKey != key && !rowKey.IsNullOrEmpty())
				{
					result[key] = currRows;
					currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
				}

				if (currRows.Count == 0)
				{
					key = rowKey;
				}

				currRows.Add(row);
			}

			if (currRows.Count > 0)
			{
				result[key] = currRows;
			}

			return result;
		}

		/// <summary>
		/// Same blocking rules as GetGroupedRowsWithEmpty, but blocks are kept in order in a list,
		/// so repeated keys produce separate blocks.
		/// </summary>
		public static List<List<MIVEFEN.GoogleDriveAccess.TSVData.Row>> GetSplitRowsWithEmpty(this IEnumerable<MIVEFEN.GoogleDriveAccess.TSVData.Row> rows, Func<MIVEFEN.GoogleDriveAccess.TSVData.Row, string> keySelector)
		{
			var result = new List<List<MIVEFEN.GoogleDriveAccess.TSVData.Row>>();
			List<MIVEFEN.GoogleDriveAccess.TSVData.Row> currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
			string key = string.Empty;

			foreach (var row in rows)
			{
				var rowKey = keySelector.Invoke(row);

				if (currRows.Count > 0 && rowKey != key && !rowKey.IsNullOrEmpty())
				{
					result.Add(currRows);
					currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
				}

				if (currRows.Count == 0)
				{
					key = rowKey;
				}

				currRows.Add(row);
			}

			if (currRows.Count > 0)
			{
				result.Add(currRows);
			}

			return result;
		}

		/// <summary>
		/// The first row always opens the first block. After that, splitPredicate(previous,
		/// current) returning true closes the block before the current row. Empty input gives an
		/// empty list.
		/// </summary>
		public static List<List<MIVEFEN.GoogleDriveAccess.TSVData.Row>> GetSplitRows(this IEnumerable<MIVEFEN.GoogleDriveAccess.TSVData.Row> rows, Func<MIVEFEN.GoogleDriveAccess.TSVData.Row, MIVEFEN.GoogleDriveAccess.TSVData.Row, bool> splitPredicate)
		{
			var result = new List<List<MIVEFEN.GoogleDriveAccess.TSVData.Row>>();
			List<MIVEFEN.GoogleDriveAccess.TSVData.Row> currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
			MIVEFEN.GoogleDriveAccess.TSVData.Row prevRow = null;

			foreach (var row in rows)
			{
				if (prevRow == null)
				{
					prevRow = row;
					currRows.Add(row);
					continue;
				}

				if (splitPredicate.Invoke(prevRow, row))
				{
					result.Add(currRows);
					currRows = new List<MIVEFEN.GoogleDriveAccess.TSVData.Row>();
				}

				currRows.Add(row);
				prevRow = row;
			}

			if (currRows.Count > 0)
			{
				result.Add(currRows);
			}

			return result;
		}

		#endregion

		public static void AddArrayElement<T>(ref T[] array, T element)
		{
			AddArrayElement<T>(ref array, element, array.Length);
		}

		/// <summary>
		/// This overwrites the element rather than inserting it. A position past the end grows the
		/// array to position+1, leaving the gap at default values: length 2 with position 4 gives
		/// length 5, with indices 2 and 3 at default. A null array or a negative position is
		/// silently ignored.
		/// </summary>
		public static void AddArrayElement<T>(ref T[] array, T element, int position)
		{
			if (array == null)
			{
				return;
			}

			if (position < 0)
			{
				return;
			}

			if (array.Length <= position)
			{
				Array.Resize(ref array, position + 1);
			}

			array[position] = element;
		}

		/// <summary>
		/// The two-character operators come before "&gt;" and "&lt;". When the entries are visited
		/// in this order, GetBoolOpStringFrom finds "&gt;=" in "&gt;=5" before it would match
		/// "&gt;".
		/// </summary>
		private static readonly Dictionary<string, BoolOpType> boolOpMap = new Dictionary<string, BoolOpType>() 
        {
			{ "==", BoolOpType.Equal },
			{ "!=", BoolOpType.NotEqual },
			{ ">=", BoolOpType.GreaterEqual },
			{ "<=", BoolOpType.LesserEqual },
			{ ">", BoolOpType.Greater },
			{ "<", BoolOpType.Lesser }
		};

        /// <summary>
        /// Returns the first operator key that prefixes the input, or an empty string when none
        /// does.
        /// </summary>
        public static string GetBoolOpStringFrom(string rawString)
        {
			foreach (KeyValuePair<string, BoolOpType> kv in boolOpMap)
			{
				if (rawString.StartsWith(kv.Key))
				{
					return kv.Key;
				}
			}

			return string.Empty;
        }

		public static BoolOpType ToBoolOp(this string rawString, BoolOpType defaultOp = BoolOpType.Ignored)
		{
			BoolOpType result;

			// Only an exact operator string matches, so ">=5" falls back to defaultOp.
			if (boolOpMap.TryGetValue(rawString, out result))
			{
				return result;
			}

			return defaultOp;
		}
    }
}
