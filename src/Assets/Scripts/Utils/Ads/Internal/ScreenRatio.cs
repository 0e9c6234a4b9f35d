/*
 * Screen ratio categories, where RatioUnset marks that no ratio is chosen.
 */
namespace MIVEFEN.Ads
{
	public enum ScreenRatio
	{
		Ratio43,
		Ratio32,
		Ratio1610,
		Ratio169,
		RatioUnset
	}
}
