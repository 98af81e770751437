/// <summary>
/// Classifies a single UTF-16 char by Unicode range as hiragana, katakana or kanji, and combines
/// these with char.IsLetterOrDigit to accept Japanese username characters.
/// </summary>
class JapaneseCharacterUtil {
	public static bool IsHiragana (char c) {
		// 0x30A0, 0x30FC and 0x3099–0x309C also fall in IsKatakana's ranges, so such chars pass
		// both tests.
		return (0x3041 <= c && c <= 0x309F) //ひらがな
			|| c == 0x30fc || c == 0x30A0;
	}
 
	public static bool IsKatakana (char c) {
		return (0x30A0 <= c && c <= 0x30FF) //゠・=』ヿ
			|| (0x31F0 <= c && c <= 0x31FF) //小書きカクㇷ゚
			|| (0x3099 <= c && c <= 0x309C) //濁点・半濁点
			|| (0xFF65 <= c && c <= 0xFF9F); //半角
	}
 
	public static bool IsKanji (char c) {
		return (0x4E00 <= c && c <= 0x9FCF) //CJK統合漢字
			|| (0xF900 <= c && c <= 0xFAFF) //CJK互換漢字
			|| (0x3400 <= c && c <= 0x4DBF); //CJK統合漢字拡張A
	}
	
	public static bool isJapaneseUsername(char c){
		return char.IsLetterOrDigit(c) || IsHiragana(c) ||
				IsKatakana(c) || IsKanji(c);
	}
}
