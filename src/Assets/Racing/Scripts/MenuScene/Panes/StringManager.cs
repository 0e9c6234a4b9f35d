/*
 * Static front over LocalizationManager for language ids, the force-English switch and text
 * lookup. Get returns an empty string for a null, empty or unknown id instead of asking
 * LocalizationManager.
 */
using MIVEFEN.Localization;

public static class StringManager
{
  public static string currentLangId
  {
    get { return LocalizationManager.CurrentLangId; }
  }

  public static string SystemLang
  {
    get { return LocalizationManager.SystemLangId; }
  }

  public static bool ForceEnglish
  {
    get { return LocalizationManager.ForceEnglish; }
    set { LocalizationManager.ForceEnglish = value; }
  }

  public static bool Has (string id)
  {
    return !string.IsNullOrEmpty(id) && LocalizationManager.Has(id);
  }

  public static string Get (string id)
  {
    return Has(id) ? LocalizationManager.GetText(id) : string.Empty;
  }
}
