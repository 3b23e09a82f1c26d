/*
 * Code-behind for a user control whose constructor only loads its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Coding4FunDemo
{
    public partial class Pause : UserControl
    {
        public Pause()
        {
            // Loads the companion XAML; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
