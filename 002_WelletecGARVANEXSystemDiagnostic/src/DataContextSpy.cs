/*
 * A Freezable that exposes the data context of the place where it is declared. It registers itself
 * as an extra owner of FrameworkElement.DataContextProperty, and its constructor binds that
 * property to the inherited context.
 */
using System.Windows;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class DataContextSpy : Freezable
    {

        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner((typeof(DataContextSpy)));

        public DataContextSpy()
        {
            // A Binding with no path resolves to the source object itself, so DataContext follows
            // the inherited data context whenever it changes.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }

    }
}
