using System.Globalization;
using System.Text;
using UnityEngine;


public class FormatHelper
{
	public static NumberFormatInfo numberFormatter;
	/// <summary>
	/// This builder is shared by every call, so FormatSeconds must not run concurrently.
	/// </summary>
	static StringBuilder builder;
	
	static FormatHelper()
	{
		// init builder with capacity 10
		builder = new StringBuilder(10);

		// init number formatter
		numberFormatter = CultureInfo.InvariantCulture.NumberFormat.Clone () as NumberFormatInfo;
		// For example, 1234567 with "N0" gives "1 234 567".
		numberFormatter.NumberGroupSeparator = " ";
	}

	// creates ordinal number from int, example: 5 = 5th
	public static string IntToOrdinal( int num )
	{
		// Only for positive numbers.
		if( num <= 0 )
		{
			// Zero and negative numbers get no suffix.
			return num.ToString ();
		}
		
		// Numbers ending in 11 to 13 take "th": 112 gives "112th", while 22 gives "22nd".
		switch( num%100 )
		{
		case 11:
		case 12:
		case 13:
			return num + "th";
		}
		
		switch( num%10 )
		{
			case 1:
				return num + "st";
			case 2:
				return num + "nd";
			case 3:
				return num + "rd";
			default:
				return num + "th";
		}
	}

	// create roman numerals from i to x
	public static string IntToRoman( int num )
	{
		switch( num )
		{
		case 1:
			return "I";
		case 2:
			return "II";
		case 3:
			return "III";
		case 4:
			return "IV";
		case 5:
			return "V";
		case 6:
			return "VI";
		case 7:
			return "VII";
		case 8:
			return "VIII";
		case 9:
			return "IX";
		default:
			// Anything outside 1 to 9, including 0, negatives and values above 10, gives "X".
			return "X";
		}
	}

	/// <summary>
	/// Formats time as X.xxx format, where X is seconds and xxx are millis
	/// </summary>
	/// <returns>The time millis.</returns>
	/// <param name="time">Time in millis.</param>
	public static string FormatTimeMillis( int time, bool leadingZero = true )
	{
		if( leadingZero )
		{
			// For example, 5042 gives "05.042", or "5.042" without the leading zero.
			return string.Format( "{0:D2}.{1:D3}", time / 1000, time % 1000 );
		} 
		else
		{
			return string.Format( "{0:D1}.{1:D3}", time / 1000, time % 1000 );
		}
	}
	
	/// <summary>
	/// Formats time in seconds to [hh:]mm:ss.
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="timeToFormat">Time to format, in seconds.</param>
	public static string FormatSeconds( float timeToFormat  )
	{
		// The fraction is truncated. 3725.9 gives "01:02:05", and 125 gives "2:05" because minutes
		// are unpadded when there are no hours.
		var secs = ( int ) timeToFormat;
		
		builder.Clear();
		
		var hours = secs / 3600;
		secs %= 3600;
		var minutes = secs / 60;
		secs %= 60;
		var seconds = secs;

		if( hours > 0 )
		{
			if( hours < 10 )
			{
				builder.Append(0);
			}
			builder.Append(hours).Append(':');
		}
		
		if( minutes < 10 && hours > 0 )
		{
			builder.Append(0);
		} 
		builder.Append(minutes).Append(':');
		
		if( seconds < 10 )
		{
			builder.Append(0);
		}
		builder.Append(seconds);
		
		return builder.ToString();
	}
	
	public static string ColorToHex(Color32 color)
	{
		// Alpha is dropped, and digits are uppercase.
		string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		return hex;
	}
	
	public static Color HexToColor(string hex)
	{
		// No leading '#' is accepted. Non-hex characters make byte.Parse throw.
		if( string.IsNullOrEmpty(hex) || ( hex.Length != 6 && hex.Length != 8 ))
		{
			return Color.black;
		}
		
		const NumberStyles style = NumberStyles.HexNumber;	
		
		byte r = byte.Parse(hex.Substring(0,2), style);
		byte g = byte.Parse(hex.Substring(2,2), style);
		byte b = byte.Parse(hex.Substring(4,2), style);
		byte a = 255;
		
		// Eight digits are read as RRGGBBAA. Six digits give full opacity.
		if( hex.Length > 6 )
		{
			a = byte.Parse(hex.Substring(6,2), style);
		}
		
		return new Color32(r, g, b, a);
	}
}
