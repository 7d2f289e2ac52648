/*
 * Wraps a delegate that produces CohortTileView instances. Each CreateView call invokes the
 * delegate once and returns its result.
 */
using System;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort
{
    /// <summary>
    /// Creates cohort tile view.
    /// </summary>
    public sealed class CohortTileViewFactory
    {
        private readonly Func<CohortTileView> _createViewFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileViewFactory"/> class.
        /// </summary>
        /// <param name="createViewFunc">The createView func.</param>
        public CohortTileViewFactory(Func<CohortTileView> createViewFunc)
        {
            // A null delegate is rejected at construction, so CreateView needs no check of its
            // own.
            _createViewFunc = createViewFunc.MustNotBeNull(nameof(createViewFunc));
        }

        /// <summary>
        /// Creates an instance of <see cref="CohortTileView"/>
        /// </summary>
        public CohortTileView CreateView()
        {
            return _createViewFunc();
        }
    }
}
