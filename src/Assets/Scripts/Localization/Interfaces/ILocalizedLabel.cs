namespace MIVEFEN.Localization
{
    public interface ILocalizedLabel : IFontLabel
    {
        // Localize a specified text by fetching values from defocto language file
        void Refresh(string id);

        // Localize a specified text by fetching values from defocto language file and then subst
        // $1, $2, .. to provided params strings
        void Refresh(string id, params string[] locParams);

        // Localize a specified text explicitly without using any language files. Doesn't offer any
        // embeded localization mechanism in text loc key
        void RefreshExplicit(string text);

        /// <summary>
        /// Reference-size pair: ask whether the sizes match, or adopt the current size as the new
        /// reference.
        /// </summary>
        bool IsReferenceSizeMatched();
        void MatchReferenceSizeToCurrent();
    }
}
