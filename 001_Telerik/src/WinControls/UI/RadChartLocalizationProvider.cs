/*
 * Supplies the built-in English texts for chart palette names. GetLocalizedString maps each
 * RadChartStringId constant to its display text, and returns an empty string for any other id.
 */
using Telerik.WinControls.Localization;

namespace Telerik.WinControls.UI
{
    public class RadChartLocalizationProvider : LocalizationProvider<RadChartLocalizationProvider>
    {
        public override string GetLocalizedString(string id)
        {
            // Switching on these ids works because RadChartStringId fields are compile-time
            // constants; an id added there without a case here resolves to an empty string.
            switch (id)
            {
                case RadChartStringId.Palette:
                    return "Palette";
                case RadChartStringId.PaletteArctic:
                    return "Arctic";
                case RadChartStringId.PaletteAutumn:
                    return "Autumn";
                case RadChartStringId.PaletteCold:
                    return "Cold";
                case RadChartStringId.PaletteFlower:
                    return "Flower";
                case RadChartStringId.PaletteForest:
                    return "Forest";
                case RadChartStringId.PaletteGrayscale:
                    return "Grayscale";
                case RadChartStringId.PaletteGround:
                    return "Ground";
                case RadChartStringId.PaletteLilac:
                    return "Lilac";
                case RadChartStringId.PaletteMetro:
                    return "Metro";
                case RadChartStringId.PaletteNatural:
                    return "Natural";
                case RadChartStringId.PalettePastel:
                    return "Pastel";
                case RadChartStringId.PaletteRainbow:
                    return "Rainbow";
                case RadChartStringId.PaletteSpring:
                    return "Spring";
                case RadChartStringId.PaletteSummer:
                    return "Summer";
                case RadChartStringId.PaletteWarm:
                    return "Warm";
                // The text for this id has no space, exactly as it is written.
                case RadChartStringId.PaletteWindows8:
                    return "Windows8";
                case RadChartStringId.PaletteSun:
                    return "Sun";
                // An unknown id, and a null id, fall to this branch, so callers get an empty
                // string instead of an exception.
                default:
                    return string.Empty;
            }
        }
    }
}
