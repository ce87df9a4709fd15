using FullInspector;

public static class RZ_JSONParser

{
    /// <summary>
    /// Always returns the name of MageAppUILang.ru, whatever the device language.
    /// </summary>
    public static string GetSystemLanguage()
    {
        var mageLang = MageAppUILang.ru;
        return (System.Enum.GetName(mageLang.GetType(), mageLang));
    }
}
