using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// Empty-state surrogate. Yields a `Visibility` value depending on
    /// whether a collection is empty (passed to `Empty`) or not empty
    /// (passed to `NonEmpty`).
    /// </summary>
    public class ListToVisibilityConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// DependencyProperty value for global access.
        /// </summary>
        public Visibility Empty
        {
            // Backed by a dependency property so XAML can set or bind it per converter instance.
            get => (Visibility)GetValue(EmptyProperty);
            set => SetValue(EmptyProperty, value);
        }

        /// <summary>
        /// DependencyProperty definition for `Empty`.
        /// </summary>
        public static readonly DependencyProperty EmptyProperty =
            DependencyProperty.Register(
                "Empty", typeof(Visibility), typeof(ListToVisibilityConverter),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// DependencyProperty value for global access.
        /// </summary>
        public Visibility NonEmpty
        {
            // Defaults to Hidden, so a non-empty collection still keeps its layout space unless
            // set to Collapsed.
            get => (Visibility)GetValue(NonEmptyProperty);
            set => SetValue(NonEmptyProperty, value);
        }

        /// <summary>
        /// DependencyProperty definition for `NonEmpty`.
        /// </summary>
        public static readonly DependencyProperty NonEmptyProperty =
            DependencyProperty.Register(
                "NonEmpty", typeof(Visibility), typeof(ListToVisibilityConverter),
                new PropertyMetadata(Visibility.Hidden));

        /// <summary>
		/// Gets the visibility of an object, depending on whether
		/// it is an empty collection or not.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="targetType">Type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>Value of Visibility enumeration.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is read through dynamic, so any object with a Count member works; a null
            // collection counts as empty, and a value without Count throws at run time.
            return value == null || ((dynamic)value).Count == 0 ? Empty : NonEmpty;
        }

        /// <summary>
		/// Not supported. The underlying implementation will throw
		/// NotSupportedException.
		/// </summary>
		/// <param name="value">Value to convert back.</param>
		/// <param name="targetType">Type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>Backwards conversion.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }

    }
}
