/*
 * Keeps one primary MenuItem and a set of copies of it, so the same command can sit in several
 * menus and be changed in one place. Property setters and the Click, Popup and Select accessors
 * apply to the primary and to every copy registered at that moment, while getters read only the
 * primary. Copies join through CloneMenu, CloneContextMenu or Add, and leave when their Disposed
 * event fires. Disposing the proxy disposes the primary and all registered copies.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTia.Collections;

namespace VeldaTia.Forms
{
	#region MenuItemProxy class
	public class MenuItemProxy : Component
	{
		#region Private members
		private MenuItem m_menuItem;
		#endregion Private members

		#region public MenuItemProxy(string menuItemText)
		public MenuItemProxy(string menuItemText) : this(new MenuItem(menuItemText))
		{
		}
		#endregion public MenuItemProxy(string menuItemText)
		#region public MenuItemProxy(IContainer container, string menuItemText)
		public MenuItemProxy(IContainer container, string menuItemText) : this(container, new MenuItem(menuItemText))
		{
		}
		#endregion public MenuItemProxy(IContainer container, string menuItemText)

		#region private ISet m_menuItems = new HashSet();
		/// <summary>
		/// Registered copies, not including the primary; being a set, it keeps an item from being
		/// added twice.
		/// </summary>
		private ISet m_menuItems = new HashSet();
		#endregion private ISet m_menuItems = new HashSet();

		#region public MenuItemProxy(MenuItem menuItem)
		public MenuItemProxy(MenuItem menuItem)
		{
			m_menuItem = menuItem;
			m_menuItem.Disposed += new EventHandler(handleMenuItemDisposed);
		}
		#endregion public MenuItemProxy(MenuItem menuItem)
		#region public MenuItemProxy(IContainer container, MenuItem menuItem)
		public MenuItemProxy(IContainer container, MenuItem menuItem) : this(menuItem)
		{
			// Registering with the container means disposing the container disposes this proxy
			// and, through it, every menu item it tracks.
			container.Add(this);
		}
		#endregion public MenuItemProxy(IContainer container, MenuItem menuItem)

		#region protected MenuItem MenuItem
		protected MenuItem MenuItem
		{
			get { return m_menuItem; }
		}
		#endregion protected MenuItem MenuItem
		#region protected ICollection MenuItems
		protected ICollection MenuItems
		{
			get { return m_menuItems; }
		}
		#endregion protected ICollection MenuItems

		#region public string Text
		public string Text
		{
			// Getters here and below need the primary, which becomes null once it is disposed.
			get { return MenuItem.Text; }
			set
			{
				MenuItem.Text = value;
				// Only copies registered now are updated; an item added later keeps whatever
				// values it had.
				foreach (MenuItem child in MenuItems)
				{
					child.Text = value;
				}
			}
		}
		#endregion public string Text
		#region public bool Checked
		public bool Checked
		{
			get { return MenuItem.Checked; }
			set
			{
				MenuItem.Checked = value;
				foreach (MenuItem child in MenuItems)
				{
					child.Checked = value;
				}
			}
		}
		#endregion public bool Checked
		#region public bool Enabled
		public bool Enabled
		{
			get { return MenuItem.Enabled; }
			set
			{
				MenuItem.Enabled = value;
				foreach (MenuItem child in MenuItems)
				{
					child.Enabled = value;
				}
			}
		}
		#endregion public bool Enabled
		#region public bool Visible
		public bool Visible
		{
			get { return MenuItem.Visible; }
			set
			{
				MenuItem.Visible = value;
				foreach (MenuItem child in MenuItems)
				{
					child.Visible = value;
				}
			}
		}
		#endregion public bool Visible
		#region public Shortcut Shortcut
		public Shortcut Shortcut
		{
			get { return MenuItem.Shortcut; }
			set
			{
				MenuItem.Shortcut = value;
				foreach (MenuItem child in MenuItems)
				{
					child.Shortcut = value;
				}
			}
		}
		#endregion public Shortcut Shortcut

		#region public void Add(MenuItem menuItem)
		public void Add(MenuItem menuItem)
		{
			// Without this check a second Add would attach the Disposed handler twice. Add does
			// not copy the current Text, Checked and other values onto the item; it only receives
			// later changes.
			if (!m_menuItems.Contains(menuItem))
			{
				menuItem.Disposed += new EventHandler(handleMenuItemDisposed);
				m_menuItems.Add(menuItem);
			}
		}
		#endregion public void Add(MenuItem menuItem)
		#region public MenuItem CloneMenu()
		public MenuItem CloneMenu()
		{
			// The copy is registered so later property changes and newly added handlers reach it
			// too.
			MenuItem clone = MenuItem.CloneMenu();
			Add(clone);
			return clone;
		}
		#endregion public MenuItem CloneMenu()
		#region public MenuItem CloneContextMenu()
		public MenuItem CloneContextMenu()
		{
			MenuItem clone = CloneMenu();
			// Only this copy hides its shortcut text; a later Shortcut set still assigns the key
			// to it.
			clone.ShowShortcut = false;
			return clone;
		}
		#endregion public MenuItem CloneContextMenu()

		#region protected override void Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (MenuItem != null)
				{
					MenuItem.Dispose();
				}
				m_menuItem = null;
				// Disposing a copy raises Disposed, and handleMenuItemDisposed then removes it
				// from m_menuItems, so the items are copied to a list first instead of the set
				// being changed while it is enumerated.
				IList clones = new ArrayList();
				MenuItem item;
				foreach (object obj in MenuItems)
				{
					item = (MenuItem)obj;
					clones.Add(item);
				}
				foreach (object obj in clones)
				{
					item = (MenuItem)obj;
					item.Dispose();
				}
                m_menuItems.Clear();
			}
			base.Dispose (disposing);
		}
		#endregion protected override void Dispose(bool disposing)

		#region public event EventHandler Click
		public event EventHandler Click
		{
			add
			{
                // Only the primary and the copies registered at this moment are subscribed.
                m_menuItem.Click += value;
				foreach (MenuItem child in MenuItems)
				{
					child.Click += value;
				}
			}
			remove
			{
				m_menuItem.Click -= value;
				foreach (MenuItem child in MenuItems)
				{
					child.Click -= value;
				}
			}
		}
		#endregion public event EventHandler Click
		#region public event EventHandler Popup
		public event EventHandler Popup
		{
			add
			{
				m_menuItem.Popup += value;
				foreach (MenuItem child in MenuItems)
				{
					child.Popup += value;
				}
			}
			remove
			{
				m_menuItem.Popup -= value;
				foreach (MenuItem child in MenuItems)
				{
					child.Popup -= value;
				}
			}
		}
		#endregion public event EventHandler Popup
		#region public event EventHandler Select
		public event EventHandler Select
		{
			add
			{
				m_menuItem.Select += value;
				foreach (MenuItem child in MenuItems)
				{
					child.Select += value;
				}
			}
			remove
			{
				m_menuItem.Select -= value;
				foreach (MenuItem child in MenuItems)
				{
					child.Select -= value;
				}
			}
		}
		#endregion public event EventHandler Select

		#region private void handleMenuItemDisposed(object sender, EventArgs e)
		private void handleMenuItemDisposed(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// The primary is only nulled, as it never sits in m_menuItems; any other sender is a
			// registered copy and is dropped from the set.
			if (item == MenuItem)
			{
				m_menuItem = null;
			}
			else
			{
				m_menuItems.Remove(item);
			}
		}
		#endregion private void handleMenuItemDisposed(object sender, EventArgs e)
	}
	#endregion MenuItemProxy class
}
