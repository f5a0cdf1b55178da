/*
 * Checks GetFirstTrackedSkeleton on frames built from skeleton arrays. A PositionOnly skeleton is
 * passed over, the earlier of two Tracked ones is returned, and a frame with none Tracked gives
 * null.
 */
using Microsoft.Kinect;
using Xunit;

namespace PowerPointSlideShow.Tests
{
    public class SkeletonExtensionsTests
    {
        [Fact]
        public void GetFirstTrackedSkeletonPicksTheFirstTrackedOrNull()
        {
            var positionOnly = new Skeleton { TrackingState = SkeletonTrackingState.PositionOnly };
            var first = new Skeleton { TrackingState = SkeletonTrackingState.Tracked };
            var second = new Skeleton { TrackingState = SkeletonTrackingState.Tracked };

            Assert.Same(first, new SkeletonFrame(new[] { positionOnly, first, second }).GetFirstTrackedSkeleton());
            // A new Skeleton has the enum default, NotTracked.
            Assert.Null(new SkeletonFrame(new[] { positionOnly, new Skeleton() }).GetFirstTrackedSkeleton());
        }
    }
}
