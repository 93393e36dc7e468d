/*
 * Plain holder for one menu entry: title, icon, target page and accessibility name.
 */
namespace PelviRen.Models
{
    public class ItemMenu
    {
        public string Title { get; set; }

        public string Icon { get; set; }

        public string NavigationPage { get; set; }

        public string NameAccessibility { get; set; }
    }
}
