// Language numbers (DataControl.GetLang()) of the flags shown in the friend list.
public enum Langs
{
    /// <summary>
    /// es is 1 and the rest follow in order; cases in Awake use these values.
    /// </summary>
    es = 1,
    ru,
    br,
    fr,
    de,
    it
}
