using System.Collections.Generic;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Entity
{
    /// <summary>
    /// 菜单项: one Item of the menu XML file, with the items nested in it.
    /// </summary>
    public class MenuItemEntity
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public MenuItemType OpenType { get; set; }
        public List<MenuItemEntity> SubItem { get; set; }
    }
}
