// Stand-in for the outside control framework (Telerik.WinControls): the base of the framework's controls.
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadControl : Control, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();

        public RadControl()
        {
            this.rootElement.Control = this;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>The name of the theme the control is drawn with; themes are not applied here.</summary>
        public string ThemeName { get; set; }

        public RootRadElement RootElement
        {
            get { return this.rootElement; }
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();

        public RadForm()
        {
            this.rootElement.Control = this;
        }

        public string ThemeName { get; set; }

        public RootRadElement RootElement
        {
            get { return this.rootElement; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Telerik.WinControls.Themes
{
    /// <summary>A theme component the designer places on a form; it only names the theme.</summary>
    public class Windows8Theme : Component
    {
    }

    public class TelerikMetroBlueTheme : Component
    {
    }
}
