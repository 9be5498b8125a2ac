// Stand-in for the commercial WinForms control library DevComponents (DotNetBar), not served by NuGet:
// just the IpAddressInput editor and the style types and enumerations that PS21 Configuration uses.

using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// The shape of an element's corners.
    /// </summary>
    public enum eCornerType
    {
        /// <summary>Square corners.</summary>
        Square
    }

    /// <summary>
    /// A keyboard shortcut.
    /// </summary>
    public enum eShortcut
    {
        /// <summary>No shortcut.</summary>
        None,
        /// <summary>The F2 key.</summary>
        F2
    }

    /// <summary>
    /// The visual style of a control.
    /// </summary>
    public enum eDotNetBarStyle
    {
        /// <summary>The style set by the application's style manager.</summary>
        StyleManagerControlled
    }

    /// <summary>
    /// The look of an element's background (kept, not drawn).
    /// </summary>
    public class ElementStyle
    {
        /// <summary>
        /// The name of the style class the element takes its look from.
        /// </summary>
        public string Class { get; set; } = "";

        /// <summary>
        /// The shape of the corners.
        /// </summary>
        public eCornerType CornerType { get; set; } = eCornerType.Square;
    }
}

namespace DevComponents.Editors
{
    using DevComponents.DotNetBar;

    /// <summary>
    /// The settings of an editor's button (kept, not drawn).
    /// </summary>
    public class InputButtonSettings
    {
        /// <summary>
        /// The key that presses the button.
        /// </summary>
        public eShortcut Shortcut { get; set; } = eShortcut.None;
    }

    /// <summary>
    /// A text box for an IP address; Value is the text typed in.
    /// </summary>
    public class IpAddressInput : TextBox, ISupportInitialize
    {
        private readonly ElementStyle m_BackgroundStyle = new ElementStyle();
        private readonly InputButtonSettings m_ButtonFreeText = new InputButtonSettings();

        /// <summary>
        /// Whether typing overwrites the existing text (kept only).
        /// </summary>
        public bool AutoOverwrite { get; set; }

        /// <summary>
        /// The look of the background.
        /// </summary>
        public ElementStyle BackgroundStyle
        {
            get
            {
                return m_BackgroundStyle;
            }
        }

        /// <summary>
        /// The settings of the free-text button.
        /// </summary>
        public InputButtonSettings ButtonFreeText
        {
            get
            {
                return m_ButtonFreeText;
            }
        }

        /// <summary>
        /// The visual style (kept only).
        /// </summary>
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;

        /// <summary>
        /// The IP address as text, e.g. "192.168.1.10"; empty when nothing is typed.
        /// </summary>
        public string Value
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        /// <summary>
        /// Starts the designer's initialisation (nothing to defer).
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Ends the designer's initialisation (nothing to defer).
        /// </summary>
        public void EndInit()
        {
        }
    }
}
