/*
 * Creates a directory when it is missing, and lists or counts the files directly inside one
 * directory whose names contain a substring. Subdirectories are not searched, and names are
 * returned without their path.
 */
using System;
using System.Collections.Generic;
using System.IO;


public static class IOHelper
{
	public static void CreateDirIfDoesntExist(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	public static List<string> GetFilesInDir(string path, string containedString)
	{
		var dir = new DirectoryInfo(path);
		var result = new List<string>();
		
		foreach (var file in dir.GetFiles())
		{
			// The match is case-sensitive, and an empty containedString matches every file.
			if (file.Name.Contains(containedString))
			{
				result.Add(file.Name);
			}
		}

		return result;
	}

	public static int CountFilesInDir(string path, string containedString)
	{
		var num = 0;
		var dir = new DirectoryInfo(path);

		if (dir != null)
		{
			foreach (var file in dir.GetFiles())
			{
				if (file.Name.Contains(containedString))
				{
					num++;
				}
			}
			
			return num;
		}

		return 0;
	}
}
