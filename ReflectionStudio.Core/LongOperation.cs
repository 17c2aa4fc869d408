/*
 * Shows a wait cursor on an element for the length of a using block. The constructor saves the
 * element's current cursor and posts an Information status message. Dispose only puts the saved
 * cursor back and raises no further status.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ReflectionStudio.Core.Events;

namespace ReflectionStudio.Controls.Utilities
{
    public class LongOperation : IDisposable
    {
        private readonly FrameworkElement element;
        private readonly Cursor previous;

        public LongOperation(FrameworkElement element, string message)
        {
            this.element = element;
            previous = element.Cursor;
            element.Cursor = Cursors.Wait;
            EventDispatcher.Instance.RaiseStatus(message, StatusEventType.Information);
        }

        public void Dispose()
        {
            element.Cursor = previous;
        }
    }
}
