// Stand-in for Android's API (Mono.Android): views, menus, the popup menu and the action bar's
// drawable, with only the members the app calls. Menus are read from Resources/menu.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public int Id { get; set; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    sealed class MenuItem : IMenuItem
    {
        public int ItemId { get; init; }
    }

    sealed class MenuBuilder : IMenu
    {
        internal readonly List<IMenuItem> items = new List<IMenuItem>();

        public IMenuItem FindItem(int id)
        {
            return items.Find(i => i.ItemId == id);
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu)
        {
            // Only item elements directly under the root are added, with just their ids. Android
            // also inflates items inside group elements and submenus.
            foreach (XElement e in Host.Xml("menu", "Menu", menuRes).Root.Elements("item"))
            {
                ((MenuBuilder)menu).items.Add(new MenuItem { ItemId = Host.IdOf(e) });
            }
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; }
    }

    public class PopupMenu : Java.Lang.Object
    {
        readonly Activity activity;
        internal readonly View anchor;

        public PopupMenu(Context context, View anchor)
        {
            activity = (Activity)context;
            this.anchor = anchor;
        }

        public IMenu Menu { get; } = new MenuBuilder();
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show()
        {
            activity.shownPopup = this;
        }

        public void Dismiss()
        {
            activity.shownPopup = null;
        }

        // A tap on one of its items while it shows.
        internal void Click(IMenuItem item)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item));
            Dismiss();
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            internal MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int r, g, b;

        public Color(int r, int g, int b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public override string ToString()
        {
            return $"Color [A=255, R={r}, G={g}, B={b}]";
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
