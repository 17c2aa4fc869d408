/*
 * Base user control for report documents, holding a date picker, a title and a SetUp method that
 * does nothing until a subclass overrides it.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        public DatePicker dateChooser;

        public string Title { get; set; }

        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
