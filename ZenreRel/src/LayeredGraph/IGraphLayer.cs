using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace ZenreRel.LayeredGraph
{
    /// <summary>
    /// An interface that defines a generic LayeredGraph compatible object. This object will be drawn
    /// within the LayeredGraph control viewpane.
    /// </summary>
    public interface IGraphLayer
    {
        /// <summary>
        /// Gets whether this layer contains any data.
        /// </summary>
        bool ContainsData { get; }

        /// <summary>
        /// Gets the maximum x value from the data set for this layer.
        /// </summary>
        int MaxX { get; }

        /// <summary>
        /// Gets the minimum x value from the data set for this layer.
        /// </summary>
        int MinX { get; }

        /// <summary>
        /// Gets the minimum y value from within the range specified.
        /// </summary>
        /// <param name="minX">The minimum x value.</param>
        /// <param name="maxX">The maximum x value.</param>
        /// <returns>Minimum y value within the given range.</returns>
        int MinY(int minX, int maxX);

        /// <summary>
        /// Gets the maximum y value from within the range specified.
        /// </summary>
        /// <param name="minX">The minimum x value.</param>
        /// <param name="maxX">The maximum x value.</param>
        /// <returns>Maximum y value within the given range.</returns>
        int MaxY(int minX, int maxX);

        /// <summary>
        /// Gets whether this layer is visible.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Gets an integer value detailing the layer sort order. If this value is greater than another layer's then this layer will be drawn above the other.
        /// If this value is identical then the relative draw order is ill defined.
        /// 
        /// Negative values are reserved for drawing below the X-Axis.
        /// </summary>
        int SortOrder { get; }

        /// <summary>
        /// Draw this layer using Graphics g.
        /// </summary>
        /// <param name="ctrl">Layer graph control</param>
        /// <param name="g">Graphics object</param>
        void Draw(LayeredGraph ctrl, Graphics g);

        /// <summary>
        /// Called when the graph control is resized.
        /// </summary>
        /// <param name="ctrl">Layer graph control</param>
        void OnResize(LayeredGraph ctrl);

        /// <summary>
        /// Called when the mouse is moved within the layer graph control
        /// </summary>
        /// <param name="ctrl">Layer graph control</param>
        /// <param name="e">Mouse event object</param>
        void OnMouseMove(LayeredGraph ctrl, MouseEventArgs e);
    }
}
