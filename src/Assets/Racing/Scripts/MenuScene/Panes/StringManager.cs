using MIVEFEN.Localization;

/// <summary>
/// The texts of the game by id, in the current language, as LocalizationManager holds them.
/// </summary>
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

  /// <summary>
  /// Shows the game in English instead of the system language; kept in PlayerPrefs.
  /// </summary>
  public static bool ForceEnglish
  {
    get { return LocalizationManager.ForceEnglish; }
    set { LocalizationManager.ForceEnglish = value; }
  }

  public static bool Has (string id)
  {
    return !string.IsNullOrEmpty(id) && LocalizationManager.Has(id);
  }

  /// <summary>
  /// Gets the text with the given id, or an empty string when there is none.
  /// </summary>
  public static string Get (string id)
  {
    return Has(id) ? LocalizationManager.GetText(id) : string.Empty;
  }
}
