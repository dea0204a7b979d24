// Stands in for Game Framework's GameItemManager (GameFramework.GameStructure.GameItems.ObjectModel): the numbered items of one kind and the selected one.
using System;
using System.Linq;

namespace GameFramework.GameStructure.GameItems.ObjectModel
{
    public class GameItemManager<T> where T : GameItem
    {
        public T[] Items { get; private set; }
        public T Selected { get; set; }

        public GameItemManager(T[] items) { Items = items; Selected = items.FirstOrDefault(); }

        public T GetItem(int number) { return Array.Find(Items, i => i.Number == number); }

        // The item after the selected one in number order, or null after the last.
        public T GetNextItem() { return Selected == null ? null : GetNextItem(Selected.Number); }
        public T GetNextItem(int number) { return Items.Where(i => i.Number > number).OrderBy(i => i.Number).FirstOrDefault(); }
    }
}
