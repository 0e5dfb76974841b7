/*
 * Hands out images by name, in six static classes grouped by purpose. Every Bitmap property
 * returns the one 16×16 bitmap held by ResBlank, and every Icon property returns the one icon
 * built from it. As a result, all entries look identical and are the same object. Because the
 * instances are static and shared, a caller that disposes of one, draws on it or otherwise changes
 * it changes every other use of every entry as well.
 */
using System.Drawing;

namespace MapEditFrame
{
    /// <summary>
    /// 图标资源：原图未随代码提供，全部是空白的占位图
    /// </summary>
    internal static class ResBlank
    {
        /// <summary>
        /// Created once, when the class is first touched, in the default 32-bit ARGB pixel format,
        /// and kept for the life of the process; no code here ever draws on it.
        /// </summary>
        internal static readonly Bitmap Image = new Bitmap(16, 16);
        /// <summary>
        /// Static field initializers run in textual order, so Image already exists here. Moving
        /// this line above Image would pass null to GetHicon and fail type initialization with a
        /// TypeInitializationException. The icon is made from the same pixels, so it matches Image.
        /// </summary>
        internal static readonly Icon Icon = System.Drawing.Icon.FromHandle(Image.GetHicon());
    }

    /// <summary>
    /// 编辑工具图标
    /// </summary>
    internal static class ResModify
    {
        /// <summary>
        /// Each getter returns ResBlank.Image itself rather than a copy, so these five tool images
        /// are one object. To give one tool its own picture, change only that getter to return a
        /// different Bitmap.
        /// </summary>
        internal static Bitmap Break { get { return ResBlank.Image; } }
        internal static Bitmap DeleteVertex { get { return ResBlank.Image; } }
        internal static Bitmap Link { get { return ResBlank.Image; } }
        internal static Bitmap Rotate { get { return ResBlank.Image; } }
        internal static Bitmap Trim { get { return ResBlank.Image; } }
    }

    /// <summary>
    /// 绘制工具图标
    /// </summary>
    internal static class ResDraw
    {
        /// <summary>
        /// Some names here also occur in ResTheme (Polyline, Pie) and ResMapLegend (Point, Line,
        /// Text), so callers must qualify them with the class name. All 22 entries still yield the
        /// shared bitmap.
        /// </summary>
        internal static Bitmap Point { get { return ResBlank.Image; } }
        internal static Bitmap Line { get { return ResBlank.Image; } }
        internal static Bitmap Polyline { get { return ResBlank.Image; } }
        internal static Bitmap EllipseArc { get { return ResBlank.Image; } }
        internal static Bitmap Arc3P { get { return ResBlank.Image; } }
        internal static Bitmap Cardinal { get { return ResBlank.Image; } }
        internal static Bitmap FreePolyline { get { return ResBlank.Image; } }
        internal static Bitmap BSpline { get { return ResBlank.Image; } }
        internal static Bitmap Curve { get { return ResBlank.Image; } }
        internal static Bitmap Parallel { get { return ResBlank.Image; } }
        internal static Bitmap Rectangle { get { return ResBlank.Image; } }
        internal static Bitmap RoundRectangle { get { return ResBlank.Image; } }
        internal static Bitmap Polygon { get { return ResBlank.Image; } }
        internal static Bitmap Ellipse { get { return ResBlank.Image; } }
        internal static Bitmap ObliqueEllipse { get { return ResBlank.Image; } }
        internal static Bitmap Pie { get { return ResBlank.Image; } }
        internal static Bitmap Circle { get { return ResBlank.Image; } }
        internal static Bitmap Circle2P { get { return ResBlank.Image; } }
        internal static Bitmap Circle3P { get { return ResBlank.Image; } }
        internal static Bitmap Parallelogram { get { return ResBlank.Image; } }
        internal static Bitmap Text { get { return ResBlank.Image; } }
        internal static Bitmap AlongLineText { get { return ResBlank.Image; } }
    }

    /// <summary>
    /// 视图工具图标
    /// </summary>
    internal static class ResViewTools
    {
        /// <summary>
        /// Paired entries such as Pan and PanSyn, or ZoomFree and ZoomFreeSyn, are separate
        /// properties but return the same bitmap, so nothing visual tells the two members of a pair
        /// apart.
        /// </summary>
        internal static Bitmap Select { get { return ResBlank.Image; } }
        internal static Bitmap SelectLine { get { return ResBlank.Image; } }
        internal static Bitmap SelectRectangle { get { return ResBlank.Image; } }
        internal static Bitmap SelectCircle { get { return ResBlank.Image; } }
        internal static Bitmap SelectPolygon { get { return ResBlank.Image; } }
        internal static Bitmap Pan { get { return ResBlank.Image; } }
        internal static Bitmap PanSyn { get { return ResBlank.Image; } }
        internal static Bitmap Zoomin { get { return ResBlank.Image; } }
        internal static Bitmap Zoomout { get { return ResBlank.Image; } }
        internal static Bitmap ZoomFree { get { return ResBlank.Image; } }
        internal static Bitmap ZoomFreeSyn { get { return ResBlank.Image; } }
        internal static Bitmap Entire { get { return ResBlank.Image; } }
        internal static Bitmap PreView { get { return ResBlank.Image; } }
        internal static Bitmap NextView { get { return ResBlank.Image; } }
        internal static Bitmap Refresh { get { return ResBlank.Image; } }
        internal static Bitmap MeasureDistance { get { return ResBlank.Image; } }
        internal static Bitmap MeasureArea { get { return ResBlank.Image; } }
        internal static Bitmap MeasureAngle { get { return ResBlank.Image; } }
    }

    /// <summary>
    /// 专题图图例图标
    /// </summary>
    internal static class ResTheme
    {
        /// <summary>
        /// These 19 entries are getters, not cached fields, so each read goes back to
        /// ResBlank.Image. Changing that one initializer changes every theme image at once.
        /// </summary>
        internal static Bitmap DotDensity { get { return ResBlank.Image; } }
        internal static Bitmap GraduatedSymbol { get { return ResBlank.Image; } }
        internal static Bitmap Area { get { return ResBlank.Image; } }
        internal static Bitmap Bar { get { return ResBlank.Image; } }
        internal static Bitmap Bar3D { get { return ResBlank.Image; } }
        internal static Bitmap Polyline { get { return ResBlank.Image; } }
        internal static Bitmap Pie { get { return ResBlank.Image; } }
        internal static Bitmap Pie3D { get { return ResBlank.Image; } }
        internal static Bitmap Dot { get { return ResBlank.Image; } }
        internal static Bitmap Ring { get { return ResBlank.Image; } }
        internal static Bitmap Rose { get { return ResBlank.Image; } }
        internal static Bitmap Rose3D { get { return ResBlank.Image; } }
        internal static Bitmap StackedBar { get { return ResBlank.Image; } }
        internal static Bitmap Step { get { return ResBlank.Image; } }
        internal static Bitmap RasterRanges { get { return ResBlank.Image; } }
        internal static Bitmap RasterUnique { get { return ResBlank.Image; } }
        internal static Bitmap LabelUniform { get { return ResBlank.Image; } }
        internal static Bitmap VectorRanges { get { return ResBlank.Image; } }
        internal static Bitmap VectorUnique { get { return ResBlank.Image; } }
    }

    /// <summary>
    /// 图例图标
    /// </summary>
    internal static class ResMapLegend
    {
        /// <summary>
        /// The first nine entries are Icon, for callers that need an Icon object, and the last four
        /// are Bitmap. Both kinds come from ResBlank, so opposite states such as Select and
        /// UnSelect, Snap and UnSnap, or Edit and UnEdit look the same.
        /// </summary>
        internal static Icon Select { get { return ResBlank.Icon; } }
        internal static Icon UnSelect { get { return ResBlank.Icon; } }
        internal static Icon Snap { get { return ResBlank.Icon; } }
        internal static Icon UnSnap { get { return ResBlank.Icon; } }
        internal static Icon Edit { get { return ResBlank.Icon; } }
        internal static Icon UnEdit { get { return ResBlank.Icon; } }
        internal static Icon Point { get { return ResBlank.Icon; } }
        internal static Icon Line { get { return ResBlank.Icon; } }
        internal static Icon Region { get { return ResBlank.Icon; } }
        internal static Bitmap NoLegend { get { return ResBlank.Image; } }
        internal static Bitmap CAD { get { return ResBlank.Image; } }
        internal static Bitmap Grid { get { return ResBlank.Image; } }
        internal static Bitmap Text { get { return ResBlank.Image; } }
    }
}
