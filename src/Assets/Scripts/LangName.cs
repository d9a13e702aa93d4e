// Language numbers as DataControl's langVal and LangManager.SetLanguage use them.
public enum LangName
{
    /// <summary>
    /// The order sets the numbers, English 0 through Italian 6.
    /// </summary>
    English,
    Spanish,
    Russian,
    Portuguese,
    French,
    German,
    Italian
}
