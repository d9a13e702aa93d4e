// Language numbers compared with DataControl.GetLang() (an int), so plain int constants (BadgeManager).
public static class Lang
{
    public const int RU = 2;
}
