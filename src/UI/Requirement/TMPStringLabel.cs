/*
 * Exposes public wrappers that pass a localization id, a set of parameters or literal text to the
 * inherited label's Refresh methods; RefreshWithParams and SetParams do exactly the same thing.
 */
using MIVEFEN.Localization;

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

	public void SetText(string text)
	{
		RefreshExplicit(text);
	}
}
