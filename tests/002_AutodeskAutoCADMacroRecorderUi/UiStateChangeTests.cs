/*
 * Raises a UiStateChangeEventHandler event and checks that its subscribed handler receives the
 * same args object.
 */
using Autodesk.AutoCAD.MacroRecorderUi;
using Xunit;

namespace Tests.MacroRecorderUi
{
    public class UiStateChangeTests
    {
        event UiStateChangeEventHandler StateChanged;

        [Fact]
        public void ChangeIsRaisedAndHandled()
        {
            object seen = null;
            StateChanged += (sender, ea) => seen = ea;
            var args = new UiStateChangeEventArgs();
            StateChanged(this, args);
            Assert.Same(args, seen);
        }
    }
}
