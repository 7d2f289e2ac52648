/*
 * Wraps a delegate that produces SpeedTileView instances. Each CreateView call invokes the
 * delegate once and returns its result.
 */
using System;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed
{
    /// <summary>
    /// Creates speed tile view.
    /// </summary>
    public sealed class SpeedTileViewFactory
    {
        private readonly Func<SpeedTileView> _createViewFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileViewFactory"/> class.
        /// </summary>
        /// <param name="createViewFunc">The createView func.</param>
        public SpeedTileViewFactory(Func<SpeedTileView> createViewFunc)
        {
            // A null delegate is rejected at construction, so CreateView needs no check of its
            // own.
            _createViewFunc = createViewFunc.MustNotBeNull(nameof(createViewFunc));
        }

        /// <summary>
        /// Creates an instance of <see cref="SpeedTileView"/>
        /// </summary>
        public SpeedTileView CreateView()
        {
            return _createViewFunc();
        }
    }
}
