using System;
using System.Runtime.CompilerServices;
using Tizen.TV.SPhysics;
using Xunit;

namespace Tests
{
    public class SPhysicsTests
    {
        // The constructors run the platform privilege check through native Cynara; the rules
        // below act on the object's state, so they are reached on an object made without it.
        static T Bare<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

        [Fact]
        public void GroupCallsBeforeCreateGroupThrow()
        {
            var g = Bare<SPhysicsGroup>();
            Assert.Throws<NullReferenceException>(() => g.CreateAnimation(SPhysicsGroupMode.Navigation));
            Assert.Throws<NullReferenceException>(() => g.Update(16));
            Assert.Throws<NullReferenceException>(() => g.Dispose());
        }

        [Theory]
        [InlineData(SPhysicsAnimationType.Bounce, 0f)]   // the type can't change
        [InlineData(SPhysicsAnimationType.Snap, -1f)]    // Snap damping can't be negative
        public void MotionModifyRejects(SPhysicsAnimationType type, float damping)
        {
            var m = Bare<SPhysicsMotion>();
            Assert.Equal(SPhysicsErrorCode.InvalidArgument, m.Modify(new SPhysicsAttribute { AnimationType = type, Damping = damping }));
        }

        [Fact]
        public void MotionUpdateRejectsNegativeDelta() =>
            Assert.Equal(SPhysicsErrorCode.InvalidArgument, Bare<SPhysicsMotion>().Update(-0.1f));
    }
}
