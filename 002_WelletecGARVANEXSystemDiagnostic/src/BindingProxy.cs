/*
 * A Freezable that holds one arbitrary object in its Data dependency property. A XAML resource can
 * store a binding's value in Data, and elements outside the visual tree can then bind to that
 * resource's Data.
 */
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this override so WPF can create fresh instances when it clones or
        /// freezes the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        /// <summary>
        /// Because the default UpdateSourceTrigger is PropertyChanged, a two-way binding on Data
        /// writes back to its source on every change, not only on focus loss.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy),
            new FrameworkPropertyMetadata(null) { DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });


        public object Data
        {
            get
            {
                return GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }

        }
    }
}
