/*
 * Defines the ids that RadChartLocalizationProvider switches on: one string constant for each
 * palette name plus the Palette heading, each equal to its own field name.
 */
namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The fields are const, so they can serve as switch case labels; changing a value changes the
    /// key that GetLocalizedString has to match.
    /// </summary>
    public class RadChartStringId
    {
        public const string Palette = "Palette";
        public const string PaletteArctic = "PaletteArctic";
        public const string PaletteAutumn = "PaletteAutumn";
        public const string PaletteCold = "PaletteCold";
        public const string PaletteFlower = "PaletteFlower";
        public const string PaletteForest = "PaletteForest";
        public const string PaletteGrayscale = "PaletteGrayscale";
        public const string PaletteGround = "PaletteGround";
        public const string PaletteLilac = "PaletteLilac";
        public const string PaletteMetro = "PaletteMetro";
        public const string PaletteNatural = "PaletteNatural";
        public const string PalettePastel = "PalettePastel";
        public const string PaletteRainbow = "PaletteRainbow";
        public const string PaletteSpring = "PaletteSpring";
        public const string PaletteSummer = "PaletteSummer";
        public const string PaletteWarm = "PaletteWarm";
        public const string PaletteWindows8 = "PaletteWindows8";
        public const string PaletteSun = "PaletteSun";
    }
}
