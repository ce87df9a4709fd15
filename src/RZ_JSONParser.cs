using FullInspector;

public static class RZ_JSONParser

{
    /// <summary>
    /// Returns the MageAppUILang name of the device language.
    /// </summary>
    public static string GetSystemLanguage()
    {
        var mageLang = UnityEngine.Application.systemLanguage.ToMageAppUILang();
        return (System.Enum.GetName(mageLang.GetType(), mageLang));
    }
}
