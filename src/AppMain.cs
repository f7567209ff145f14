using System;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Media.Animation;
using ActiproSoftware.Windows.Controls.Ribbon.Primitives;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Docking;
using SharedCode;
using System.Linq.Expressions;
using VelleNix;
using VelleNix.Utility;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.ServiceModel;
using LORRIRIA;
using VelleNix.Aui;

/// <summary>
/// Caches data view children collections by database key, loading on demand and importing new items
/// to obtain their key.
/// </summary>
internal sealed class DataViewChildrenStore: LORRIRIA.Helper_Classes.DataFetcherStore< LORRIRIA.Reports.DataViewChildrenCollection>
{
  protected override LORRIRIA.Reports.DataViewChildrenCollection GetItemFromDatabase(long key)
  {
    return LORRIRIA.MTDB.GetDataViewChildrenCollection(key);
  }
  protected override long PutItemToDatabase(LORRIRIA.Reports.DataViewChildrenCollection item)
  {
    return LORRIRIA.MTDB.ImportDataViewChildrenCollection(item);
  }
}
/// <summary>
/// Caches dataset view states by database key, loading on demand and importing new items to obtain
/// their key.
/// </summary>
internal sealed class ViewStateStore: LORRIRIA.Helper_Classes.DataFetcherStore< LORRIRIA.Reports.DSViewStates.ViewStateBase>
{
  protected override LORRIRIA.Reports.DSViewStates.ViewStateBase GetItemFromDatabase(long key)
  {
    return LORRIRIA.MTDB.GetDatasetViewState(key);
  }
  protected override long PutItemToDatabase(LORRIRIA.Reports.DSViewStates.ViewStateBase item)
  {
    return LORRIRIA.MTDB.ImportViewState(item);
  }
}
internal static class ChannelHeadingFormatter
{
  internal static string ToHeadingFormat(this VelleNix.Channels.Channel channel, int number)
  {
    // A blank or whitespace-only channel name adds no suffix, so the heading holds just the
    // description.
    string nameSuffix = string.IsNullOrWhiteSpace(channel.Name) ? string.Empty : string.Format(StringResolver.A(-1284928647), channel.Name);
    // Channel number and description with any name suffix fill the localized title format, so the
    // numbering is the caller's.
    return string.Format(LORRIRIA.Properties.Resources.ChannelTitleFormat, number, channel.Description + nameSuffix);
  }
}
