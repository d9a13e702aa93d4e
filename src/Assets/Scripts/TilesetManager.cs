/*
 * Maps a one-character letter string to the Sprite that draws it, for the Latin alphabet plus six
 * accented letters and for the Cyrillic alphabet with ё. All sprites are public fields on this
 * MonoBehaviour, so they come from the Unity inspector, and each lookup method is a nested switch
 * that returns one of those fields. Start reads the saved "tilemode" preference once, and
 * GetSprite and GetPressedSprite use it to pick between the t1 and t2 sets. GetTrapLetter and
 * GetSummonLetter ignore the theme and pick a set by TrapType instead. Each method returns a fixed
 * fallback field when the letter or type has no case.
 */
using UnityEngine;

/// <summary>
/// Holds only sprite references and one theme number. Lookups never change any state, so after
/// Start they can be called in any order and any number of times.
/// </summary>
public class TilesetManager : MonoBehaviour {

    /// <summary>
    /// Theme number set in Start. Only the value 1 selects the t1 sprites; every other value
    /// selects the t2 sprites, including the default 0 this field holds before Start runs.
    /// </summary>
    private int TileTheme;
    /// <summary>
    /// Normal and pressed tile sprites for the 32 Latin-script letters, in two themes. The letter
    /// comes first, t1 or t2 names the theme, and a trailing p marks the pressed variant, so Kt2p
    /// is the pressed k of theme 2. A field left unassigned in the inspector makes its lookup
    /// return null.
    /// </summary>
    public Sprite At1, At1p, Bt1, Bt1p, Ct1, Ct1p, Dt1, Dt1p, Et1, Et1p, Ft1, Ft1p, Gt1, Gt1p, Ht1, Ht1p, It1, It1p, Jt1, Jt1p, Kt1, Kt1p, Lt1, Lt1p, Mt1, Mt1p, Nt1, Nt1p, Ot1, Ot1p, Pt1, Pt1p, Qt1, Qt1p, Rt1, Rt1p, St1, St1p, Tt1, Tt1p, Ut1, Ut1p, Vt1, Vt1p, Wt1, Wt1p, Xt1, Xt1p, Yt1, Yt1p, Zt1, Zt1p, Ñt1, Ñt1p, Ät1, Ät1p, Öt1, Öt1p, Üt1, Üt1p, ßt1, ßt1p, Çt1, Çt1p, At2, At2p, Bt2, Bt2p, Ct2, Ct2p, Dt2, Dt2p, Et2, Et2p, Ft2, Ft2p, Gt2, Gt2p, Ht2, Ht2p, It2, It2p, Jt2, Jt2p, Kt2, Kt2p, Lt2, Lt2p, Mt2, Mt2p, Nt2, Nt2p, Ot2, Ot2p, Pt2, Pt2p, Qt2, Qt2p, Rt2, Rt2p, St2, St2p, Tt2, Tt2p, Ut2, Ut2p, Vt2, Vt2p, Wt2, Wt2p, Xt2, Xt2p, Yt2, Yt2p, Zt2, Zt2p, Ñt2, Ñt2p, Ät2, Ät2p, Öt2, Öt2p, Üt2, Üt2p, ßt2, ßt2p, Çt2, Çt2p;
    /// <summary>
    /// The same layout for the 33 Cyrillic letters. The Ru_ prefix keeps these names apart from the
    /// Latin ones, because letters such as А, Е, О, Р and С look the same in both scripts but are
    /// different characters.
    /// </summary>
    public Sprite Ru_Аt1, Ru_Аt1p, Ru_Бt1, Ru_Бt1p, Ru_Вt1, Ru_Вt1p, Ru_Гt1, Ru_Гt1p, Ru_Дt1, Ru_Дt1p, Ru_Еt1, Ru_Еt1p, Ru_Жt1, Ru_Жt1p, Ru_Зt1, Ru_Зt1p, Ru_Иt1, Ru_Иt1p, Ru_Йt1, Ru_Йt1p, Ru_Кt1, Ru_Кt1p, Ru_Лt1, Ru_Лt1p, Ru_Мt1, Ru_Мt1p, Ru_Нt1, Ru_Нt1p, Ru_Оt1, Ru_Оt1p, Ru_Пt1, Ru_Пt1p, Ru_Рt1, Ru_Рt1p, Ru_Сt1, Ru_Сt1p, Ru_Тt1, Ru_Тt1p, Ru_Уt1, Ru_Уt1p, Ru_Фt1, Ru_Фt1p, Ru_Хt1, Ru_Хt1p, Ru_Цt1, Ru_Цt1p, Ru_Чt1, Ru_Чt1p, Ru_Шt1, Ru_Шt1p, Ru_Щt1, Ru_Щt1p, Ru_Ъt1, Ru_Ъt1p, Ru_Ыt1, Ru_Ыt1p, Ru_Ьt1, Ru_Ьt1p, Ru_Эt1, Ru_Эt1p, Ru_Юt1, Ru_Юt1p, Ru_Яt1, Ru_Яt1p, Ru_Ёt1, Ru_Ёt1p, Ru_Аt2, Ru_Аt2p, Ru_Бt2, Ru_Бt2p, Ru_Вt2, Ru_Вt2p, Ru_Гt2, Ru_Гt2p, Ru_Дt2, Ru_Дt2p, Ru_Еt2, Ru_Еt2p, Ru_Жt2, Ru_Жt2p, Ru_Зt2, Ru_Зt2p, Ru_Иt2, Ru_Иt2p, Ru_Йt2, Ru_Йt2p, Ru_Кt2, Ru_Кt2p, Ru_Лt2, Ru_Лt2p, Ru_Мt2, Ru_Мt2p, Ru_Нt2, Ru_Нt2p, Ru_Оt2, Ru_Оt2p, Ru_Пt2, Ru_Пt2p, Ru_Рt2, Ru_Рt2p, Ru_Сt2, Ru_Сt2p, Ru_Тt2, Ru_Тt2p, Ru_Уt2, Ru_Уt2p, Ru_Фt2, Ru_Фt2p, Ru_Хt2, Ru_Хt2p, Ru_Цt2, Ru_Цt2p, Ru_Чt2, Ru_Чt2p, Ru_Шt2, Ru_Шt2p, Ru_Щt2, Ru_Щt2p, Ru_Ъt2, Ru_Ъt2p, Ru_Ыt2, Ru_Ыt2p, Ru_Ьt2, Ru_Ьt2p, Ru_Эt2, Ru_Эt2p, Ru_Юt2, Ru_Юt2p, Ru_Яt2, Ru_Яt2p, Ru_Ёt2, Ru_Ёt2p;
    /// <summary>
    /// Ice trap sprites, one per Latin letter, with no theme or pressed variant. Both GetTrapLetter
    /// and GetSummonLetter read them.
    /// </summary>
    public Sprite IceA, IceB, IceC, IceD, IceE, IceF, IceG, IceH, IceI, IceJ, IceK, IceL, IceM, IceN, IceO, IceP, IceQ, IceR, IceS, IceT, IceU, IceV, IceW, IceX, IceY, IceZ, IceÑ, IceÄ, IceÖ, IceÜ, Iceß, IceÇ;
    public Sprite IceRu_А, IceRu_Б, IceRu_В, IceRu_Г, IceRu_Д, IceRu_Е, IceRu_Ж, IceRu_З, IceRu_И, IceRu_Й, IceRu_К, IceRu_Л, IceRu_М, IceRu_Н, IceRu_О, IceRu_П, IceRu_Р, IceRu_С, IceRu_Т, IceRu_У, IceRu_Ф, IceRu_Х, IceRu_Ц, IceRu_Ч, IceRu_Ш, IceRu_Щ, IceRu_Ъ, IceRu_Ы, IceRu_Ь, IceRu_Э, IceRu_Ю, IceRu_Я, IceRu_Ё;
    /// <summary>
    /// Bomb sprites. GetTrapLetter reads all of them, and GetSummonLetter reads only the vowels.
    /// </summary>
    public Sprite BombA, BombB, BombC, BombD, BombE, BombF, BombG, BombH, BombI, BombJ, BombK, BombL, BombM, BombN, BombO, BombP, BombQ, BombR, BombS, BombT, BombU, BombV, BombW, BombX, BombY, BombZ, BombÑ, BombÄ, BombÖ, BombÜ, Bombß, BombÇ;
    public Sprite BombRu_А, BombRu_Б, BombRu_В, BombRu_Г, BombRu_Д, BombRu_Е, BombRu_Ж, BombRu_З, BombRu_И, BombRu_Й, BombRu_К, BombRu_Л, BombRu_М, BombRu_Н, BombRu_О, BombRu_П, BombRu_Р, BombRu_С, BombRu_Т, BombRu_У, BombRu_Ф, BombRu_Х, BombRu_Ц, BombRu_Ч, BombRu_Ш, BombRu_Щ, BombRu_Ъ, BombRu_Ы, BombRu_Ь, BombRu_Э, BombRu_Ю, BombRu_Я, BombRu_Ё;
    /// <summary>
    /// Bombed sprites. Only GetTrapLetter reads them, because GetSummonLetter has no Bombed case.
    /// </summary>
    public Sprite BombedA, BombedB, BombedC, BombedD, BombedE, BombedF, BombedG, BombedH, BombedI, BombedJ, BombedK, BombedL, BombedM, BombedN, BombedO, BombedP, BombedQ, BombedR, BombedS, BombedT, BombedU, BombedV, BombedW, BombedX, BombedY, BombedZ, BombedÑ, BombedÄ, BombedÖ, BombedÜ, Bombedß, BombedÇ;
    public Sprite BombedRu_А, BombedRu_Б, BombedRu_В, BombedRu_Г, BombedRu_Д, BombedRu_Е, BombedRu_Ж, BombedRu_З, BombedRu_И, BombedRu_Й, BombedRu_К, BombedRu_Л, BombedRu_М, BombedRu_Н, BombedRu_О, BombedRu_П, BombedRu_Р, BombedRu_С, BombedRu_Т, BombedRu_У, BombedRu_Ф, BombedRu_Х, BombedRu_Ц, BombedRu_Ч, BombedRu_Ш, BombedRu_Щ, BombedRu_Ъ, BombedRu_Ы, BombedRu_Ь, BombedRu_Э, BombedRu_Ю, BombedRu_Я, BombedRu_Ё;
    /// <summary>
    /// Mag sprites. GetTrapLetter reads every letter, and GetSummonLetter reads only the vowel
    /// entries.
    /// </summary>
    public Sprite MagA, MagB, MagC, MagD, MagE, MagF, MagG, MagH, MagI, MagJ, MagK, MagL, MagM, MagN, MagO, MagP, MagQ, MagR, MagS, MagT, MagU, MagV, MagW, MagX, MagY, MagZ, MagÑ, MagÄ, MagÖ, MagÜ, Magß, MagÇ;
    public Sprite MagRu_А, MagRu_Б, MagRu_В, MagRu_Г, MagRu_Д, MagRu_Е, MagRu_Ж, MagRu_З, MagRu_И, MagRu_Й, MagRu_К, MagRu_Л, MagRu_М, MagRu_Н, MagRu_О, MagRu_П, MagRu_Р, MagRu_С, MagRu_Т, MagRu_У, MagRu_Ф, MagRu_Х, MagRu_Ц, MagRu_Ч, MagRu_Ш, MagRu_Щ, MagRu_Ъ, MagRu_Ы, MagRu_Ь, MagRu_Э, MagRu_Ю, MagRu_Я, MagRu_Ё;

    /// <summary>
    /// Summon-only sprites exist just for the five Latin vowels and the ten Cyrillic vowels,
    /// because GetSummonLetter only has cases for vowels.
    /// </summary>
    public Sprite SummonBigA, SummonBigE, SummonBigI, SummonBigO, SummonBigU;
    public Sprite SummonBigRu_А, SummonBigRu_Е, SummonBigRu_И, SummonBigRu_О, SummonBigRu_У, SummonBigRu_Ы, SummonBigRu_Э, SummonBigRu_Ю, SummonBigRu_Я, SummonBigRu_Ё;
    public Sprite SummonEyeA, SummonEyeE, SummonEyeI, SummonEyeO, SummonEyeU;
    public Sprite SummonEyeRu_А, SummonEyeRu_Е, SummonEyeRu_И, SummonEyeRu_О, SummonEyeRu_У, SummonEyeRu_Ы, SummonEyeRu_Э, SummonEyeRu_Ю, SummonEyeRu_Я, SummonEyeRu_Ё;
    public Sprite SummonSpyA, SummonSpyE, SummonSpyI, SummonSpyO, SummonSpyU;
    public Sprite SummonSpyRu_А, SummonSpyRu_Е, SummonSpyRu_И, SummonSpyRu_О, SummonSpyRu_У, SummonSpyRu_Ы, SummonSpyRu_Э, SummonSpyRu_Ю, SummonSpyRu_Я, SummonSpyRu_Ё;

    /// <summary>
    /// Unity calls Start once, before the component's first frame update. A GetSprite call made
    /// earlier, for example from another component's Awake, still sees TileTheme as 0 and gets the
    /// t2 set.
    /// </summary>
    private void Start() {

	    // Reads the saved theme, defaulting to 0 when the key was never written. The preference is
	    // read only here, so a later change to it takes effect only on a newly started instance of
	    // this component.
	    TileTheme = PlayerPrefs.GetInt("tilemode", 0);
    }

    /// <summary>
    /// Returns the unpressed tile sprite for the letter in the current theme. Matching is exact and
    /// case-sensitive on the whole string: "k" returns Kt1 or Kt2, but "K", "k " or a longer string
    /// match nothing and fall through to the default at the end. A null letter matches no case and
    /// takes the same path without throwing.
    /// </summary>
    public Sprite GetSprite(string letter)
    {


        // Theme 1 uses the t1 table, and any other stored value uses t2. For example, a tilemode
        // of 2 or -1 behaves exactly like 0.
        if (TileTheme.Equals(1))
        {
		    switch(letter) {
		    case "a": return At1;
		    case "b": return Bt1;
		    case "c": return Ct1;
		    case "d": return Dt1;
		    case "e": return Et1;
		    case "f": return Ft1;
		    case "g": return Gt1;
		    case "h": return Ht1;
		    case "i": return It1;
		    case "j": return Jt1;
		    case "k": return Kt1;
		    case "l": return Lt1;
		    case "m": return Mt1;
		    case "n": return Nt1;
		    case "o": return Ot1;
		    case "p": return Pt1;
		    case "q": return Qt1;
		    case "r": return Rt1;
		    case "s": return St1;
		    case "t": return Tt1;
		    case "u": return Ut1;
		    case "v": return Vt1;
		    case "w": return Wt1;
		    case "x": return Xt1;
		    case "y": return Yt1;
		    case "z": return Zt1;
		    // The six extra Latin letters match only as single precomposed characters. A
		    // decomposed form, such as n followed by a combining tilde, is a two-character string
		    // and matches no case.
		    case "ñ": return Ñt1;
		    case "ä": return Ät1;
		    case "ö": return Öt1;
		    case "ü": return Üt1;
		    case "ß": return ßt1;
		    case "ç": return Çt1;
		    // From here on the keys are Cyrillic. This "а" is a different character from the Latin
		    // "a" above, so a letter reaches only the sprites for its own script even when the two
		    // look the same.
		    case "а": return Ru_Аt1;
		    case "б": return Ru_Бt1;
		    case "в": return Ru_Вt1;
		    case "г": return Ru_Гt1;
		    case "д": return Ru_Дt1;
		    case "е": return Ru_Еt1;
		    // ё is listed between е and ж here but declared last among the fields. A switch looks
		    // only at the key, so the order of cases has no effect.
		    case "ё": return Ru_Ёt1;
		    case "ж": return Ru_Жt1;
		    case "з": return Ru_Зt1;
		    case "и": return Ru_Иt1;
		    case "й": return Ru_Йt1;
		    case "к": return Ru_Кt1;
		    case "л": return Ru_Лt1;
		    case "м": return Ru_Мt1;
		    case "н": return Ru_Нt1;
		    case "о": return Ru_Оt1;
		    case "п": return Ru_Пt1;
		    case "р": return Ru_Рt1;
		    case "с": return Ru_Сt1;
		    case "т": return Ru_Тt1;
		    case "у": return Ru_Уt1;
		    case "ф": return Ru_Фt1;
		    case "х": return Ru_Хt1;
		    case "ц": return Ru_Цt1;
		    case "ч": return Ru_Чt1;
		    case "ш": return Ru_Шt1;
		    case "щ": return Ru_Щt1;
		    case "ъ": return Ru_Ъt1;
		    case "ы": return Ru_Ыt1;
		    case "ь": return Ru_Ьt1;
		    case "э": return Ru_Эt1;
		    case "ю": return Ru_Юt1;
		    case "я": return Ru_Яt1;
	    	}

        }
        else
        {
		    // Mirrors the theme-1 table key for key and returns the t2 fields. A letter added to
		    // only one of the two tables returns the fallback in the other theme.
		    switch(letter) {
		    case "a": return At2;
		    case "b": return Bt2;
		    case "c": return Ct2;
		    case "d": return Dt2;
		    case "e": return Et2;
		    case "f": return Ft2;
		    case "g": return Gt2;
		    case "h": return Ht2;
		    case "i": return It2;
		    case "j": return Jt2;
		    case "k": return Kt2;
		    case "l": return Lt2;
		    case "m": return Mt2;
		    case "n": return Nt2;
		    case "o": return Ot2;
		    case "p": return Pt2;
		    case "q": return Qt2;
		    case "r": return Rt2;
		    case "s": return St2;
		    case "t": return Tt2;
		    case "u": return Ut2;
		    case "v": return Vt2;
		    case "w": return Wt2;
		    case "x": return Xt2;
		    case "y": return Yt2;
		    case "z": return Zt2;
		    case "ñ": return Ñt2;
		    case "ä": return Ät2;
		    case "ö": return Öt2;
		    case "ü": return Üt2;
		    case "ß": return ßt2;
		    case "ç": return Çt2;
		    case "а": return Ru_Аt2;
		    case "б": return Ru_Бt2;
		    case "в": return Ru_Вt2;
		    case "г": return Ru_Гt2;
		    case "д": return Ru_Дt2;
		    case "е": return Ru_Еt2;
		    case "ё": return Ru_Ёt2;
		    case "ж": return Ru_Жt2;
		    case "з": return Ru_Зt2;
		    case "и": return Ru_Иt2;
		    case "й": return Ru_Йt2;
		    case "к": return Ru_Кt2;
		    case "л": return Ru_Лt2;
		    case "м": return Ru_Мt2;
		    case "н": return Ru_Нt2;
		    case "о": return Ru_Оt2;
		    case "п": return Ru_Пt2;
		    case "р": return Ru_Рt2;
		    case "с": return Ru_Сt2;
		    case "т": return Ru_Тt2;
		    case "у": return Ru_Уt2;
		    case "ф": return Ru_Фt2;
		    case "х": return Ru_Хt2;
		    case "ц": return Ru_Цt2;
		    case "ч": return Ru_Чt2;
		    case "ш": return Ru_Шt2;
		    case "щ": return Ru_Щt2;
		    case "ъ": return Ru_Ъt2;
		    case "ы": return Ru_Ыt2;
		    case "ь": return Ru_Ьt2;
		    case "э": return Ru_Эt2;
		    case "ю": return Ru_Юt2;
		    case "я": return Ru_Яt2;
	    	}
        }

        // Reached by any letter with no case in the chosen table. It returns the theme-1 a sprite
        // even when the current theme is t2.
        return At1;
    }

    /// <summary>
    /// Pressed counterpart of GetSprite: it uses the same theme test and the same keys but returns
    /// the fields with the p suffix. Swapping one letter between GetSprite and GetPressedSprite
    /// therefore keeps the same theme.
    /// </summary>
    public Sprite GetPressedSprite(string letter)
    {
        // Uses the same TileTheme test as GetSprite, so the two methods agree on the theme for as
        // long as TileTheme is unchanged.
        if (TileTheme.Equals(1))
        {
		    switch(letter) {
		    case "a": return At1p;
		    case "b": return Bt1p;
		    case "c": return Ct1p;
		    case "d": return Dt1p;
		    case "e": return Et1p;
		    case "f": return Ft1p;
		    case "g": return Gt1p;
		    case "h": return Ht1p;
		    case "i": return It1p;
		    case "j": return Jt1p;
		    case "k": return Kt1p;
		    case "l": return Lt1p;
		    case "m": return Mt1p;
		    case "n": return Nt1p;
		    case "o": return Ot1p;
		    case "p": return Pt1p;
		    case "q": return Qt1p;
		    case "r": return Rt1p;
		    case "s": return St1p;
		    case "t": return Tt1p;
		    case "u": return Ut1p;
		    case "v": return Vt1p;
		    case "w": return Wt1p;
		    case "x": return Xt1p;
		    case "y": return Yt1p;
		    case "z": return Zt1p;
		    case "ñ": return Ñt1p;
		    case "ä": return Ät1p;
		    case "ö": return Öt1p;
		    case "ü": return Üt1p;
		    case "ß": return ßt1p;
		    case "ç": return Çt1p;

		    // Cyrillic pressed sprites for theme 1. As in GetSprite, these keys are distinct from
		    // the look-alike Latin keys above.
		    case "а": return Ru_Аt1p;
		    case "б": return Ru_Бt1p;
		    case "в": return Ru_Вt1p;
		    case "г": return Ru_Гt1p;
		    case "д": return Ru_Дt1p;
		    case "е": return Ru_Еt1p;
		    case "ё": return Ru_Ёt1p;
		    case "ж": return Ru_Жt1p;
		    case "з": return Ru_Зt1p;
		    case "и": return Ru_Иt1p;
		    case "й": return Ru_Йt1p;
		    case "к": return Ru_Кt1p;
		    case "л": return Ru_Лt1p;
		    case "м": return Ru_Мt1p;
		    case "н": return Ru_Нt1p;
		    case "о": return Ru_Оt1p;
		    case "п": return Ru_Пt1p;
		    case "р": return Ru_Рt1p;
		    case "с": return Ru_Сt1p;
		    case "т": return Ru_Тt1p;
		    case "у": return Ru_Уt1p;
		    case "ф": return Ru_Фt1p;
		    case "х": return Ru_Хt1p;
		    case "ц": return Ru_Цt1p;
		    case "ч": return Ru_Чt1p;
		    case "ш": return Ru_Шt1p;
		    case "щ": return Ru_Щt1p;
		    case "ъ": return Ru_Ъt1p;
		    case "ы": return Ru_Ыt1p;
		    case "ь": return Ru_Ьt1p;
		    case "э": return Ru_Эt1p;
		    case "ю": return Ru_Юt1p;
		    case "я": return Ru_Яt1p;

	    	}

        }
        else
        {
		    // Theme-2 pressed table. Any letter that is missing here falls through to the
		    // unpressed default below.
		    switch(letter) {
		    case "a": return At2p;
		    case "b": return Bt2p;
		    case "c": return Ct2p;
		    case "d": return Dt2p;
		    case "e": return Et2p;
		    case "f": return Ft2p;
		    case "g": return Gt2p;
		    case "h": return Ht2p;
		    case "i": return It2p;
		    case "j": return Jt2p;
		    case "k": return Kt2p;
		    case "l": return Lt2p;
		    case "m": return Mt2p;
		    case "n": return Nt2p;
		    case "o": return Ot2p;
		    case "p": return Pt2p;
		    case "q": return Qt2p;
		    case "r": return Rt2p;
		    case "s": return St2p;
		    case "t": return Tt2p;
		    case "u": return Ut2p;
		    case "v": return Vt2p;
		    case "w": return Wt2p;
		    case "x": return Xt2p;
		    case "y": return Yt2p;
		    case "z": return Zt2p;
		    case "ñ": return Ñt2p;
		    case "ä": return Ät2p;
		    case "ö": return Öt2p;
		    case "ü": return Üt2p;
		    case "ß": return ßt2p;
		    case "ç": return Çt2p;

		    case "а": return Ru_Аt2p;
		    case "б": return Ru_Бt2p;
		    case "в": return Ru_Вt2p;
		    case "г": return Ru_Гt2p;
		    case "д": return Ru_Дt2p;
		    case "е": return Ru_Еt2p;
		    case "ё": return Ru_Ёt2p;
		    case "ж": return Ru_Жt2p;
		    case "з": return Ru_Зt2p;
		    case "и": return Ru_Иt2p;
		    case "й": return Ru_Йt2p;
		    case "к": return Ru_Кt2p;
		    case "л": return Ru_Лt2p;
		    case "м": return Ru_Мt2p;
		    case "н": return Ru_Нt2p;
		    case "о": return Ru_Оt2p;
		    case "п": return Ru_Пt2p;
		    case "р": return Ru_Рt2p;
		    case "с": return Ru_Сt2p;
		    case "т": return Ru_Тt2p;
		    case "у": return Ru_Уt2p;
		    case "ф": return Ru_Фt2p;
		    case "х": return Ru_Хt2p;
		    case "ц": return Ru_Цt2p;
		    case "ч": return Ru_Чt2p;
		    case "ш": return Ru_Шt2p;
		    case "щ": return Ru_Щt2p;
		    case "ъ": return Ru_Ъt2p;
		    case "ы": return Ru_Ыt2p;
		    case "ь": return Ru_Ьt2p;
		    case "э": return Ru_Эt2p;
		    case "ю": return Ru_Юt2p;
		    case "я": return Ru_Яt2p;

	    	}
        }
        // An unknown letter gets the unpressed theme-1 a sprite, not a pressed one, in either
        // theme.
        return At1;
    }

    /// <summary>
    /// Returns the trap overlay sprite for the letter and type, regardless of TileTheme. Only Ice,
    /// Mag, Bomb and Bombed have tables here. Any other TrapType, such as Big, Eye or Spy, matches
    /// no outer case and returns IceA. Each table takes the same 65 letter keys as GetSprite.
    /// </summary>
    public Sprite GetTrapLetter(string letter, TrapType type)
    {
	    // Outer switch picks the sprite set by type, and the inner switch picks the letter within
	    // that set.
	    switch(type) {
	    // Ice table covering every Latin and Cyrillic letter that GetSprite handles.
	    case TrapType.Ice:
		    switch (letter)
		    {
			    case "a": return IceA;
			    case "b": return IceB;
			    case "c": return IceC;
			    case "d": return IceD;
			    case "e": return IceE;
			    case "f": return IceF;
			    case "g": return IceG;
			    case "h": return IceH;
			    case "i": return IceI;
			    case "j": return IceJ;
			    case "k": return IceK;
			    case "l": return IceL;
			    case "m": return IceM;
			    case "n": return IceN;
			    case "o": return IceO;
			    case "p": return IceP;
			    case "q": return IceQ;
			    case "r": return IceR;
			    case "s": return IceS;
			    case "t": return IceT;
			    case "u": return IceU;
			    case "v": return IceV;
			    case "w": return IceW;
			    case "x": return IceX;
			    case "y": return IceY;
			    case "z": return IceZ;
			    case "ñ": return IceÑ;
			    case "ä": return IceÄ;
			    case "ö": return IceÖ;
			    case "ü": return IceÜ;
			    case "ß": return Iceß;
			    case "ç": return IceÇ;

			    case "а": return IceRu_А;
			    case "б": return IceRu_Б;
			    case "в": return IceRu_В;
			    case "г": return IceRu_Г;
			    case "д": return IceRu_Д;
			    case "е": return IceRu_Е;
			    case "ё": return IceRu_Ё;
			    case "ж": return IceRu_Ж;
			    case "з": return IceRu_З;
			    case "и": return IceRu_И;
			    case "й": return IceRu_Й;
			    case "к": return IceRu_К;
			    case "л": return IceRu_Л;
			    case "м": return IceRu_М;
			    case "н": return IceRu_Н;
			    case "о": return IceRu_О;
			    case "п": return IceRu_П;
			    case "р": return IceRu_Р;
			    case "с": return IceRu_С;
			    case "т": return IceRu_Т;
			    case "у": return IceRu_У;
			    case "ф": return IceRu_Ф;
			    case "х": return IceRu_Х;
			    case "ц": return IceRu_Ц;
			    case "ч": return IceRu_Ч;
			    case "ш": return IceRu_Ш;
			    case "щ": return IceRu_Щ;
			    case "ъ": return IceRu_Ъ;
			    case "ы": return IceRu_Ы;
			    case "ь": return IceRu_Ь;
			    case "э": return IceRu_Э;
			    case "ю": return IceRu_Ю;
			    case "я": return IceRu_Я;
		    }
		    // This break runs only when the letter had no case, because every matching case
		    // returns. Control then reaches the IceA default, so an unknown letter on an Ice trap
		    // gets the Ice a sprite.
		    break;
		// Mag table with the same keys as the Ice table.
		case TrapType.Mag:
		    switch (letter)
		    {
			    case "a": return MagA;
			    case "b": return MagB;
			    case "c": return MagC;
			    case "d": return MagD;
			    case "e": return MagE;
			    case "f": return MagF;
			    case "g": return MagG;
			    case "h": return MagH;
			    case "i": return MagI;
			    case "j": return MagJ;
			    case "k": return MagK;
			    case "l": return MagL;
			    case "m": return MagM;
			    case "n": return MagN;
			    case "o": return MagO;
			    case "p": return MagP;
			    case "q": return MagQ;
			    case "r": return MagR;
			    case "s": return MagS;
			    case "t": return MagT;
			    case "u": return MagU;
			    case "v": return MagV;
			    case "w": return MagW;
			    case "x": return MagX;
			    case "y": return MagY;
			    case "z": return MagZ;
			    case "ñ": return MagÑ;
			    case "ä": return MagÄ;
			    case "ö": return MagÖ;
			    case "ü": return MagÜ;
			    case "ß": return Magß;
			    case "ç": return MagÇ;

			    case "а": return MagRu_А;
			    case "б": return MagRu_Б;
			    case "в": return MagRu_В;
			    case "г": return MagRu_Г;
			    case "д": return MagRu_Д;
			    case "е": return MagRu_Е;
			    case "ё": return MagRu_Ё;
			    case "ж": return MagRu_Ж;
			    case "з": return MagRu_З;
			    case "и": return MagRu_И;
			    case "й": return MagRu_Й;
			    case "к": return MagRu_К;
			    case "л": return MagRu_Л;
			    case "м": return MagRu_М;
			    case "н": return MagRu_Н;
			    case "о": return MagRu_О;
			    case "п": return MagRu_П;
			    case "р": return MagRu_Р;
			    case "с": return MagRu_С;
			    case "т": return MagRu_Т;
			    case "у": return MagRu_У;
			    case "ф": return MagRu_Ф;
			    case "х": return MagRu_Х;
			    case "ц": return MagRu_Ц;
			    case "ч": return MagRu_Ч;
			    case "ш": return MagRu_Ш;
			    case "щ": return MagRu_Щ;
			    case "ъ": return MagRu_Ъ;
			    case "ы": return MagRu_Ы;
			    case "ь": return MagRu_Ь;
			    case "э": return MagRu_Э;
			    case "ю": return MagRu_Ю;
			    case "я": return MagRu_Я;
		    }
		    // With no letter match, a Mag trap also ends at IceA rather than at a Mag sprite.
		    break;
	    
	    	// Bomb table with the same keys as the Ice table.
	    	case TrapType.Bomb:
	    	    switch (letter)
	    	    {
	    		case "a": return BombA;
	    		case "b": return BombB;
	    		case "c": return BombC;
	    		case "d": return BombD;
	    		case "e": return BombE;
	    		case "f": return BombF;
	    		case "g": return BombG;
	    		case "h": return BombH;
	    		case "i": return BombI;
	    		case "j": return BombJ;
	    		case "k": return BombK;
	    		case "l": return BombL;
	    		case "m": return BombM;
	    		case "n": return BombN;
	    		case "o": return BombO;
	    		case "p": return BombP;
	    		case "q": return BombQ;
	    		case "r": return BombR;
	    		case "s": return BombS;
	    		case "t": return BombT;
	    		case "u": return BombU;
	    		case "v": return BombV;
	    		case "w": return BombW;
	    		case "x": return BombX;
	    		case "y": return BombY;
	    		case "z": return BombZ;
	    		case "ñ": return BombÑ;
	    		case "ä": return BombÄ;
	    		case "ö": return BombÖ;
	    		case "ü": return BombÜ;
	    		case "ß": return Bombß;
	    		case "ç": return BombÇ;
	
	    		case "а": return BombRu_А;
	    		case "б": return BombRu_Б;
	    		case "в": return BombRu_В;
	    		case "г": return BombRu_Г;
	    		case "д": return BombRu_Д;
	    		case "е": return BombRu_Е;
	    		case "ё": return BombRu_Ё;
	    		case "ж": return BombRu_Ж;
	    		case "з": return BombRu_З;
	    		case "и": return BombRu_И;
	    		case "й": return BombRu_Й;
	    		case "к": return BombRu_К;
	    		case "л": return BombRu_Л;
	    		case "м": return BombRu_М;
	    		case "н": return BombRu_Н;
	    		case "о": return BombRu_О;
	    		case "п": return BombRu_П;
	    		case "р": return BombRu_Р;
	    		case "с": return BombRu_С;
	    		case "т": return BombRu_Т;
	    		case "у": return BombRu_У;
	    		case "ф": return BombRu_Ф;
	    		case "х": return BombRu_Х;
	    		case "ц": return BombRu_Ц;
	    		case "ч": return BombRu_Ч;
	    		case "ш": return BombRu_Ш;
	    		case "щ": return BombRu_Щ;
	    		case "ъ": return BombRu_Ъ;
	    		case "ы": return BombRu_Ы;
	    		case "ь": return BombRu_Ь;
	    		case "э": return BombRu_Э;
	    		case "ю": return BombRu_Ю;
	    		case "я": return BombRu_Я;
	    	    }
	    	    // With no letter match, a Bomb trap also ends at IceA.
	    	    break;
	    
		// Bombed has its own sprite set, and only this method can return it.
		case TrapType.Bombed:
		    switch (letter)
		    {
			    case "a": return BombedA;
			    case "b": return BombedB;
			    case "c": return BombedC;
			    case "d": return BombedD;
			    case "e": return BombedE;
			    case "f": return BombedF;
			    case "g": return BombedG;
			    case "h": return BombedH;
			    case "i": return BombedI;
			    case "j": return BombedJ;
			    case "k": return BombedK;
			    case "l": return BombedL;
			    case "m": return BombedM;
			    case "n": return BombedN;
			    case "o": return BombedO;
			    case "p": return BombedP;
			    case "q": return BombedQ;
			    case "r": return BombedR;
			    case "s": return BombedS;
			    case "t": return BombedT;
			    case "u": return BombedU;
			    case "v": return BombedV;
			    case "w": return BombedW;
			    case "x": return BombedX;
			    case "y": return BombedY;
			    case "z": return BombedZ;
			    case "ñ": return BombedÑ;
			    case "ä": return BombedÄ;
			    case "ö": return BombedÖ;
			    case "ü": return BombedÜ;
			    case "ß": return Bombedß;
			    case "ç": return BombedÇ;

			    case "а": return BombedRu_А;
			    case "б": return BombedRu_Б;
			    case "в": return BombedRu_В;
			    case "г": return BombedRu_Г;
			    case "д": return BombedRu_Д;
			    case "е": return BombedRu_Е;
			    case "ё": return BombedRu_Ё;
			    case "ж": return BombedRu_Ж;
			    case "з": return BombedRu_З;
			    case "и": return BombedRu_И;
			    case "й": return BombedRu_Й;
			    case "к": return BombedRu_К;
			    case "л": return BombedRu_Л;
			    case "м": return BombedRu_М;
			    case "н": return BombedRu_Н;
			    case "о": return BombedRu_О;
			    case "п": return BombedRu_П;
			    case "р": return BombedRu_Р;
			    case "с": return BombedRu_С;
			    case "т": return BombedRu_Т;
			    case "у": return BombedRu_У;
			    case "ф": return BombedRu_Ф;
			    case "х": return BombedRu_Х;
			    case "ц": return BombedRu_Ц;
			    case "ч": return BombedRu_Ч;
			    case "ш": return BombedRu_Ш;
			    case "щ": return BombedRu_Щ;
			    case "ъ": return BombedRu_Ъ;
			    case "ы": return BombedRu_Ы;
			    case "ь": return BombedRu_Ь;
			    case "э": return BombedRu_Э;
			    case "ю": return BombedRu_Ю;
			    case "я": return BombedRu_Я;
		    }		    			
		    // With no letter match, a Bombed trap ends at IceA like the other types.
		    break;
		}
        // Shared fallback for an unknown type and for an unknown letter. Example:
        // GetTrapLetter("1", TrapType.Bomb) finds no case in the Bomb table, breaks out, and
        // returns IceA.
        return IceA;
    }

    /// <summary>
    /// Returns the sprite for a vowel under a summon type. The Latin keys are a, e, i, o and u, and
    /// the Cyrillic keys are а, е, ё, и, о, у, ы, э, ю and я. A consonant such as "b" finds no case
    /// and returns IceA, even for a Spy summon. Bombed has no case here, so it also returns IceA.
    /// </summary>
    public Sprite GetSummonLetter(string letter, TrapType type)
    {
	    // Six types have tables here, two more than in GetTrapLetter, and Bombed is the only type
	    // of the two methods that this one lacks.
	    switch(type) {
	    	// Ice, Mag and Bomb reuse the trap sprites. For a vowel under any of these three
	    	// types, this method and GetTrapLetter return the same field.
	    	case TrapType.Ice:

		    	switch (letter)
		    	{
			    	// Only the Latin vowels have cases; y and the accented vowels ä, ö and ü are
			    	// not listed, so they fall to IceA.
			    	case "a": return IceA;
			    	case "e": return IceE;
			    	case "i": return IceI;
			    	case "o": return IceO;
			    	case "u": return IceU;

			    	// Cyrillic vowel keys, including ё, ы, э, ю and я, which have no Latin
			    	// counterpart in the table above.
			    	case "а": return IceRu_А;
			    	case "е": return IceRu_Е;
			    	case "ё": return IceRu_Ё;
			    	case "и": return IceRu_И;
			    	case "о": return IceRu_О;
			    	case "у": return IceRu_У;
			    	case "ы": return IceRu_Ы;
			    	case "э": return IceRu_Э;
			    	case "ю": return IceRu_Ю;
			    	case "я": return IceRu_Я;
		    	}
		    	break;
		    	
	    	// Big, Eye and Spy use the Summon sprite fields, which exist only for these vowel
	    	// keys.
	    	case TrapType.Big:
		    	
		    	switch (letter)
		    	{
			    	case "a": return SummonBigA;
			    	case "e": return SummonBigE;
			    	case "i": return SummonBigI;
			    	case "o": return SummonBigO;
			    	case "u": return SummonBigU;

			    	case "а": return SummonBigRu_А;
			    	case "е": return SummonBigRu_Е;
			    	case "ё": return SummonBigRu_Ё;
			    	case "и": return SummonBigRu_И;
			    	case "о": return SummonBigRu_О;
			    	case "у": return SummonBigRu_У;
			    	case "ы": return SummonBigRu_Ы;
			    	case "э": return SummonBigRu_Э;
			    	case "ю": return SummonBigRu_Ю;
			    	case "я": return SummonBigRu_Я;
		    	}	
		    	break;
		    	
		    	// Eye summon table, with the same vowel keys as Big.
		    	case TrapType.Eye:
		    	
		    	switch (letter)
		    	{
			    	case "a": return SummonEyeA;
			    	case "e": return SummonEyeE;
			    	case "i": return SummonEyeI;
			    	case "o": return SummonEyeO;
			    	case "u": return SummonEyeU;

			    	case "а": return SummonEyeRu_А;
			    	case "е": return SummonEyeRu_Е;
			    	case "ё": return SummonEyeRu_Ё;
			    	case "и": return SummonEyeRu_И;
			    	case "о": return SummonEyeRu_О;
			    	case "у": return SummonEyeRu_У;
			    	case "ы": return SummonEyeRu_Ы;
			    	case "э": return SummonEyeRu_Э;
			    	case "ю": return SummonEyeRu_Ю;
			    	case "я": return SummonEyeRu_Я;
		    	}	
		    	break;
	
		    	// Mag summon reuses the Mag trap sprites, but for vowels only; a consonant goes to
		    	// IceA here even though GetTrapLetter would return its Mag sprite.
		    	case TrapType.Mag:
		    	
		    	switch (letter)
		    	{
			    	case "a": return MagA;
			    	case "e": return MagE;
			    	case "i": return MagI;
			    	case "o": return MagO;
			    	case "u": return MagU;

			    	case "а": return MagRu_А;
			    	case "е": return MagRu_Е;
			    	case "ё": return MagRu_Ё;
			    	case "и": return MagRu_И;
			    	case "о": return MagRu_О;
			    	case "у": return MagRu_У;
			    	case "ы": return MagRu_Ы;
			    	case "э": return MagRu_Э;
			    	case "ю": return MagRu_Ю;
			    	case "я": return MagRu_Я;
		    	}	
		    	break;

		    	// Spy summon table, with the same vowel keys as Big and Eye.
		    	case TrapType.Spy:
		    	
		    	switch (letter)
		    	{
			    	case "a": return SummonSpyA;
			    	case "e": return SummonSpyE;
			    	case "i": return SummonSpyI;
			    	case "o": return SummonSpyO;
			    	case "u": return SummonSpyU;

			    	case "а": return SummonSpyRu_А;
			    	case "е": return SummonSpyRu_Е;
			    	case "ё": return SummonSpyRu_Ё;
			    	case "и": return SummonSpyRu_И;
			    	case "о": return SummonSpyRu_О;
			    	case "у": return SummonSpyRu_У;
			    	case "ы": return SummonSpyRu_Ы;
			    	case "э": return SummonSpyRu_Э;
			    	case "ю": return SummonSpyRu_Ю;
			    	case "я": return SummonSpyRu_Я;
		    	}	
		    	break;

		    	// Bomb summon reuses the Bomb trap sprites for vowels; any other letter breaks out
		    	// to IceA.
		    	case TrapType.Bomb:
		    	
		    	switch (letter)
		    	{
			    	case "a": return BombA;
			    	case "e": return BombE;
			    	case "i": return BombI;
			    	case "o": return BombO;
			    	case "u": return BombU;

			    	case "а": return BombRu_А;
			    	case "е": return BombRu_Е;
			    	case "ё": return BombRu_Ё;
			    	case "и": return BombRu_И;
			    	case "о": return BombRu_О;
			    	case "у": return BombRu_У;
			    	case "ы": return BombRu_Ы;
			    	case "э": return BombRu_Э;
			    	case "ю": return BombRu_Ю;
			    	case "я": return BombRu_Я;
		    	}	
		    	break;
		}
        // Consonants, unlisted letters, unhandled types and a null letter all end here with the
        // Ice a sprite.
        return IceA;
    }
}
