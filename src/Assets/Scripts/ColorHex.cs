/*
 * Converts between a Unity Color and a six-character lowercase hex string with no leading '#'.
 * RGBToHex rounds each channel to 0-255 and splits it into a high and a low hex digit. HexToRGB
 * reverses this and always sets alpha to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorHex : MonoBehaviour
{
	private static Dictionary<string, int> ld;
    //turns a number from 0-15 into the corresponding hex character
    private static string GetHex (float _fDecimal)
    {
		// Clamping keeps the index inside the 16-character digit table.
		_fDecimal = Mathf.Clamp(_fDecimal, 0, 15);
		string _strHexChars = "0123456789abcdef";
		return string.Empty+_strHexChars[(int)_fDecimal];
    }
 
    //turns a hex character from 0-F into the corresponding integer value
    private static int HexToInt(char _hexChar )
	{
		// Only the characters 0-9 and lowercase a-f match; anything else, including uppercase
		// letters, reads as 0.
		switch (string.Empty + _hexChar)
		{
			case "0":
        	return 0x0000;
			case "1":
			return 0x0001;
			case "2":
			return 0x0002;
			case "3":
			return 0x0003;
			case "4":
			return 0x0004;
			case "5":
			return 0x0005;
			case "6":
			return 0x0006;
			case "7":
			return 0x0007;
			case "8":
			return 0x0008;
			case "9":
			return 0x0009;
			case "a":
			return 0x000a;
			case "b":
			return 0x000b;
			case "c":
			return 0x000c;
			case "d":
			return 0x000d;
			case "e":
			return 0x000e;
			case "f":
			return 0x000f;
			default:
			return 0x0000;
		}
	}
 
    public static string RGBToHex(Color _color)
    {
		float _fR1 = Mathf.Round(_color.r*255);
		float _fG1 = Mathf.Round(_color.g*255);
		float _fB1 = Mathf.Round(_color.b*255);
		
		// Example: r = 0.5 gives 127.5, which Mathf.Round makes 128; 128/16 floors to 8 and 128%16
		// is 0, so red becomes "80".
		string hex1 = GetHex(Mathf.Floor(_fR1/16));
		string hex2 = GetHex(Mathf.Round(_fR1%16));
		string hex3 = GetHex(Mathf.Floor(_fG1/16));
		string hex4 = GetHex(Mathf.Round(_fG1%16));
		string hex5 = GetHex(Mathf.Floor(_fB1/16));
		string hex6 = GetHex(Mathf.Round(_fB1%16));
		
		return hex1+hex2+hex3+hex4+hex5+hex6;
    }
 
	public static Color HexToRGB(string _strHexColor)
	{
		// Needs at least six characters or indexing throws; each pair is read high digit first, so
		// "ff" gives (15 + 15*16)/255 = 1.
		float _fR2 = ((HexToInt(_strHexColor[1]))+(HexToInt(_strHexColor[0])*16))/255f;
		float _fG2 = ((HexToInt(_strHexColor[3]))+(HexToInt(_strHexColor[2])*16))/255f;
		float _fB2 = ((HexToInt(_strHexColor[5]))+(HexToInt(_strHexColor[4])*16))/255f;
	
		return(new Color { r = _fR2, g = _fG2, b = _fB2, a = 1 });
	}
}
