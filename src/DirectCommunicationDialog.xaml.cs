/*
 * A window with a packet list that scrolls to its newest item whenever the list's source
 * collection changes.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public partial class DirectCommunicationDialog : Window
    {
        public DirectCommunicationDialog()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Hooks the list's source once the content has rendered, and a source that doesn't
            // implement INotifyCollectionChanged gets no auto-scroll.
            var notify = lstPackets.ItemsSource as INotifyCollectionChanged;
            if (notify != null)
                notify.CollectionChanged += notify_CollectionChanged;
        }

        void notify_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.lstPackets.Items.Count > 0)
                this.lstPackets.ScrollIntoView(this.lstPackets.Items[lstPackets.Items.Count - 1]);
        }
    }
}
