/*
 * Chooses how a channel's alarm settings are shown. Enabled channels whose alarm settings
 * parameter is a BoardWAlarmSettingsParameter get BoardWTemplate. Enabled channels with any other
 * non-null parameter get StandardTemplate. Anything else falls through to an empty template.
 */
using VelleNix;
using VelleNix.Channels;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public class AlarmChannelTemplateSelector : DataTemplateSelector
    {
        DataTemplate _boardWTemplate;
        public DataTemplate BoardWTemplate
        {
            get { return _boardWTemplate; }
            set { _boardWTemplate = value; }
        }

        DataTemplate _standardTemplate;
        public DataTemplate StandardTemplate
        {
            get { return _standardTemplate; }
            set { _standardTemplate = value; }
        }
        static DataTemplate emptyTemplate;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Channel channel = item as Channel;

            if (channel != null && channel.Enabled)
            {
                if (channel.AlarmSettingsConfigParameter is BoardWAlarmSettingsParameter)
                    return this.BoardWTemplate;
                else if (channel.AlarmSettingsConfigParameter != null)
                    return this.StandardTemplate;
            }

            // The empty DataTemplate is static, so it is created lazily once and shared by every
            // selector instance.
            if (emptyTemplate == null)
                emptyTemplate = new DataTemplate();

            return emptyTemplate;
        }
    }
}
