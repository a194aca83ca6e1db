/*
 * Displays an exception: the constructor stores it and makes the control its own DataContext, so
 * the XAML can bind to the outer exception, its inner exception and its stack trace.
 */
using WeldaRo.Localization;
using System;
using System.Windows;
using System.Windows.Controls;

namespace WeldaRo.Views
{
    /// <summary>
    /// Interaktionslogik für ErrorControl.xaml
    /// </summary>
    public partial class ErrorControl : UserControl
    {
        private Exception exception = null;

        public ErrorControl(Exception e)
        {
            exception = e;
            // Assigned before InitializeComponent, so bindings resolve against this control as
            // soon as the XAML is loaded.
            DataContext = this;
            InitializeComponent();
        }

        public Exception OuterException
        {
            get
            {
                return exception;
            }
        }

        /// <summary>
        /// Returns null when the stored exception has no inner exception.
        /// </summary>
        public Exception InnerException
        {
            get
            {
                return exception.InnerException;
            }
        }

        public String StackTrace
        {
            get
            {
                return exception.StackTrace;
            }
        }
    }
}
