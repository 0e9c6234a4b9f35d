/*
 * Parses tab-separated text into rows keyed by the column names of a descriptor row.
 * GetMatrixFromTSVText turns text into a rectangular grid of strings; GetDataFromTSVText then
 * takes keys from the descriptor row, drops blank and repeated keys, and builds one Row per
 * following line, honouring "#IGNORE" and "#EOF" markers in the first column. Every Row shares the
 * container's key array and holds values in key order.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;

namespace MIVEFEN.GoogleDriveAccess {

public class TSVData : IEnumerable<TSVData.Row> {
	private const int DefaultDescriptorRowNumber = 2;

	private string[] keys = new string[0];
	private List<Row> rows = new List<Row>();


	public Row this[int rowIndex] {
		get {
			return rows[rowIndex];
		}
	}

	public int Count {
		get { return rows.Count; }
	}

	private void Add(Row rowDict) {
		rows.Add(rowDict);
	}

	public Row FindRow(System.Predicate<Row> predicate) {
		foreach (Row row in rows) {
			if (predicate(row)) {
				return row;
			}
		}
		return null;
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	public IEnumerator<Row> GetEnumerator() {
		return rows.GetEnumerator();
    }

	/// <summary>
	/// "\r\n" is listed before "\n" so a Windows line break splits once instead of leaving a "\r"
	/// at the end of the line.
	/// </summary>
	private static string[] newlineChars = {"\r\n", "\n"};

	public static TSVData GetDataFromTSVFile(string filePath, int descriptorRowNumber = -1) {
		using (StreamReader inpStream = File.OpenText(filePath)) {
			return GetDataFromTSVText(inpStream.ReadToEnd(), descriptorRowNumber);
		}
    }

	public static TSVData GetDataFromTSVText(string text, int descriptorRowNumber = -1) {
		// The descriptor row number counts from 1, so the default 2 means the second line holds
		// the keys and any earlier lines are skipped.
		int realDescriptorRowNumber = (descriptorRowNumber == -1) ? DefaultDescriptorRowNumber : descriptorRowNumber;

		TSVData dataContainer = new TSVData();

		string[][] matrix = GetMatrixFromTSVText(text);

		// Text with no line after the descriptor row gives an empty container whose Count is zero
		// and whose keys are empty.
		if (matrix.Length < realDescriptorRowNumber) {
			// "Can't get data from text because the number of Lines is less than the Descriptor Row Number
			return dataContainer;
		}
		if (matrix.Length == realDescriptorRowNumber) {
			// "The file is empty except for the Descriptor row, and therefore will be empty since there are no real data
			return dataContainer;
		}

		// First, populate the keys
		string[] descriptorArray = matrix[realDescriptorRowNumber - 1];
		for (int t = 0; t < descriptorArray.Length; t++) {
			descriptorArray[t] = descriptorArray[t].Trim();
		}

		// Each entry is -1 for a column to drop or its own index for a column to keep, so kept
		// columns are read in place rather than moved. For descriptors "id", "", "name", "id" this
		// ends as 0, -1, 2, -1 with keys "id" and "name".
		int[] oldToNewIndices = new int[descriptorArray.Length];

		List<string> keyList = new List<string>();
		for (int i=0; i < descriptorArray.Length; i++) {
			// -1 means what it usually does: to delete it.
			// No other number, including 0, will be taken or moved, thanks to this detail.
			if (oldToNewIndices[i] == -1) {
				continue;
			}

			if (string.IsNullOrEmpty(descriptorArray[i])) {
				oldToNewIndices[i] = -1;
				continue;
			}

			//check for dupes
			for (int j = i + 1; j < descriptorArray.Length; j++) {
				if (descriptorArray[i] == descriptorArray[j]) {
					oldToNewIndices[j] = -1;
				}
			}
			if (oldToNewIndices[i] == -1) {
				continue;
			}
			oldToNewIndices[i] = i;
			keyList.Add(descriptorArray[i]);
		}
		dataContainer.keys = keyList.ToArray();

		// Now, populate the rows
		for (int l = realDescriptorRowNumber; l < matrix.Length; l++) {
			// Every line after the descriptor becomes a row, including an empty last line left by
			// a trailing newline, whose values are all empty strings. Data cells keep their
			// whitespace, unlike the trimmed keys.
			string[] lineArray = matrix[l];

			//ignore rows with #IGNORE, and end when we reach an #EOF
			if (lineArray[0] == "#IGNORE") {
				// Ignore this line, take the next one
				continue;
			}
			if (lineArray[0] == "#EOF") {
				// Stop reading, reached end of file
				break;
			}

			string[] valArray = new string[keyList.Count];
			int k2 = 0;
			for (int k = 0; k < descriptorArray.Length; k++) {
				if (oldToNewIndices[k] == -1) {
					// Ignore this value, it's in a duplicate or end column
					continue;
				}
				valArray[k2] = lineArray[oldToNewIndices[k]];
				k2++;
			}

			Row newRow = new Row();
			newRow.Init(dataContainer.keys, valArray);
			dataContainer.Add(newRow);
		}
		return dataContainer;
	}

	public static string[][] GetMatrixFromTSVFile(string filePath) {
		using (StreamReader inpStream = File.OpenText(filePath)) {
			return GetMatrixFromTSVText(inpStream.ReadToEnd());
		}
	}
	public static string[][] GetMatrixFromTSVText(string text) {
		string[] lines = text.Split(newlineChars, System.StringSplitOptions.None);

		string[][] matrix = new string[lines.Length][];

		if (lines.Length > 0) {
			// Column count comes from the first line only: for a first line "a\tb\tc", a line "x"
			// becomes "x", "", "" and a line with four cells loses the fourth.
			int descriptorArrayLength = lines[0].Split('\t').Length;
			for (int i = 0; i < matrix.Length; i++) {
				matrix[i] = new string[descriptorArrayLength];
			}

			for (int i = 0; i < matrix.Length; i++) {
				string[] lineArray = lines[i].Split('\t');
				for (int j = 0; j < descriptorArrayLength; j++) {
					matrix[i][j] = (j < lineArray.Length) ? lineArray[j] : string.Empty;
				}
			}
		}
		return matrix;
	}

	public string GetDebugString() {
		StringBuilder debugBuilder = new StringBuilder();

		debugBuilder.AppendLine(string.Join("\t", keys));

		foreach (Row row in rows) {
			debugBuilder.AppendLine(row.DebugValsString());
		}
		
		return debugBuilder.ToString();
	}

	private static string GetTag() {
		return "[TSVData] ";
	}

	public class Row : IEnumerable<KeyValuePair<string, string>> {
		private string[] keys;
		private string[] values;

		public string this[string key] {
			get {
				// An unknown key makes IndexOf return -1 and the array access throw; TryGetValue
				// reports a missing key without throwing.
				int id = System.Array.IndexOf(keys, key);
				return values[id];
			}
		}

		public void Init(string[] keys, string[] values) {
			this.keys = keys;
			this.values = values;
		}

		public bool ContainsKey(string key) {
			return System.Array.IndexOf(keys, key) != -1;
		}

		public bool TryGetValue(string key, out string val) {
			int id = System.Array.IndexOf(keys, key);
			if (id != -1) {
				val = values[id];
				return true;
			} else {
				val = null;
				return false;
			}
		}

		public int Count {
			get { return values.Length; }
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
			for (int i = 0; i < keys.Length; i++) {
				yield return new KeyValuePair<string, string>(keys[i], values[i]);
			}
		}

		public string DebugKeysString() {
			return string.Join(", ", keys);
		}
		public string DebugValsString() {
			return string.Join(", ", values);
		}
		public string ToDebugString() {
			string result = "{";

			for (int i=0; i < keys.Length; i++) {
				result += "\n\t" + keys[i] + ": " + values[i];
			}
			result += "\n}";
			return result;
		}

	}
}

}
