/*
 * Holds one closable tab, supplied when constructed, and hands it back through a read-only
 * property without null checks.
 */
namespace OrganizeYourSearch
{
    class AnnotationManager
    {
        private MainWindow _windowMain;
        private CloseableTabItem _tabClosable;

        public CloseableTabItem ClosableTab
        {
            get
            {
                return _tabClosable;
            }
        }

        public AnnotationManager(CloseableTabItem tab)
        {
            _tabClosable = tab;
        }


        internal void DefineEventHandlers()
        {
             
        }
        
    }
}
