/*
 * Drawer entry of three integers (icon, title, tag), derived from Java.Lang.Object for use with
 * Android Java APIs.
 */
using Java.Lang;

namespace ru.meldenix.customs.handbook.Models
{
  public class DrawerItem : Object
  {
    public DrawerItem(int icon, int title, int tag)
    {
      Icon = icon;
      Title= title;
      Tag= tag;
    }

    public int Icon { get; set; }

    public int Tag { get; set; }

    public int Title { get; set; }
  }
}
