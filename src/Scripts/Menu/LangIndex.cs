// Language numbers compared with DataControl.GetLang() in the tutorial. Vietnamese is not one of the
// game's seven languages (0-6), so it never matches one of them.
public enum LangIndex
{
    VIE = 7
}
