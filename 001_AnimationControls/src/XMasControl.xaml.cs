/*
 * Empty WPF user control whose constructor only builds the visual tree declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

using System.Drawing.Imaging;
using Owf.Controls;

namespace AnimationControls
{
    /// <summary>
    /// XMasControl.xaml の相互作用ロジック
    /// </summary>
    public partial class XMasControl : UserControl
    {
        public XMasControl()
        {
            InitializeComponent();
        }

    }
}
