/*
 * Keeps a shared registry of open closable tabs, reached through the static PagesTabManager
 * instance, appending tabs on registration and removing them by reference.
 */
using System.Collections.Generic;

namespace OrganizeYourSearch
{
    public class TabsManager
    {

        public TabsManager()
        {
            tabItemList = new LinkedList<CloseableTabItem>();
            nodeInstance = new LinkedListNode<CloseableTabItem>(null);
        }

        public static TabsManager PagesTabManager = new TabsManager();

        public bool RegisterNewTabItem(CloseableTabItem newItem)
        {
            // AddLast returns the new node, so this reports true; duplicates are allowed.
            if (tabItemList.AddLast(newItem) != null)
                return true;

            return false;
        }

        public bool UnregisterClosingTabItem(CloseableTabItem closingItem)
        {
            // Removes only the first match; false when absent.
            return tabItemList.Remove(closingItem);
            
        }

        LinkedList<CloseableTabItem> tabItemList;
        private LinkedListNode<CloseableTabItem> nodeInstance;
        
    }
}
