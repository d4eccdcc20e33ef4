/*
 * Supplies the drop-down a PropertyGrid shows for a MyCollection value. The grid first asks
 * GetEditStyle for the button style, then calls EditValue, which fills a ListBox from the
 * collection and shows it in the grid's drop-down. A click in that list is written back as the
 * collection's selected index.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Edits a MyCollection row of a PropertyGrid: a drop-down lists the collection's items, and
    /// picking one sets the collection's selected item.
    /// </summary>
    public class FlagsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MyCollection c = value as MyCollection;
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // `as` gives null for any value that is not a MyCollection. Without a collection, or
            // without the editor service, nothing can be shown, so the value goes back unchanged.
            if (c == null || service == null) return value;

            ListBox list = new ListBox();
            foreach (object o in c._Collection) list.Items.Add(o);
            // An index past the end of the list is skipped, so the list opens with no selection
            // instead of throwing.
            if (c.SelectedItem < list.Items.Count) list.SelectedIndex = c.SelectedItem;
            list.Click += delegate
            {
                // A click on empty list space gives -1, which keeps the old selection but still
                // closes the drop-down.
                if (list.SelectedIndex >= 0) c.SelectedItem = list.SelectedIndex;
                service.CloseDropDown();
            };
            // This call blocks until CloseDropDown runs. The same collection object is returned,
            // so the only change is the one made to its SelectedItem.
            service.DropDownControl(list);
            return value;
        }
    }
}
