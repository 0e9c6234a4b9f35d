/*
 * Builds a five-character public key for this device and records up to three promo keys the player
 * enters. Each character maps to a two-digit code (0–9 become 00–09, letters become 10–35), and a
 * key is valid when the concatenated digits form a multiple of mainValue. Init creates the
 * instance. Start loads the used keys and either generates a key or restores the saved one, but a
 * generated key reaches PlayerPrefs only through SavePlayerKey.
 */
using UnityEngine;

public class PromoKeyController : MonoBehaviour {

	public static PromoKeyController instance;
	
	public string playerPublicKey = string.Empty;

	/// <summary>
	/// Numeric form of this player's own key; CheckNewKey rejects it, so entering one's own key has
	/// no effect.
	/// </summary>
	long playerCodeLong;
	string shortKey = string.Empty;
	string shortKeyMod = string.Empty;
	/// <summary>
	/// Key characters in reverse order: index 0 is the last character, which supplies the lowest
	/// two digits of playerCodeLong.
	/// </summary>
	char[] keyChars = new char[5];
	string individualKey;
	/// <summary>
	/// Number of promo keys accepted so far, from 0 to 3; it is also the 1-based suffix of the
	/// newest "usedKeysLong" entry.
	/// </summary>
	int usedKeys;
	long[] usedKeysLong = new long[3];
	/// <summary>
	/// The numeric form of every valid key is a multiple of this value.
	/// </summary>
	private int mainValue = 1087;

	public static void Init(){
		PromoKeyController pkc = CreationHelper.SpawnScriptInstance<PromoKeyController>(PersistentAnchor.Get());
		instance = pkc;
	}

	void Start(){
		
		if (PlayerPrefs.GetString("playerPublicKey",string.Empty) == string.Empty){
			GeneratePlayerKey();
		}

		usedKeys = PlayerPrefs.GetInt("usedKeys",0);
		
		for (int i = 0;i < usedKeysLong.Length; i++){
			// Slots are stored under usedKeysLong1 to usedKeysLong3, and a missing slot loads as
			// 0.
			usedKeysLong[i] = System.Convert.ToInt64(PlayerPrefs.GetString("usedKeysLong" + (i+1),"0"));
		}
		
		if (PlayerPrefs.GetString("playerPublicKey",string.Empty) != string.Empty){
			playerPublicKey = PlayerPrefs.GetString("playerPublicKey");
			// Read only when a saved key exists, because SavePlayerKey writes both values
			// together.
			playerCodeLong = System.Convert.ToInt64(PlayerPrefs.GetString("playerCodeLong"));
		}
	}

	public void GeneratePlayerKey(){

		individualKey = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		
		// Takes the last five characters of the device identifier in their original order and
		// builds the matching digits alongside, so "…4f2a9" gives "4f2a9" and "0415021009".
		for (int i = individualKey.Length -1; i > individualKey.Length -6; i--){
			char c = individualKey[i];
			shortKey = c + shortKey;
			shortKeyMod = GetCharNumber(c) + shortKeyMod; 
		}

		for (int i = 0;i<keyChars.Length;i++){
			keyChars[i] = shortKey[keyChars.Length-1-i];
		}

		playerCodeLong = System.Convert.ToInt64(shortKeyMod);
		// Counts upward like an odometer until the number divides by mainValue. The lowest
		// character rises by one unless it is already z (35); if it is, it resets to 0, the next
		// character rises, and the number is rounded to match. Example: 100135 ("00a1z") is not a
		// multiple of 1087 and keyChars[0] is z, so the key becomes 100200 ("00a20").
		while (playerCodeLong % mainValue != 0) {
			if(System.Convert.ToInt32(GetCharNumber( keyChars[0]))< 35){
				playerCodeLong ++;
				int older = System.Convert.ToInt32(GetCharNumber(keyChars[0]))+1;
				keyChars[0] = GetChar(older);
			}else if(System.Convert.ToInt32(GetCharNumber(keyChars[1]))< 35){
				keyChars[0] = '0';
				playerCodeLong += 100;
				// Example: 100135 + 100 = 100235, and /100*100 clears the lowest pair, giving
				// 100200.
				playerCodeLong = playerCodeLong/100 * 100;
				int older = System.Convert.ToInt32(GetCharNumber(keyChars[1]))+1;
				keyChars[1] = GetChar(older);
			}else if(System.Convert.ToInt32(GetCharNumber(keyChars[2]))< 35){
				keyChars[0] = '0';
				keyChars[1] = '0';
				playerCodeLong += 10000;
				playerCodeLong = playerCodeLong/10000 * 10000;
				int older = System.Convert.ToInt32(GetCharNumber(keyChars[2]))+1;
				keyChars[2] = GetChar(older);
			}else if(System.Convert.ToInt32(GetCharNumber(keyChars[3]))< 35){
				keyChars[0] = '0';
				keyChars[1] = '0';
				keyChars[2] = '0';
				playerCodeLong += 1000000;
				playerCodeLong = playerCodeLong/1000000 * 1000000;
				int older = System.Convert.ToInt32(GetCharNumber(keyChars[3]))+1;
				keyChars[3] =  GetChar(older);
			}else if(System.Convert.ToInt32(GetCharNumber( keyChars[4]))< 35){
				keyChars[0] = '0';
				keyChars[1] = '0';
				keyChars[2] = '0';
				keyChars[3] = '0';
				playerCodeLong += 100000000;
				playerCodeLong = playerCodeLong/100000000 * 100000000;
				int older = System.Convert.ToInt32(GetCharNumber(keyChars[4]))+1;
				keyChars[4] = GetChar(older);
			}
		}
		// Reassembles the adjusted characters in reading order.
		playerPublicKey = keyChars[4].ToString() + keyChars[3].ToString() + keyChars[2].ToString() + keyChars[1].ToString() + keyChars[0].ToString();
	}

	/// <summary>
	/// PlayerPrefs.Save is not called here, so the values are written to disk when Unity next saves
	/// PlayerPrefs.
	/// </summary>
	public void SavePlayerKey(){
		PlayerPrefs.SetString("playerPublicKey",playerPublicKey);
		PlayerPrefs.SetString("playerCodeLong",playerCodeLong.ToString());
	}

	/// <summary>
	/// Silently ignores keys that are not five characters long, "00000", keys already used, the
	/// player's own key, and keys that are not multiples of mainValue; a valid key is recorded only
	/// while fewer than three are stored.
	/// </summary>
	public void CheckNewKey( string checkNewKey){
		if (checkNewKey.Length == 5){
			if (checkNewKey == "00000"){
				return;
			}
			
			string normalKey = string.Empty;
			string valueOfKey = string.Empty;
			for (int i = checkNewKey.Length -1; i > checkNewKey.Length -6; i--){
				char c = checkNewKey[i];
				normalKey = c + normalKey;
				valueOfKey = GetCharNumber(c) + valueOfKey; 
			}
			
			
			long keyOfPromo = System.Convert.ToInt64(valueOfKey);
			if (keyOfPromo == usedKeysLong[0] || keyOfPromo == usedKeysLong[1] || keyOfPromo == usedKeysLong[2]){
				return;
			}
			
			if (keyOfPromo == playerCodeLong){
				return;
			}
			
			if (keyOfPromo % mainValue != 0){
				return;
			}
			
			if (usedKeys < 3){
				usedKeys++;
				PlayerPrefs.SetInt("usedKeys", usedKeys);
				// Stored under the 1-based count and mirrored into the 0-based array, so the first
				// accepted key goes to "usedKeysLong1" and usedKeysLong[0].
				PlayerPrefs.SetString("usedKeysLong" + usedKeys,keyOfPromo.ToString());
				usedKeysLong[usedKeys -1] = keyOfPromo;
			}
		}
	}
	
	/// <summary>
	/// Case-insensitive. Any other character returns "cos", which Convert.ToInt64 cannot parse, so
	/// the callers would throw FormatException.
	/// </summary>
	public string GetCharNumber(char c){
		string to = "cos";
		if (c.Equals('1')){
			to = "01";
		}else if (c.Equals('2')){
			to = "02";
		}else if (c.Equals('3')){
			to = "03";
		}else if (c.Equals('4')){
			to = "04";
		}else if (c.Equals('5')){
			to = "05";
		}else if (c.Equals('6')){
			to = "06";
		}else if (c.Equals('7')){
			to = "07";
		}else if (c.Equals('8')){
			to = "08";
		}else if (c.Equals('9')){
			to = "09";
		}else if (c.Equals('0')){
			to = "00";
		}else if (c.Equals('a') || c.Equals('A')){
			to = "10";
		}else if (c.Equals('b') || c.Equals('B')){
			to = "11";
		}else if (c.Equals('c') || c.Equals('C')){
			to = "12";
		}else if (c.Equals('d') || c.Equals('D')){
			to = "13";
		}else if (c.Equals('e') || c.Equals('E')){
			to = "14";
		}else if (c.Equals('f') || c.Equals('F')){
			to = "15";
		}else if (c.Equals('g') || c.Equals('G')){
			to = "16";
		}else if (c.Equals('h') || c.Equals('H')){
			to = "17";
		}else if (c.Equals('i') || c.Equals('I')){
			to = "18";
		}else if (c.Equals('j') || c.Equals('J')){
			to = "19";
		}else if (c.Equals('k') || c.Equals('K')){
			to = "20";
		}else if (c.Equals('l') || c.Equals('L')){
			to = "21";
		}else if (c.Equals('m') || c.Equals('M')){
			to = "22";
		}else if (c.Equals('n') || c.Equals('N')){
			to = "23";
		}else if (c.Equals('o') || c.Equals('O')){
			to = "24";
		}else if (c.Equals('p') || c.Equals('P')){
			to = "25";
		}else if (c.Equals('q') || c.Equals('Q')){
			to = "26";
		}else if (c.Equals('r') || c.Equals('R')){
			to = "27";
		}else if (c.Equals('s') || c.Equals('S')){
			to = "28";
		}else if (c.Equals('t') || c.Equals('T')){
			to = "29";
		}else if (c.Equals('u') || c.Equals('U')){
			to = "30";
		}else if (c.Equals('v') || c.Equals('V')){
			to = "31";
		}else if (c.Equals('w') || c.Equals('W')){
			to = "32";
		}else if (c.Equals('x') || c.Equals('X')){
			to = "33";
		}else if (c.Equals('y') || c.Equals('Y')){
			to = "34";
		}else if (c.Equals('z') || c.Equals('Z')){
			to = "35";
		}
		return to;
	}
	
	/// <summary>
	/// Inverse of GetCharNumber for 0–35, always giving lowercase letters; any other value gives
	/// '*'.
	/// </summary>
	public char GetChar(int c){
		char to = '*';
		if (c.Equals(1)){
			to = '1';
		}else if (c.Equals(2)){
			to = '2';
		}else if (c.Equals(3)){
			to = '3';
		}else if (c.Equals(4)){
			to = '4';
		}else if (c.Equals(5)){
			to = '5';
		}else if (c.Equals(6)){
			to = '6';
		}else if (c.Equals(7)){
			to = '7';
		}else if (c.Equals(8)){
			to = '8';
		}else if (c.Equals(9)){
			to = '9';
		}else if (c.Equals(0)){
			to = '0';
		}else if (c.Equals(10)){
			to = 'a';
		}else if (c.Equals(11)){
			to = 'b';
		}else if (c.Equals(12)){
			to = 'c';
		}else if (c.Equals(13)){
			to = 'd';
		}else if (c.Equals(14)){
			to = 'e';
		}else if (c.Equals(15)){
			to = 'f';
		}else if (c.Equals(16)){
			to = 'g';
		}else if (c.Equals(17)){
			to = 'h';
		}else if (c.Equals(18)){
			to = 'i';
		}else if (c.Equals(19)){
			to = 'j';
		}else if (c.Equals(20)){
			to = 'k';
		}else if (c.Equals(21)){
			to = 'l';
		}else if (c.Equals(22)){
			to = 'm';
		}else if (c.Equals(23)){
			to = 'n';
		}else if (c.Equals(24)){
			to = 'o';
		}else if (c.Equals(25)){
			to = 'p';
		}else if (c.Equals(26)){
			to = 'q';
		}else if (c.Equals(27)){
			to = 'r';
		}else if (c.Equals(28)){
			to = 's';
		}else if (c.Equals(29)){
			to = 't';
		}else if (c.Equals(30)){
			to = 'u';
		}else if (c.Equals(31)){
			to = 'v';
		}else if (c.Equals(32)){
			to = 'w';
		}else if (c.Equals(33)){
			to = 'x';
		}else if (c.Equals(34)){
			to = 'y';
		}else if (c.Equals(35)){
			to = 'z';
		}
		return to;
	}
}
