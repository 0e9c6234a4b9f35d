using MIVEFEN.Localization;

/// <summary>
/// A TextMesh Pro label showing a localized text by id, with {0}, {1}, .. filled in from its params.
/// </summary>
public class TMPStringLabel : TMProLocalizedLabel
{
	public void RefreshWithId(string id)
	{
		Refresh(id);
	}

	public void RefreshWithParams(params string[] locParams)
	{
		RefreshParams(locParams);
	}

	public void SetParams(params string[] locParams)
	{
		RefreshParams(locParams);
	}

	/// <summary>
	/// Shows a text as it is, not a localized one.
	/// </summary>
	public void SetText(string text)
	{
		RefreshExplicit(text);
	}
}
