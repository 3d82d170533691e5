// Stand-in for the BrightIdeasSoftware ObjectListView library (not served): a plain ListView that
// keeps its own list of model objects and shows one row per object, each column giving the object's
// AspectName member (property or field, read by reflection) and the row image picked by the first
// column's ImageGetter (or ImageKey) from the list's SmallImageList. VirtualMode is only kept as a
// flag: the rows are always real ListViewItems, so the list works the same under Mono.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public Rectangle? CellPadding { get; set; }
        public bool FillsFreeSpace { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }
        // The default row image key of this column (not the header image of ColumnHeader.ImageKey).
        public new string ImageKey { get; set; }

        public string GetStringValue(object rowObject)
        {
            if (rowObject == null || string.IsNullOrEmpty(AspectName))
            {
                return "";
            }
            Type type = rowObject.GetType();
            object value = null;
            // Only a direct member is read: a dotted AspectName such as "Owner.Name", which
            // ObjectListView follows member by member, gives an empty string here.
            PropertyInfo property = type.GetProperty(AspectName);
            if (property != null)
            {
                value = property.GetValue(rowObject, null);
            }
            else
            {
                FieldInfo field = type.GetField(AspectName);
                if (field != null)
                {
                    value = field.GetValue(rowObject);
                }
            }
            return value == null ? "" : value.ToString();
        }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour
        {
            None,
            Submenu
        }

        private readonly List<object> objects = new List<object>();

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        public bool HeaderWordWrap { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public int RowHeight { get; set; }
        /// <summary>
        /// Only kept: sub-item images are never set here, whatever this flag says.
        /// </summary>
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool UseFiltering { get; set; }
        public bool UseSubItemCheckBoxes { get; set; }
        public new bool VirtualMode { get; set; }

        public object SelectedObject
        {
            get { return SelectedItems.Count == 1 ? SelectedItems[0].Tag : null; }
        }

        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count == 1 ? SelectedItems[0] : null; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public int GetItemCount()
        {
            return Items.Count;
        }

        public void AddObject(object modelObject)
        {
            AddObjects(new object[] { modelObject });
        }

        public void AddObjects(ICollection modelObjects)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { AddObjects(modelObjects); });
                return;
            }
            foreach (object modelObject in modelObjects)
            {
                ListViewItem item = new ListViewItem();
                item.Tag = modelObject;
                FillItem(item);
                objects.Add(modelObject);
                Items.Add(item);
            }
        }

        public void ClearObjects()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)ClearObjects);
                return;
            }
            objects.Clear();
            Items.Clear();
        }

        public void RefreshObject(object modelObject)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { RefreshObject(modelObject); });
                return;
            }
            int index = objects.IndexOf(modelObject);
            if (index >= 0)
            {
                FillItem(Items[index]);
            }
        }

        private void FillItem(ListViewItem item)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                string text = column == null ? "" : column.GetStringValue(item.Tag);
                if (i == 0)
                {
                    item.Text = text;
                }
                else if (i < item.SubItems.Count)
                {
                    item.SubItems[i].Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            OLVColumn first = Columns.Count > 0 ? Columns[0] as OLVColumn : null;
            if (first != null)
            {
                object image = first.ImageGetter != null ? first.ImageGetter(item.Tag) : first.ImageKey;
                if (image is string)
                {
                    item.ImageKey = (string)image;
                }
                else if (image is int)
                {
                    item.ImageIndex = (int)image;
                }
            }
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }
}
