/*
 * Supplies a fixed set of named chart color palettes, each built in code from hard-coded color
 * strings and cached after its first use. Each static property creates its palette lazily, once,
 * using double-checked locking on one shared lock object, and stores it in its own static field so
 * later reads return the same instance. Creation goes through LoadPalette, which hands the name to
 * GetDefault. GetDefault matches the name against the public name constants and fills a new
 * ChartPalette with PaletteEntry objects in a fixed order. A name that matches no constant yields
 * ChartPalette.Empty, and LoadPalette does no caching of its own, so only the properties hand out
 * shared instances.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Holds only static members: the name constants, one cache field per palette, the lazy getters
    /// and the two loading methods. No instance constructor is declared, so the compiler supplies a
    /// public one, but an instance carries no state and all palette access goes through the
    /// statics.
    /// </summary>
    public sealed class KnownPalette
    {
        /// <summary>
        /// These names serve two purposes. Callers can pass them to LoadPalette, and GetDefault
        /// compares against them to pick a branch. Because they are public const fields, C# copies
        /// their values into any assembly that uses them, so changing a value here does not reach
        /// already compiled callers until those callers are rebuilt. Each value must stay identical
        /// to the string tested in the matching GetDefault branch, which it is as long as
        /// GetDefault keeps comparing against these constants rather than literals.
        /// </summary>
        public const string ArcticPaletteName = "Arctic";
        public const string AutumnPaletteName = "Autumn";
        public const string ColdPaletteName = "Cold";
        public const string FlowerPaletteName = "Flower";
        public const string ForestPaletteName = "Forest";
        public const string GrayscalePaletteName = "Grayscale";
        public const string GroundPaletteName = "Ground";
        public const string LilacPaletteName = "Lilac";
        public const string MetroPaletteName = "Metro";
        public const string NaturalPaletteName = "Natural";
        public const string PastelPaletteName = "Pastel";
        public const string RainbowPaletteName = "Rainbow";
        public const string SpringPaletteName = "Spring";
        public const string SummerPaletteName = "Summer";
        public const string WarmPaletteName = "Warm";
        public const string Windows8PaletteName = "Windows8";
        /// <summary>
        /// Added to the constant list like the others, but GetDefault tests this name last, and its
        /// palette is the only one built with the four-color PaletteEntry constructor.
        /// </summary>
        public const string SunPaletteName = "Sun";

        /// <summary>
        /// One lock object guards the first creation of all seventeen palettes. A thread building
        /// one palette therefore briefly blocks the first creation of any other palette, but not
        /// reads of palettes that are already cached, because those return before reaching the
        /// lock. The lock is held only while a palette is built and stored.
        /// </summary>
        private static object lockInstance = new object();

        /// <summary>
        /// Each cache field starts as null, is written at most once by its getter inside the lock,
        /// and is never cleared by the code here. A null value means the palette has not been
        /// requested through its property yet. It does not mean the palette is unavailable.
        /// </summary>
        private static ChartPalette arcticPalette;
        private static ChartPalette autumnPalette;
        private static ChartPalette coldPalette;
        private static ChartPalette flowerPalette;
        private static ChartPalette forestPalette;
        private static ChartPalette grayscalePalette;
        private static ChartPalette groundPalette;
        private static ChartPalette lilacPalette;
        private static ChartPalette metroPalette;
        private static ChartPalette naturalPalette;
        private static ChartPalette pastelPalette;
        private static ChartPalette rainbowPalette;
        private static ChartPalette springPalette;
        private static ChartPalette summerPalette;
        private static ChartPalette warmPalette;
        private static ChartPalette windows8Palette;
        private static ChartPalette sunPalette;

        /// <summary>
        /// Uses double-checked lazy initialization. On the first read, arcticPalette is null, so
        /// the getter takes the lock, checks again, calls LoadPalette("Arctic"), which reaches
        /// GetDefault's first branch and returns a new palette with eight entries, and stores that
        /// palette. Every later read sees a non-null field and returns the stored instance without
        /// locking.
        /// </summary>
        public static ChartPalette Arctic
        {
            get
            {
                // This first check keeps the lock off the common path. Once the field is set,
                // reads cost only a null test.
                if (arcticPalette == null)
                {
                    lock (lockInstance)
                    {
                        // The second check, made under the lock, is what keeps creation to a
                        // single time. Suppose two threads both saw null above. The one that
                        // enters second finds the field already assigned by the first and skips
                        // building another palette, so every caller receives the same object.
                        if (arcticPalette == null)
                        {
                            arcticPalette = LoadPalette(ArcticPaletteName);
                            // Marks the cached palette as predefined directly on the object stored
                            // in the field. GetDefault already sets this flag on every palette it
                            // builds, so for a recognized name the value is the same either way.
                            arcticPalette.IsPredefined = true;
                        }
                    }
                }

                // Hands back the shared cached instance. Any change a caller makes to this object
                // is seen by every other reader of Arctic, because the getter never builds a
                // second copy.
                return arcticPalette;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as Arctic. The first read builds the eight-entry Autumn
        /// palette through LoadPalette under the shared lock, and later reads return that same
        /// object.
        /// </summary>
        public static ChartPalette Autumn
        {
            get
            {
                if (autumnPalette == null)
                {
                    lock (lockInstance)
                    {
                        // Re-checked inside the lock, so threads that queued on lockInstance while
                        // Autumn was being built do not replace it with a second palette.
                        if (autumnPalette == null)
                        {
                            autumnPalette = LoadPalette(AutumnPaletteName);
                            autumnPalette.IsPredefined = true;
                        }
                    }
                }

                return autumnPalette;
            }
        }

        /// <summary>
        /// Same double-checked pattern for the Cold palette. Its first read also takes the shared
        /// lockInstance, so it may wait while another palette is being built.
        /// </summary>
        public static ChartPalette Cold
        {
            get
            {
                if (coldPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (coldPalette == null)
                        {
                            coldPalette = LoadPalette(ColdPaletteName);
                            coldPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the cached Cold palette. Once the field is set, this is reached without
                // locking.
                return coldPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Flower palette, eight entries, using the same two-check
        /// scheme as the other getters.
        /// </summary>
        public static ChartPalette Flower
        {
            get
            {
                if (flowerPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (flowerPalette == null)
                        {
                            flowerPalette = LoadPalette(FlowerPaletteName);
                            // The flag is applied to the stored palette after LoadPalette returns
                            // and before the lock is released.
                            flowerPalette.IsPredefined = true;
                        }
                    }
                }

                return flowerPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Forest palette. The name string is passed through
        /// ForestPaletteName so the getter and the GetDefault branch stay in step.
        /// </summary>
        public static ChartPalette Forest
        {
            get
            {
                if (forestPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (forestPalette == null)
                        {
                            forestPalette = LoadPalette(ForestPaletteName);
                            forestPalette.IsPredefined = true;
                        }
                    }
                }

                // Later reads return this same cached instance.
                return forestPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Grayscale palette, eight entries. The null test before the
        /// lock lets repeated reads skip synchronization.
        /// </summary>
        public static ChartPalette Grayscale
        {
            get
            {
                if (grayscalePalette == null)
                {
                    lock (lockInstance)
                    {
                        if (grayscalePalette == null)
                        {
                            // GrayscalePaletteName is matched in GetDefault's sixth branch, so
                            // reaching it runs five failed string comparisons first.
                            grayscalePalette = LoadPalette(GrayscalePaletteName);
                            grayscalePalette.IsPredefined = true;
                        }
                    }
                }

                return grayscalePalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Ground palette with the shared double-checked pattern.
        /// </summary>
        public static ChartPalette Ground
        {
            get
            {
                if (groundPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (groundPalette == null)
                        {
                            groundPalette = LoadPalette(GroundPaletteName);
                            groundPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the single Ground instance that all callers share.
                return groundPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Lilac palette, eight entries.
        /// </summary>
        public static ChartPalette Lilac
        {
            get
            {
                if (lilacPalette == null)
                {
                    lock (lockInstance)
                    {
                        // Prevents a second Lilac palette from being built when several threads
                        // raced past the first null check.
                        if (lilacPalette == null)
                        {
                            lilacPalette = LoadPalette(LilacPaletteName);
                            lilacPalette.IsPredefined = true;
                        }
                    }
                }

                return lilacPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Metro palette. Like every getter, it relies on LoadPalette
        /// returning a non-null object, since it sets IsPredefined on the result right away.
        /// </summary>
        public static ChartPalette Metro
        {
            get
            {
                if (metroPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (metroPalette == null)
                        {
                            metroPalette = LoadPalette(MetroPaletteName);
                            metroPalette.IsPredefined = true;
                        }
                    }
                }

                // Every read after the first returns this same Metro object.
                return metroPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Natural palette, eight entries, under the shared lock.
        /// </summary>
        public static ChartPalette Natural
        {
            get
            {
                if (naturalPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (naturalPalette == null)
                        {
                            naturalPalette = LoadPalette(NaturalPaletteName);
                            naturalPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the cached Natural palette.
                return naturalPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Pastel palette with the same two null checks around the
        /// shared lock.
        /// </summary>
        public static ChartPalette Pastel
        {
            get
            {
                if (pastelPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (pastelPalette == null)
                        {
                            pastelPalette = LoadPalette(PastelPaletteName);
                            pastelPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the one Pastel instance kept in pastelPalette.
                return pastelPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Rainbow palette, eight entries.
        /// </summary>
        public static ChartPalette Rainbow
        {
            get
            {
                if (rainbowPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (rainbowPalette == null)
                        {
                            // The palette is built while the lock is held, so another first-time
                            // request for any palette waits until this assignment finishes.
                            rainbowPalette = LoadPalette(RainbowPaletteName);
                            rainbowPalette.IsPredefined = true;
                        }
                    }
                }

                return rainbowPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Spring palette in the same double-checked way.
        /// </summary>
        public static ChartPalette Spring
        {
            get
            {
                if (springPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (springPalette == null)
                        {
                            springPalette = LoadPalette(SpringPaletteName);
                            springPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the cached Spring palette.
                return springPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Summer palette, eight entries.
        /// </summary>
        public static ChartPalette Summer
        {
            get
            {
                if (summerPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (summerPalette == null)
                        {
                            summerPalette = LoadPalette(SummerPaletteName);
                            summerPalette.IsPredefined = true;
                        }
                    }
                }

                // Later reads return this object without locking.
                return summerPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Warm palette using the shared lock object.
        /// </summary>
        public static ChartPalette Warm
        {
            get
            {
                if (warmPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (warmPalette == null)
                        {
                            warmPalette = LoadPalette(WarmPaletteName);
                            warmPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the cached Warm palette.
                return warmPalette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Windows8 palette. It has seventeen entries, more than any
        /// other palette here, so code that indexes into palettes cannot assume a fixed count of
        /// eight.
        /// </summary>
        public static ChartPalette Windows8
        {
            get
            {
                if (windows8Palette == null)
                {
                    lock (lockInstance)
                    {
                        if (windows8Palette == null)
                        {
                            windows8Palette = LoadPalette(Windows8PaletteName);
                            windows8Palette.IsPredefined = true;
                        }
                    }
                }

                // Returns the single cached Windows8 instance.
                return windows8Palette;
            }
        }

        /// <summary>
        /// Lazily builds and caches the Sun palette. It is the last getter and the last branch
        /// GetDefault tests.
        /// </summary>
        public static ChartPalette Sun
        {
            get
            {
                if (sunPalette == null)
                {
                    lock (lockInstance)
                    {
                        if (sunPalette == null)
                        {
                            sunPalette = LoadPalette(SunPaletteName);
                            sunPalette.IsPredefined = true;
                        }
                    }
                }

                // Returns the cached Sun palette, whose entries carry separate border colors.
                return sunPalette;
            }
        }

        /// <summary>
        /// A public entry point that builds a palette by name without touching the cache fields.
        /// Each call with a recognized name returns a freshly built ChartPalette, so two calls give
        /// two distinct objects. Only the properties provide one shared instance per name. An
        /// unrecognized name, including one that differs only in letter case such as "arctic",
        /// falls through to ChartPalette.Empty.
        /// </summary>
        public static ChartPalette LoadPalette(string name)
        {
            ChartPalette result = ChartPalette.Empty;

            // The palette returned here is exactly the one GetDefault produced, whether that is a
            // new palette for a known name or ChartPalette.Empty.
            result = KnownPalette.GetDefault(name);

            return result;
        }

        /// <summary>
        /// Chooses a branch with a chain of string equality tests against the name constants. C#
        /// string == compares ordinally and is case-sensitive, so matches must be exact. A null
        /// name equals none of the constants and reaches the final return. Each matching branch
        /// creates a new ChartPalette, parses its colors, adds one PaletteEntry per color in fixed
        /// order, marks the palette predefined and returns it.
        /// </summary>
        private static ChartPalette GetDefault(string name)
        {
            if (name == KnownPalette.ArcticPaletteName)
            {
                // A new palette is created on every call, so GetDefault never returns a shared
                // object for a known name.
                ChartPalette palette = new ChartPalette();

                // Each color string goes through PaletteEntry.Converter. ConvertFromString returns
                // object, so the result is cast to Color. The strings are parsed again on every
                // call, so the cost is paid once per LoadPalette call, while cached property reads
                // avoid it.
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8FCAEE");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4CA9D7");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF1E7BA9");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFBDC1C5");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8C8C8C");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCF1C1F");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF0484B");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFF867F");

                // Entries are added in the order color1 to color8, so an entry's position in
                // GlobalEntries matches its variable number minus one. For example, color3 is at
                // index 2. Reordering these lines changes which color sits at each index.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                // Every branch sets this flag on the palette it returns, so a palette from a known
                // name is marked predefined even when LoadPalette is called directly rather than
                // through a property.
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.AutumnPaletteName)
            {
                // Same construction as the Arctic branch: eight parsed colors, each passed as both
                // arguments of the two-argument PaletteEntry constructor.
                ChartPalette palette = new ChartPalette();

                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF97A035");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFBFAD61");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE2CB70");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFECB552");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDD7F33");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFD15B27");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFB54824");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FF7D3B25");

                // Adds Autumn's eight entries at indexes 0 to 7, in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.ColdPaletteName)
            {
                // Builds the eight-entry Cold palette in the same way.
                ChartPalette palette = new ChartPalette();

                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF83D4F1");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4BAEDB");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF288DBA");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF7CCCD6");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4BADB9");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF97CFE5");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FF63B2CF");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4593AC");

                // Cold's entries follow the same index order as their variable numbers.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.FlowerPaletteName)
            {
                // Flower branch: eight colors parsed through the shared converter.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDD789B");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFAAC271");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF9F8E7C");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE0D26D");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE494BB");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF85B379");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFAAA1A1");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDEB3B7");

                // Each Flower entry gets the same color for both constructor arguments.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.ForestPaletteName)
            {
                // Forest branch: eight colors, added in order.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFADB827");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF1A54C");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA66940");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDB6340");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDCA063");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8BA041");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC09366");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF2BE4B");

                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                // The palette leaves this branch with IsPredefined set to true, like every other
                // branch.
                palette.IsPredefined = true;
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.GrayscalePaletteName)
            {
                // Grayscale branch: eight colors added in the order declared, not sorted by value.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF404040");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF808080");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFB3B3B3");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF595959");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF999999");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC0C0C0");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FF666666");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA6A6A6");

                // Grayscale entries land at indexes 0 to 7 in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.GroundPaletteName)
            {
                // Ground branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFFBE8C");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF2875A");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCC4343");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF6C524E");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8A7161");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFB09176");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDAB89B");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFB65845");

                // Ground entries are added at indexes 0 to 7.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.LilacPaletteName)
            {
                // Lilac branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF88C97F");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF80D5CF");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC3AAEF");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF6E8FD4");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA4D386");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA4B5EF");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FF61BBD1");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA0A0D2");

                // Lilac entries use the two-argument PaletteEntry constructor.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.MetroPaletteName)
            {
                // Metro branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8EC441");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF1B9DDE");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF59700");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFD4DF32");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF339933");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF00ABA9");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDC5B20");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE8BC34");

                // Metro entries are added in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.NaturalPaletteName)
            {
                // Natural branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFEF7513");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF0A13F");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFEFD159");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC1CA5F");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF97A031");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFADA17E");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8B473A");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCE4226");
                
                // Natural entries land at indexes 0 to 7.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.PastelPaletteName)
            {
                // Pastel branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC9A2C8");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF98BED9");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF9CD084");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF719BAE");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF80C4B2");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF94A0BC");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA0CBD3");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFD9CAD1");

                // Pastel entries are added in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.RainbowPaletteName)
            {
                // Rainbow branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF1171CA");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF3294DA");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF45B5B2");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8CC221");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFAFDA3D");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE3DA20");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF58E13");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE03D0B");

                // Rainbow entries land at indexes 0 to 7.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.SpringPaletteName)
            {
                // Spring branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFBED781");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF8A6C4");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF84C3BA");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC0B2B2");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF9DCE67");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF48EAD");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE0CCCA");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA0CBDA");

                // Spring entries are added in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.SummerPaletteName)
            {
                // Summer branch: eight parsed colors.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF3FA7C4");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF9ED552");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE1DB63");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC49FD9");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC5DF5E");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF55C0CD");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FF86D8A6");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFADADD7");

                // Summer entries land at indexes 0 to 7.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.WarmPaletteName)
            {
                // Warm branch: eight parsed colors. Its fourth string is the same as Rainbow's
                // seventh, which is harmless because each branch parses its own copy.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF3D24F");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFAC24D");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF9AC3B");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF58E13");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFA6800");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFF04600");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFDE2E05");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCB0C0C");

                // Warm entries are added in declaration order.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.Windows8PaletteName)
            {
                // Windows8 branch: seventeen colors instead of eight, so its GlobalEntries ends up
                // with indexes 0 to 16.
                ChartPalette palette = new ChartPalette();
                Color color1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF80B328");
                Color color2 = (Color)PaletteEntry.Converter.ConvertFromString("#FF829910");
                Color color3 = (Color)PaletteEntry.Converter.ConvertFromString("#FF33AACA");
                Color color4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF5F92E2");
                Color color5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF00BFBF");
                Color color6 = (Color)PaletteEntry.Converter.ConvertFromString("#FF7126BA");
                Color color7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFF5D00");
                Color color8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE98500");
                // Colors 9 to 17 exist only in this palette. Anything that cycles through entries
                // by index sees seventeen distinct positions here before repeating.
                Color color9 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA11D00");
                Color color10 = (Color)PaletteEntry.Converter.ConvertFromString("#FF785034");
                Color color11 = (Color)PaletteEntry.Converter.ConvertFromString("#FF807959");
                Color color12 = (Color)PaletteEntry.Converter.ConvertFromString("#FF597C80");
                Color color13 = (Color)PaletteEntry.Converter.ConvertFromString("#FF77804D");
                Color color14 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4D4D99");
                Color color15 = (Color)PaletteEntry.Converter.ConvertFromString("#FF3A7070");
                Color color16 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCACACA");
                Color color17 = (Color)PaletteEntry.Converter.ConvertFromString("#FF434343");

                // Still uses the two-argument constructor, with each color passed twice, just over
                // seventeen entries.
                palette.GlobalEntries.Add(new PaletteEntry(color1, color1));
                palette.GlobalEntries.Add(new PaletteEntry(color2, color2));
                palette.GlobalEntries.Add(new PaletteEntry(color3, color3));
                palette.GlobalEntries.Add(new PaletteEntry(color4, color4));
                palette.GlobalEntries.Add(new PaletteEntry(color5, color5));
                palette.GlobalEntries.Add(new PaletteEntry(color6, color6));
                palette.GlobalEntries.Add(new PaletteEntry(color7, color7));
                palette.GlobalEntries.Add(new PaletteEntry(color8, color8));
                palette.GlobalEntries.Add(new PaletteEntry(color9, color9));
                palette.GlobalEntries.Add(new PaletteEntry(color10, color10));
                palette.GlobalEntries.Add(new PaletteEntry(color11, color11));
                palette.GlobalEntries.Add(new PaletteEntry(color12, color12));
                palette.GlobalEntries.Add(new PaletteEntry(color13, color13));
                palette.GlobalEntries.Add(new PaletteEntry(color14, color14));
                palette.GlobalEntries.Add(new PaletteEntry(color15, color15));
                palette.GlobalEntries.Add(new PaletteEntry(color16, color16));
                // The last entry, color17, sits at index 16.
                palette.GlobalEntries.Add(new PaletteEntry(color17, color17));
                palette.IsPredefined = true;
                return palette;
            }
            else if (name == KnownPalette.SunPaletteName)
            {
                // The Sun branch builds eight entries but parses two sets of eight colors: the
                // fillColor values and the borderColor values.
                ChartPalette palette = new ChartPalette();
                Color fillColor1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF68D5E6");
                Color fillColor2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFEC9E90");
                Color fillColor3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFFBF4D");
                Color fillColor4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF695E62");
                Color fillColor5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF8B8FF9");
                Color fillColor6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFCC5EB7");
                Color fillColor7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFEB5933");
                Color fillColor8 = (Color)PaletteEntry.Converter.ConvertFromString("#FFA63537");

                // The second set is paired by number with the first. For example, borderColor3
                // goes into the same entry as fillColor3.
                Color borderColor1 = (Color)PaletteEntry.Converter.ConvertFromString("#FF00C1C1");
                Color borderColor2 = (Color)PaletteEntry.Converter.ConvertFromString("#FFE05A5A");
                Color borderColor3 = (Color)PaletteEntry.Converter.ConvertFromString("#FFFFA008");
                Color borderColor4 = (Color)PaletteEntry.Converter.ConvertFromString("#FF303030");
                Color borderColor5 = (Color)PaletteEntry.Converter.ConvertFromString("#FF4850B7");
                Color borderColor6 = (Color)PaletteEntry.Converter.ConvertFromString("#FFB729A3");
                Color borderColor7 = (Color)PaletteEntry.Converter.ConvertFromString("#FFC7240F");
                Color borderColor8 = (Color)PaletteEntry.Converter.ConvertFromString("#FF930C13");

                // Uses the four-argument PaletteEntry constructor. Each fill color is passed twice
                // and its matching border color twice, so entry n combines fillColorN and
                // borderColorN at index n minus one.
                palette.GlobalEntries.Add(new PaletteEntry(fillColor1, fillColor1, borderColor1, borderColor1));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor2, fillColor2, borderColor2, borderColor2));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor3, fillColor3, borderColor3, borderColor3));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor4, fillColor4, borderColor4, borderColor4));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor5, fillColor5, borderColor5, borderColor5));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor6, fillColor6, borderColor6, borderColor6));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor7, fillColor7, borderColor7, borderColor7));
                palette.GlobalEntries.Add(new PaletteEntry(fillColor8, fillColor8, borderColor8, borderColor8));
                
                // Sun gets the same predefined flag as the other palettes.
                palette.IsPredefined = true;
                return palette;
            }

            // Reached only when no constant matched, including for null or differently cased
            // names. Callers receive ChartPalette.Empty instead of a new palette.
            return ChartPalette.Empty;
        }
    }
}
