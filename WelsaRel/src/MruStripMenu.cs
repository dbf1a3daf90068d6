/*
 * Keeps a list of recently used files and mirrors it to a current-user registry key as values
 * File1 to FileN. The base class owns the list, and every change calls the virtual RefreshMenu,
 * which the inline subclass overrides to rebuild the menu items. Each item holds its list index in
 * Tag, and OnEntryClick finds the path by that index. Loading and saving happen only when
 * LoadFromRegistry and SaveToRegistry are called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WelsaRel
{
    /// <summary>
    /// Recent files: a list of at most maxEntries paths, newest first, kept under a registry key of
    /// the current user. A click on an entry calls the handler with its index and path.
    /// </summary>
    public class MruStripMenu
    {
        public delegate void ClickedHandler(int number, string filename);

        protected readonly ClickedHandler clickedHandler;
        protected readonly string registryKeyName;
        protected readonly int maxEntries;
        protected readonly List<string> files = new List<string>();

        protected MruStripMenu(ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
        {
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName;
            this.maxEntries = maxEntries;
        }

        public void AddFile(string filename)
        {
            // GetFullPath makes relative and absolute spellings of one file equal, so the
            // case-insensitive duplicate check compares like with like; it throws if the path is
            // invalid.
            string path = Path.GetFullPath(filename);
            files.RemoveAll(f => string.Equals(f, path, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, path);
            // For example, with maxEntries 4 and five paths after the insert, RemoveRange(4, 1)
            // drops the oldest.
            if (files.Count > maxEntries)
                files.RemoveRange(maxEntries, files.Count - maxEntries);
            RefreshMenu();
        }

        public void RemoveFile(int number)
        {
            // number is the 0-based list index, as stored in Tag, and an index out of range
            // throws.
            files.RemoveAt(number);
            RefreshMenu();
        }

        public void SetFirstFile(int number)
        {
            string path = files[number];
            files.RemoveAt(number);
            files.Insert(0, path);
            RefreshMenu();
        }

        public void LoadFromRegistry()
        {
            files.Clear();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                // A missing key leaves the list empty, and missing or empty slots are skipped, so
                // later paths move up; loading does not remove duplicates.
                for (int i = 1; key != null && i <= maxEntries; i++)
                {
                    string path = key.GetValue("File" + i) as string;
                    if (!string.IsNullOrEmpty(path))
                        files.Add(path);
                }
            }
            RefreshMenu();
        }

        public void SaveToRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName))
            {
                // Slots beyond the current count are deleted so that paths from a longer earlier
                // list do not come back on the next load, and passing false ignores values that
                // are already gone.
                for (int i = 1; i <= maxEntries; i++)
                {
                    if (i <= files.Count)
                        key.SetValue("File" + i, files[i - 1]);
                    else
                        key.DeleteValue("File" + i, false);
                }
            }
        }

        protected virtual void RefreshMenu()
        {
        }

        protected void OnEntryClick(object sender, EventArgs e)
        {
            // Tag is the 0-based index set in RefreshMenu, while the menu text shows that index
            // plus one.
            int number = (int)((ToolStripItem)sender).Tag;
            clickedHandler(number, files[number]);
        }
    }

    /// <summary>
    /// Shows the recent files inline in the owning menu, numbered, in place of the placeholder item,
    /// which stays (disabled) only while the list is empty.
    /// </summary>
    public class MruStripMenuInline : MruStripMenu
    {
        private readonly ToolStripMenuItem owningMenu;
        private readonly ToolStripMenuItem placeholder;
        private readonly List<ToolStripMenuItem> entries = new List<ToolStripMenuItem>();

        public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem placeholder, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
            : base(clickedHandler, registryKeyName, maxEntries)
        {
            this.owningMenu = owningMenu;
            this.placeholder = placeholder;
            // The base constructor does not call RefreshMenu, which would run before owningMenu
            // and placeholder are set; this call shows the empty state.
            RefreshMenu();
        }

        protected override void RefreshMenu()
        {
            // Only the items this object added are removed, so the menu's other items stay in
            // place.
            foreach (ToolStripMenuItem entry in entries)
                owningMenu.DropDownItems.Remove(entry);
            entries.Clear();
            // Entries go right after the placeholder: with the placeholder at index 2 and three
            // files, they land at 3, 4 and 5. If the placeholder is absent, IndexOf gives -1 and
            // the entries start at the top.
            int index = owningMenu.DropDownItems.IndexOf(placeholder);
            for (int i = 0; i < files.Count; i++)
            {
                // The & turns the number after it into the item's access key.
                ToolStripMenuItem entry = new ToolStripMenuItem(string.Format("&{0} {1}", i + 1, files[i]), null, OnEntryClick);
                entry.Tag = i;
                entries.Add(entry);
                owningMenu.DropDownItems.Insert(index + 1 + i, entry);
            }
            placeholder.Visible = files.Count == 0;
            placeholder.Enabled = false;
        }
    }
}
