/*
 * Encoding helpers that report through Debug.Log. One scans code page numbers. Another prints the
 * big-endian UTF-16 values of fixed Shift_JIS code ranges. checkString(text) rejects text with any
 * character whose Shift_JIS bytes fall in those same ranges. Each helper packs encoded bytes into
 * one int, high byte first.
 */
using UnityEngine;
using System.Text;

public class StringCheck{
	// Use this for initialization
	public StringCheck () {
	}

	// エンコーディングを出力するアルゴリズム
	void checkEncodingCode(){
		// GetEncoding throws for numbers with no encoding. The empty catch skips those so the scan
		// keeps going.
		for(int i = 0; 65535 > i; i++){
			try{
				Encoding ec = Encoding.GetEncoding(i);
				Debug.Log("index = " + i);
				Debug.Log("wn = " + ec.WebName);
				Debug.Log("en = " + ec.EncodingName);
			}catch{
			}
		}
	}

	// Use this for initialization
	void testString () {
		string outPut = "{";
		// out1
		for(int f = 0xa0; f <= 0xff; f++){
			// Each code is decoded as Shift_JIS, re-encoded as big-endian UTF-16, and packed into
			// one printed value.
			byte[] data1 = new byte[]{(byte)f};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				// Shifting left 8 before adding puts earlier bytes higher, so bytes 0x12,0x34 give
				// 0x1234 = 4660.
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);
		
		// out2
		outPut = "{";
		for(int f = 0x8540; f <= 0x889E; f++){
			// Two-byte codes are split into high byte then low byte before decoding.
			byte[] data1 = new byte[2]{(byte)(f >> 8), (byte)(f & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);
		
		// out3
		outPut = "{";
		for(int f = 0xeb40; f <= 0xeffc; f++){
			byte[] data1 = new byte[2]{(byte)(f >> 8), (byte)(f & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);
		
		Debug.Log("--------------------------------------------------------------------------------------");
		
		// out4
		outPut = "{";
		// check is declared outside the loops so each of the next three loops resumes where the
		// last stopped. This gives blocks 0xf040–0xf3ff, 0xf400–0xf7ff, 0xf800–0xfbff and
		// 0xfc00–0xffff, each printed as its own list.
		int check = 0xf040;
		for(; check <= 0xf3ff; check++){
			byte[] data1 = new byte[2]{(byte)(check >> 8), (byte)(check & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);
			
		// out4
		outPut = "{";
		for(; check <= 0xf7ff; check++){
			byte[] data1 = new byte[2]{(byte)(check >> 8), (byte)(check & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);		

		// out4
		outPut = "{";
		for(; check <= 0xfbff; check++){
			byte[] data1 = new byte[2]{(byte)(check >> 8), (byte)(check & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);		
		
		// out4
		outPut = "{";
		for(; check <= 0xffff; check++){
			byte[] data1 = new byte[2]{(byte)(check >> 8), (byte)(check & 0x00ff)};
			string text1 = (System.Text.Encoding.GetEncoding("shift_jis")).GetString(data1);
			
			byte[] data2 = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(text1);
			int value = 0;
			for(int i = 0; data2.Length > i; i++){
				value = (value << 8) + data2[i];
			}
			outPut += value + ",";
		}
		outPut += "}";
		Debug.Log ("outPut = " + outPut);		
	}
	
	// func
	bool checkString(string text, int ecId){
		// Logs the packed bytes of every character under code page ecId. It returns true in every
		// case.
		Debug.Log ("ec = " + ecId);
		
		for(int i = 0; text.Length > i; i++){
			string txt = text.Substring(i,1);
			byte[] data = System.Text.Encoding.GetEncoding(ecId).GetBytes(txt);
			int value = 0;
			for(int j = 0; data.Length > j; j++){
				value = (value << 8) + data[j];
			}
			Debug.Log ("ok = " + txt + " to int = " + value);
		}
		
		return true;
	}
	
	// func
	bool checkString(string text){
		for(int i = 0; text.Length > i; i++){
			string txt = text.Substring(i,1);
			byte[] data = System.Text.Encoding.GetEncoding("shift_jis").GetBytes(txt);
			int value = 0;
			for(int j = 0; data.Length > j; j++){
				value = (value << 8) + data[j];
			}
			
			// These four ranges match testString's lists, with its last four blocks merged into
			// 0xf040–0xffff. For example, bytes 0x88,0x9F pack to 0x889F, just above 0x889E, so
			// range 2 does not match.
			if(0xa0 <= value && value <= 0xff){
				Debug.Log ("out 1 data = " + txt + " to int = " + value);
				return false;
			}
			if(0x8540 <= value && value <= 0x889E){
				Debug.Log ("out 2 data = " + txt + " to int = " + value);
				return false;
			}
			if(0xeb40 <= value && value <= 0xeffc){
				Debug.Log ("out 3 data = " + txt + " to int = " + value);
				return false;
			}
			if(0xf040 <= value && value <= 0xffff){
				Debug.Log ("out 4 data = " + txt + " to int = " + value);
				return false;
			}
			
			// Only characters outside all four ranges reach this line. Empty text skips the loop
			// and returns true.
			Debug.Log ("ok = " + txt + " to int = " + value);
		}
		
		return true;
	}
}
