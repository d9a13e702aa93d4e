// States of a language button, as LangSelectScript.ChangeLangState(btn, state) reads them.
public enum BundleState
{
    DOWNLOADING = 1,
    DONE = 2,
    CHANGING_LANG = 3,
    ERROR = 4
}
