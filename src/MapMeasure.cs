/*
 * Three measuring tools, each of which starts the map-control action of the same kind. On every
 * tracking event each one writes the running value into the status bar's MapHelp text and then
 * passes the event on to the EditorTool base. Distance and area are shown with three decimals and
 * the azimuth with two decimals plus a degree sign.
 */
using System;
using System.Drawing;
using SuperMap.UI;

namespace MapEditFrame
{
    /// <summary>
    /// 量算距离：画线时在状态条显示线的长度。
    /// </summary>
    public class MapMeasureDistance : EditorTool
    {
        public MapMeasureDistance()
            : base( "MapMeasureDistance", "量算距离", "量算距离:在图上画线，双击结束，状态条显示线的长度。", ResViewTools.MeasureDistance, Color.Transparent, SuperMap.UI.Action.MeasureDistance )
        {
        }

        public override void Tracking( object sender, TrackingEventArgs e )
        {
            // The inherited bus and its status bar must both be set before tracking starts, or
            // this line throws a NullReferenceException. Example: a TotalLength of 12.3456 is
            // shown as 距离:12.346, using the current culture's decimal separator.
            m_CurEditorBus.CurEditorStatusBar.MapHelp = "距离:" + e.TotalLength.ToString( "0.000" );
            base.Tracking( sender, e );
        }
    }

    /// <summary>
    /// 量算面积：画多边形时在状态条显示面积。
    /// </summary>
    public class MapMeasureArea : EditorTool
    {
        public MapMeasureArea()
            : base( "MapMeasureArea", "量算面积", "量算面积:在图上画多边形，双击结束，状态条显示面积。", ResViewTools.MeasureArea, Color.Transparent, SuperMap.UI.Action.MeasureArea )
        {
        }

        public override void Tracking( object sender, TrackingEventArgs e )
        {
            // The text is replaced on every tracking event, so only the latest area is shown.
            // Example: 1500.25 is shown as 面积:1500.250.
            m_CurEditorBus.CurEditorStatusBar.MapHelp = "面积:" + e.TotalArea.ToString( "0.000" );
            base.Tracking( sender, e );
        }
    }

    /// <summary>
    /// 量算角度：画线时在状态条显示当前线段的方位角。
    /// </summary>
    public class MapMeasureAngle : EditorTool
    {
        public MapMeasureAngle()
            : base( "MapMeasureAngle", "量算角度", "量算角度:在图上画线，双击结束，状态条显示当前线段的方位角。", ResViewTools.MeasureAngle, Color.Transparent, SuperMap.UI.Action.MeasureAngle )
        {
        }

        public override void Tracking( object sender, TrackingEventArgs e )
        {
            // Two decimals are kept here, so a CurrentAzimuth of 45.678 is shown as 方位角:45.68°.
            m_CurEditorBus.CurEditorStatusBar.MapHelp = "方位角:" + e.CurrentAzimuth.ToString( "0.00" ) + "°";
            base.Tracking( sender, e );
        }
    }
}
