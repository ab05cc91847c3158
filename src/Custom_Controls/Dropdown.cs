/*
 * Dropdown is a Picker that raises ItemSelected with the new index whenever the selection moves to
 * an item. CustomEntry adds nothing to Entry.
 */
using System;
using Xamarin.Forms;

namespace ObriVan.Custom_Controls
{
    public class ItemSelectedEventArgs : EventArgs
    {
        public int SelectedIndex { get; set; }
    }

    /// <summary>
    /// A picker over ItemsSource that reports each choice by its index.
    /// </summary>
    public class Dropdown : Picker
    {
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public Dropdown()
        {
            SelectedIndexChanged += (sender, e) =>
            {
                // Clearing the selection to -1 raises nothing.
                if (SelectedIndex >= 0)
                    ItemSelected?.Invoke(this, new ItemSelectedEventArgs { SelectedIndex = SelectedIndex });
            };
        }
    }

    public class CustomEntry : Entry
    {
    }
}
